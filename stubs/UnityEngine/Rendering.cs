// Stand-in for the Unity engine: rendering draws no pixels. GL, Graphics and Font record what a frame drew
// (each quad's rectangle and each string's glyphs, and the uGUI Texts) into a FrameRecord, which is the screen a user reads.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, DXT1 = 10, DXT5 = 12, PVRTC_RGB4 = 32, ETC_RGB4 = 34 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum FontStyle { Normal = 0, Bold = 1 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids_ = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids_.TryGetValue(name, out int id)) ids_[name] = id = ids_.Count + 1;
            return id;
        }
        /// <summary>
        /// Always gives a new shader, even for an unknown name, whereas Unity returns null when no
        /// shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        internal static Material Current;
        readonly Dictionary<string, Texture> textures_ = new Dictionary<string, Texture>();

        public Material(Shader shader) { name = shader != null ? shader.name : ""; }

        public Texture mainTexture { get; set; }
        public bool SetPass(int pass)
        {
            Current = this;
            return true;
        }
        public void SetTexture(string name, Texture value) { textures_[name] = value; }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<int, Color> colors_ = new Dictionary<int, Color>();
        public void SetColor(int nameID, Color value) { colors_[nameID] = value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; }
        internal bool font_;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }
        public TextureFormat format { get; private set; }
        public byte[] RawData { get; private set; }
        /// <summary>
        /// Keeps the array as given with no size check; Unity copies the data into the texture and
        /// throws when there is too little.
        /// </summary>
        public void LoadRawTextureData(byte[] data) { RawData = data; }
        /// <summary>
        /// Does nothing; Unity uploads the pixels to the GPU here.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public Color32[] colors32 { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        Material material_;

        public Material material
        {
            get { return material_ ?? (material_ = new Material(null)); }
            set { material_ = value; }
        }
        public int sortingOrder { get; set; }
        /// <summary>
        /// The block is dropped, so colors set on it never reach the record; Unity applies them to
        /// this renderer.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public class MeshRenderer : Renderer { }

    // 粒子は描かない。再生は duration 秒 (プレハブの代わりが決める) で終わる
    public class ParticleSystem : Component
    {
        public float duration = 1.0f;
        float end_ = -1;

        public bool isPlaying { get { return Engine.GameTime < end_; } }
        public void Play() { end_ = Engine.GameTime + duration; }
        public void Stop() { end_ = -1; }
        /// <summary>
        /// Does nothing here; Unity advances the particles by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren) { }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public float farClipPlane { get; set; }
        public float nearClipPlane { get; set; }
        public float fieldOfView { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; }
        public bool useOcclusionCulling { get; set; }
        public RenderTexture targetTexture { get; set; }
    }

    public struct CharacterInfo
    {
        public int advance;
        public int glyphWidth;
        public int glyphHeight;
        public int minX;
        public int minY;
        public Vector2 uvBottomLeft;
        public Vector2 uvBottomRight;
        public Vector2 uvTopLeft;
        public Vector2 uvTopRight;
    }

    // 文字は描かない。グリフの UV の x に文字コードを入れ、記録側で文字列に戻す
    public class Font : Object
    {
        public static event Action<Font> textureRebuilt;

        public Font(string name)
        {
            this.name = name;
            var tex = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = name };
            tex.font_ = true;
            material = new Material(null) { mainTexture = tex };
        }

        public Material material { get; set; }
        /// <summary>
        /// Fixed at 64, and the ascent at 52, here; Unity reads both from the font asset.
        /// </summary>
        public int fontSize { get { return 64; } }
        public int ascent { get { return 52; } }
        // 文字列ごとの番号 (フレームごとに数え直す) と文字列の中の位置を UV の y に入れる
        static int frame_, serial_, index_;

        /// <summary>
        /// No glyphs are rendered and textureRebuilt is not raised here, unlike Unity; the call
        /// only starts a new string number and resets the position within it.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size)
        {
            NextSerial();
            index_ = 0;
        }
        internal static int NextSerial()
        {
            if (frame_ != Engine.FrameCount) { frame_ = Engine.FrameCount; serial_ = 0; }
            return ++serial_;
        }
        /// <summary>
        /// Always returns true with made-up metrics, half the size wide below 0x80 and the full
        /// size otherwise; Unity returns false for a character not yet in the font texture. At size
        /// 40, 'A' gets advance 20 and 'é' gets 40.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            int w = ch < 0x80 ? size / 2 : size;
            float id = serial_ * 4096 + index_++;
            info = new CharacterInfo
            {
                advance = w,
                glyphWidth = w,
                glyphHeight = size,
                minX = 0,
                minY = -size / 8,
                uvBottomLeft = new Vector2(ch, id),
                uvBottomRight = new Vector2(ch, id),
                uvTopLeft = new Vector2(ch, id),
                uvTopRight = new Vector2(ch, id),
            };
            return true;
        }
        internal static void Rebuilt(Font f) { textureRebuilt?.Invoke(f); }
    }

    public static class GL
    {
        public const int LINES = 1;
        public const int QUADS = 7;

        internal static FrameRecord Target;
        static int mode_;
        static Vector2 uv_;
        static UnityEngine.Color col_ = UnityEngine.Color.white;
        static readonly List<Vector3> vertex_ = new List<Vector3>();
        static readonly List<Vector2> uvs_ = new List<Vector2>();

        public static void Begin(int mode)
        {
            mode_ = mode;
            vertex_.Clear();
            uvs_.Clear();
        }
        public static void End() { mode_ = 0; }
        /// <summary>
        /// Does nothing; Unity clears the render target.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, UnityEngine.Color backgroundColor) { }
        public static void Color(UnityEngine.Color c) { col_ = c; }
        public static void TexCoord2(float x, float y) { uv_ = new Vector2(x, y); }
        public static void Vertex3(float x, float y, float z)
        {
            vertex_.Add(new Vector3(x, y, z));
            uvs_.Add(uv_);
            if (mode_ == QUADS && vertex_.Count == 4)
            {
                Target?.AddQuad(vertex_, uvs_, Material.Current?.mainTexture, col_);
                vertex_.Clear();
                uvs_.Clear();
            }
            else if (mode_ == LINES && vertex_.Count == 2)
            {
                // Lines are dropped without being recorded, whereas Unity draws them.
                vertex_.Clear();
                uvs_.Clear();
            }
        }
        /// <summary>
        /// The matrix calls do nothing, so vertices are recorded as given; Unity saves and restores
        /// the GL matrices.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
    }

    public static class Graphics
    {
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
            // Only the vertices are used: the whole mesh becomes one white rectangle around them,
            // with its triangles and vertex colors ignored, while Unity draws the triangles with
            // the current material.
            if (mesh?.vertices == null || mesh.vertices.Length == 0) return;
            var v = new List<Vector3>();
            foreach (var p in mesh.vertices) v.Add(matrix.MultiplyPoint3x4(p));
            Target(v, Material.Current?.mainTexture);
        }
        static void Target(List<Vector3> v, Texture tex)
        {
            GL.Target?.AddQuad(v, null, tex, Color.white);
        }
    }
}

namespace UnityEngine.StandIn
{
    // オブジェクトの部品が screen の行に足す状態 (スパインなら再生中のアニメーション)
    public interface IShown
    {
        string Shown { get; }
    }

    // 1 フレームに描かれたもの: カメラ (レイヤ) ごとの四角形、文字列、レンダラを持つオブジェクト、uGUI の Text
    public class FrameRecord
    {
        public class Quad
        {
            public int Camera;
            public float X0, Y0, X1, Y1;     // 仮想画面座標 (中心原点、y 上向き)
            public string Texture;
            public Color Color;
            public char Glyph;
            public int Text;                 // 文字: どの文字列の何文字目か (文字列の番号 * 4096 + 位置)
            internal Texture Source;
        }
        public class Text
        {
            public int Camera;
            public string String;
            public float X, Y, Size;
        }

        public int Frame;
        public readonly List<string> Cameras = new List<string>();
        public readonly List<Quad> Quads = new List<Quad>();
        public readonly List<string> Objects = new List<string>();
        public readonly List<string> UiTexts = new List<string>();
        int camera_ = -1;

        internal void BeginCamera(Camera cam)
        {
            if (cam == null) { Cameras.Add("GUI"); camera_ = Cameras.Count - 1; return; }
            Cameras.Add(cam.gameObject.name + " (depth " + cam.depth + ")");
            camera_ = Cameras.Count - 1;
        }
        internal void AddQuad(List<Vector3> v, List<Vector2> uv, Texture tex, Color col)
        {
            var q = new Quad { Camera = camera_, Color = col, X0 = float.MaxValue, Y0 = float.MaxValue, X1 = float.MinValue, Y1 = float.MinValue };
            foreach (var p in v)
            {
                q.X0 = Math.Min(q.X0, p.x); q.Y0 = Math.Min(q.Y0, p.y);
                q.X1 = Math.Max(q.X1, p.x); q.Y1 = Math.Max(q.Y1, p.y);
            }
            if (tex != null && tex.font_ && uv != null)
            {
                q.Glyph = (char)(int)Math.Round(uv[0].x);
                q.Text = (int)uv[0].y;
            }
            q.Texture = tex == null ? null : string.IsNullOrEmpty(tex.name) ? tex.width + "x" + tex.height : tex.name;
            q.Source = tex;
            Quads.Add(q);
        }
        // オブジェクトの位置はメッシュの中心 (メッシュがなければ原点)
        internal void AddObject(GameObject go, Camera cam)
        {
            // 大きさ 0 に縮んだもの、止まった粒子は何も描かない
            var s = go.transform.localScale;
            if (s.x == 0 || s.y == 0) return;
            var ps = go.GetComponent<ParticleSystem>();
            if (ps != null && !ps.isPlaying) return;
            var p = go.transform.position;
            var v = go.GetComponent<MeshFilter>()?.mesh?.vertices;
            if (v != null && v.Length > 0)
            {
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                foreach (var a in v)
                {
                    x0 = Math.Min(x0, a.x); y0 = Math.Min(y0, a.y);
                    x1 = Math.Max(x1, a.x); y1 = Math.Max(y1, a.y);
                }
                p += new Vector3((x0 + x1) * 0.5f * s.x, (y0 + y1) * 0.5f * s.y, 0);
            }
            string shown = go.GetComponent<IShown>()?.Shown;
            if (cam.targetTexture == null) AddObject(go.name, shown, p.x, p.y);
            else to_texture_.Add((go.name, shown, p, cam));
        }
        void AddObject(string name, string shown, float x, float y)
        {
            Objects.Add(name + " at (" + (x + 540).ToString("0") + ", " + (960 - y).ToString("0") + ")" + (shown != null ? " playing " + shown : ""));
        }
        readonly List<(string name, string shown, Vector3 pos, Camera cam)> to_texture_ = new List<(string, string, Vector3, Camera)>();

        // uGUI の Text: 書かれた文字列と、それを持つオブジェクトの階層の名前
        internal void AddUiText(UI.Text t)
        {
            string path = t.gameObject.name;
            for (var p = t.transform.parent; p != null; p = p.parent) path = p.gameObject.name + "/" + path;
            UiTexts.Add("\"" + t.text.Replace("\n", "\\n") + "\" on " + path);
        }

        // テクスチャに描くカメラが写したものは、そのテクスチャを貼った四角形の上の位置にする (写っていなければ出さない)
        internal void PlaceObjects()
        {
            foreach (var (name, shown, p, cam) in to_texture_)
            {
                var tex = cam.targetTexture;
                var q = Quads.Find(x => x.Source == tex);
                if (q == null) continue;
                var c = cam.transform.position;
                float h = cam.orthographicSize, w = h * tex.width / tex.height;
                float u = (p.x - c.x + w) / (2 * w), t = (p.y - c.y + h) / (2 * h);
                if (u < 0 || u > 1 || t < 0 || t > 1) continue;
                AddObject(name, shown, q.X0 + u * (q.X1 - q.X0), q.Y0 + t * (q.Y1 - q.Y0));
            }
        }

        // グリフを文字列ごとにまとめる。縁取りの重ね描きは最初の 1 つだけ残す
        public List<Text> Texts
        {
            get
            {
                var seen = new HashSet<int>();
                var groups = new Dictionary<int, List<Quad>>();
                var order = new List<int>();
                foreach (var q in Quads)
                {
                    if (q.Glyph == 0 || q.Color.a <= 0 || !seen.Add(q.Text)) continue;
                    int key = q.Camera * 100000 + q.Text / 4096;
                    if (!groups.TryGetValue(key, out var list)) { groups[key] = list = new List<Quad>(); order.Add(key); }
                    list.Add(q);
                }
                var texts = new List<Text>();
                foreach (var key in order)
                {
                    var list = groups[key];
                    list.Sort((a, b) => a.Text.CompareTo(b.Text));
                    // 改行ごとに分ける
                    var sb = new System.Text.StringBuilder();
                    Quad first = list[0], last = list[0];
                    foreach (var g in list)
                    {
                        if (g != first && Math.Abs(g.Y0 - last.Y0) > 2)
                        {
                            Flush(texts, sb, first, last);
                            sb.Clear();
                            first = g;
                        }
                        sb.Append(g.Glyph);
                        last = g;
                    }
                    Flush(texts, sb, first, last);
                }
                return texts;
            }
        }
        static void Flush(List<Text> texts, System.Text.StringBuilder sb, Quad first, Quad last)
        {
            texts.Add(new Text { Camera = last.Camera, String = sb.ToString(), X = (first.X0 + last.X1) * 0.5f + 540, Y = 960 - (last.Y0 + last.Y1) * 0.5f, Size = last.Y1 - last.Y0 });
        }
        public bool Contains(string text)
        {
            return Texts.Exists(t => t.String.Contains(text));
        }
    }
}
