/*
 * Loads a texture atlas from a binary stream and exposes its named sub-rectangles as Atlas.Texture
 * entries. Load reads a header, creates one Texture2D (two for formats 2 and 3), fills it with
 * bytes decoded by LoadTexBytes, and then LoadInfo reads the entries, which all point at those
 * shared textures. The coroutine version runs the same steps, but does the decoding and LoadInfo
 * on worker threads while texture creation and upload stay in the coroutine. Ready becomes true
 * only after every step has finished.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using System.Collections.Generic;

namespace Garrimex
{
    public class Atlas
    {
        private const string VERSION = "Sx1.05";

        private Texture2D tex_;
        /// <summary>
        /// Second texture, created only for formats 2 and 3; it is null for every other format.
        /// </summary>
        private Texture2D tex_a_;
        /// <summary>
        /// Maps an entry name to its index in list_. It is cleared on each LoadInfo, so a reload
        /// replaces the old names.
        /// </summary>
        private Dictionary<string, int> list_dic_ = new Dictionary<string, int>();
        private Texture[] list_;
        private bool ready_;
        /// <summary>
        /// The current wrap setting. The Repeat setter touches the textures only when the value
        /// actually changes.
        /// </summary>
        private bool repeat_;

        private Atlas() { }
        private Atlas(BinaryReader data)
        {
            Load(data);
        }
        public static Atlas Create()
        {
            return new Atlas();
        }
        public static Atlas Create(string name)
        {
            return new Atlas(new BinaryReader(name));
        }
        public static Atlas Create(byte[] data)
        {
            return new Atlas(new BinaryReader(data));
        }
        /// <summary>
        /// Returns before the data has loaded. Callers must wait for Ready before using the
        /// indexers, Length or GetTextureNo.
        /// </summary>
        public static Atlas CreateAsync(string name)
        {
            var at = new Atlas();
            Sys.Instance.StartCoroutine(at.LoadAsync(name));
            return at;
        }
        public static Atlas CreateAsync(byte[] data)
        {
            var at = new Atlas();
            Sys.Instance.StartCoroutine(at.LoadAsync(new BinaryReader(data)));
            return at;
        }
        public void SetData(byte[] data)
        {
            Load(new BinaryReader(data));
        }
        public void SetDataAsync(byte[] data)
        {
            ready_ = false;
            Sys.Instance.StartCoroutine(LoadAsync(new BinaryReader(data)));
        }
        public bool Ready
        {
            get { return ready_; }
        }

        public Texture this[int no]
        {
            get { return list_[no]; }
        }
        public Texture this[string str]
        {
            get { return list_[list_dic_[str]]; }
        }
        /// <summary>
        /// Detaches every entry from the shared textures, then destroys the textures. The entries
        /// stay in list_ with Tex and TexA set to null.
        /// </summary>
        public void Delete()
        {
            if (list_ != null)
            {
                foreach (var a in list_)
                {
                    a.Tex = null;
                    a.TexA = null;
                }
            }
            Object.Destroy(tex_);
            Object.Destroy(tex_a_);
            tex_ = null;
            tex_a_ = null;
        }
        public int Length
        {
            get { return list_.Length; }
        }
        public int GetTextureNo(string str)
        {
            return list_dic_[str];
        }
        public bool CheckTextureName(string str)
        {
            return list_dic_.ContainsKey(str);
        }
        public bool Repeat
        {
            set
            {
                if (repeat_ != value)
                {
                    repeat_ = value;
                    // The same wrap mode is applied to both textures.
                    var wm = repeat_ ? TextureWrapMode.Repeat : TextureWrapMode.Clamp;
                    tex_.wrapMode = wm;
                    if (tex_a_ != null)
                    {
                        tex_a_.wrapMode = wm;
                    }
                }
            }
            get { return repeat_; }
        }

        /// <summary>
        /// Header: a version string (not used), a format byte, eight skipped bytes, then width and
        /// height as shorts. Format mapping: 1 ARGB32, 2 a PVRTC_RGB4 pair, 3 an ETC_RGB4 pair, 4
        /// DXT1, 5 DXT5.
        /// </summary>
        private void Load(BinaryReader data)
        {
            string version = data.GetStringAscii();
            byte format = data.GetByte();
            data.Pos += 8;
            int w = data.GetShort();
            int h = data.GetShort();
            tex_a_ = null;
            if (format == 1)
            {
                tex_ = new Texture2D(w, h, TextureFormat.ARGB32, false);
            }
            else if (format == 2)
            {
                tex_ = new Texture2D(w, h, TextureFormat.PVRTC_RGB4, false);
                tex_a_ = new Texture2D(w, h, TextureFormat.PVRTC_RGB4, false);
            }
            else if (format == 3)
            {
                tex_ = new Texture2D(w, h, TextureFormat.ETC_RGB4, false);
                tex_a_ = new Texture2D(w, h, TextureFormat.ETC_RGB4, false);
            }
            else if (format == 4)
            {
                tex_ = new Texture2D(w, h, TextureFormat.DXT1, false);
            }
            else if (format == 5)
            {
                tex_ = new Texture2D(w, h, TextureFormat.DXT5, false);
            }
            // The main texture's data comes first, then the second texture's, then the entry
            // table. Reading them in another order would misalign the stream.
            tex_.LoadRawTextureData(LoadTexBytes(data));
            tex_.wrapMode = TextureWrapMode.Clamp;
            // Apply(false, true) uploads the data without updating mipmaps and marks the texture
            // as no longer readable.
            tex_.Apply(false, true);
            if (tex_a_ != null)
            {
                tex_a_.LoadRawTextureData(LoadTexBytes(data));
                tex_a_.wrapMode = TextureWrapMode.Clamp;
                tex_a_.Apply(false, true);
            }
            LoadInfo(data);
            ready_ = true;
        }
        /// <summary>
        /// Decodes a stream that starts with the output size, followed by commands. Each command is
        /// a signed 16-bit little-endian count n. A non-negative n copies the next n input bytes. A
        /// negative n is followed by an unsigned 16-bit length and copies that many bytes from n
        /// bytes back in the output.
        /// </summary>
        private byte[] LoadTexBytes(BinaryReader data)
        {
            var size = data.GetInt();
            var img = new byte[size];
            var src = data.Data;
            int src_pos = data.Pos;
            int dst_pos = 0;
            while (dst_pos < size)
            {
                // The cast to short sign-extends the value, so the bytes FD FF give -3, a
                // back-reference.
                int num = (short)(src[src_pos] | (src[src_pos + 1] << 8));
                src_pos += 2;
                if (0 <= num)
                {
                    for (; num > 0; num--)
                    {
                        img[dst_pos++] = src[src_pos++];
                    }
                }
                else
                {
                    int copy_pos = dst_pos + num;
                    num = src[src_pos] | (src[src_pos + 1] << 8);
                    src_pos += 2;
                    // The copy goes one byte at a time, so it may overlap its own output. With
                    // "ABC" written, offset -3 and length 5 yield ABCAB.
                    for (; num > 0; num--)
                    {
                        img[dst_pos++] = img[copy_pos++];
                    }
                }
            }
            // The decoder reads data.Data directly, so it must write the new position back for the
            // next read to line up.
            data.Pos = src_pos;
            return img;
        }
        /// <summary>
        /// Reads a count, then for each entry: a name, W, H, X0, Y0, X1, Y1, and a UV rectangle x0,
        /// y0, x1, y1. Add throws if a name repeats.
        /// </summary>
        private void LoadInfo(BinaryReader data)
        {
            int tex_len = data.GetInt();
            list_ = new Texture[tex_len];
            list_dic_.Clear();
            for (int i = 0; i < tex_len; i++)
            {
                Texture t = new Texture();
                list_[i] = t;
                string s = data.GetStringAscii();
                list_dic_.Add(s, i);
                t.Tex = tex_;
                t.TexA = tex_a_;
                t.W = data.GetFloat();
                t.H = data.GetFloat();
                t.X0 = data.GetFloat();
                t.Y0 = data.GetFloat();
                t.X1 = data.GetFloat();
                t.Y1 = data.GetFloat();
                float x0 = data.GetFloat();
                float y0 = data.GetFloat();
                float x1 = data.GetFloat();
                float y1 = data.GetFloat();
                // The UV rectangle is expanded to four corners in the order (x0,y0), (x1,y0),
                // (x1,y1), (x0,y1).
                t.Uv = new Position4(x0, y0, x1, y0, x1, y1, x0, y1);
            }
        }

        private IEnumerator LoadAsync(string name)
        {
            var rr = Resources.LoadAsync(name);
            while (rr.isDone == false)
            {
                yield return null;
            }
            var text = rr.asset as TextAsset;
            // Yielding the started coroutine makes this coroutine wait until the stream version
            // finishes.
            yield return Sys.Instance.StartCoroutine(LoadAsync(new BinaryReader(text.bytes)));
        }
        private IEnumerator LoadAsync(BinaryReader data)
        {
            string version = data.GetStringAscii();
            byte format = data.GetByte();
            data.Pos += 8;
            int w = data.GetShort();
            int h = data.GetShort();
            tex_a_ = null;
            if (format == 1)
            {
                tex_ = new Texture2D(w, h, TextureFormat.ARGB32, false);
            }
            else if (format == 2)
            {
                tex_ = new Texture2D(w, h, TextureFormat.PVRTC_RGB4, false);
                tex_a_ = new Texture2D(w, h, TextureFormat.PVRTC_RGB4, false);
            }
            else if (format == 3)
            {
                tex_ = new Texture2D(w, h, TextureFormat.ETC_RGB4, false);
                tex_a_ = new Texture2D(w, h, TextureFormat.ETC_RGB4, false);
            }
            else if (format == 4)
            {
                tex_ = new Texture2D(w, h, TextureFormat.DXT1, false);
            }
            else if (format == 5)
            {
                tex_ = new Texture2D(w, h, TextureFormat.DXT5, false);
            }
            {
                byte[] img = null;
                // Only the byte decoding runs on the thread. Creating and uploading the Texture2D
                // stays in the coroutine.
                var thread = new Thread(() =>
                {
                    img = LoadTexBytes(data);
                });
                thread.Start();
                while (thread.IsAlive)
                {
                    yield return null;
                }
                tex_.LoadRawTextureData(img);
            }
            tex_.wrapMode = TextureWrapMode.Clamp;
            tex_.Apply(false, true);
            if (tex_a_ != null)
            {
                byte[] img = null;
                var thread = new Thread(() =>
                {
                    img = LoadTexBytes(data);
                });
                thread.Start();
                while (thread.IsAlive)
                {
                    yield return null;
                }
                tex_a_.LoadRawTextureData(img);
                tex_a_.wrapMode = TextureWrapMode.Clamp;
                tex_a_.Apply(false, true);
            }
            {
                var thread = new Thread(() =>
                {
                    LoadInfo(data);
                });
                thread.Start();
                while (thread.IsAlive)
                {
                    yield return null;
                }
            }
            ready_ = true;
        }

        /// <summary>
        /// One named region of the atlas. Tex and TexA are the atlas's shared textures, not copies,
        /// and Uv holds the four corner coordinates built by LoadInfo.
        /// </summary>
        public class Texture
        {
            public Texture2D Tex;
            public Texture2D TexA;
            public float W;
            public float H;
            public float X0;
            public float Y0;
            public float X1;
            public float Y1;
            public Position4 Uv;
        }
    }
}
