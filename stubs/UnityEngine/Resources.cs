// Stand-in for the Unity engine: Resources load from data/Resources/ (a path setting), text assets, audio clips, and an audio source that prints what it plays and stops.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; private set; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Clips carry no audio data and last one second unless set, whereas in Unity length is
        /// read-only and comes from the clip's data.
        /// </summary>
        public float length { get; set; } = 1.0f;
    }

    public class AudioListener : Behaviour { }

    // 音は鳴らさない。再生中かどうかと長さだけを持ち、再生と停止を音源の名前で出す
    public class AudioSource : Behaviour
    {
        float start_;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1.0f;
        public bool loop { get; set; }
        public bool isPlaying { get { return playing_ && (loop || clip == null || Engine.GameTime - start_ < clip.length); } }
        bool playing_;

        public void Play()
        {
            playing_ = true;
            start_ = Engine.GameTime;
            Engine.Log("Audio: play " + clip);
        }
        public void Stop()
        {
            if (isPlaying) Engine.Log("Audio: stop " + clip);
            playing_ = false;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
        public static ResourceRequest LoadAsync(string path)
        {
            // The asset is loaded and the request is marked done before returning, unlike Unity,
            // where a request may finish on a later frame.
            return new ResourceRequest { asset = Load(path, null), isDone = true };
        }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load(path, typeof(T)), isDone = true };
        }
        public static Object GetBuiltinResource(Type type, string path)
        {
            // Only Font is built in here and any other type gives null, whereas Unity also has
            // other built-in resources.
            return type == typeof(Font) ? new Font(path) : null;
        }

        // 拡張子を除いたパスでファイルを探し、型か拡張子から資産を作る
        static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = null;
            foreach (var f in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) { file = f; break; }
            }
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileName(path);
            if (type == typeof(Font) || ext == ".ttf" || ext == ".otf") return new Font(name);
            if (type == typeof(AudioClip) || ext == ".ogg" || ext == ".wav") return new AudioClip { name = name };
            if (type == typeof(Texture) || type == typeof(Texture2D) || ext == ".png") return LoadPng(file, name);
            return new TextAsset(File.ReadAllBytes(file)) { name = name };
        }
        // PNG の IHDR から大きさだけを読む
        static Texture2D LoadPng(string file, string name)
        {
            var b = File.ReadAllBytes(file);
            int w = b.Length >= 24 ? (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19] : 1;
            int h = b.Length >= 24 ? (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23] : 1;
            var tex = new Texture2D(w, h, TextureFormat.ARGB32, false) { name = name };
            tex.LoadRawTextureData(b);
            return tex;
        }
    }
}
