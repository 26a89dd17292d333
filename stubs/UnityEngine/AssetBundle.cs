// Stand-in for the Unity engine: asset bundles. A bundle here is a placeholder text file that names
// its assets; see PrefabPlaceholder for the format.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets_ = new Dictionary<string, Object>();
        readonly List<string> names_ = new List<string>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle();
            foreach (var asset in StandIn.PrefabPlaceholder.Parse(binary))
            {
                bundle.names_.Add(asset.name);
                bundle.assets_[asset.name] = asset;
            }
            return bundle;
        }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            // Loads synchronously and returns a request that is already done, unlike Unity, whose
            // request completes over later frames.
            return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary), isDone = true };
        }
        public Object LoadAsset(string name)
        {
            return assets_.TryGetValue(name, out var o) ? o : null;
        }
        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name) as T;
        }
        public string[] GetAllAssetNames()
        {
            return names_.ToArray();
        }
        public AssetBundleRequest LoadAllAssetsAsync()
        {
            var list = new List<Object>();
            foreach (var n in names_) list.Add(assets_[n]);
            return new AssetBundleRequest { allAssets = list.ToArray(), isDone = true };
        }
        /// <summary>
        /// Empty in this stub: Unity's Unload frees the bundle and, given true, also destroys
        /// objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object[] allAssets { get; internal set; }
    }
}

namespace UnityEngine.StandIn
{
    // プレハブの代わり: 1 行 1 要素のテキスト。字下げで親子を表す
    //   GameObject <名前>
    //     Component <型名> [フィールド=値 ...]
    //     GameObject <子の名前>
    // 型名は UnityEngine 以外なら名前空間付き (例: Spine.Unity.SkeletonAnimation)
    public static class PrefabPlaceholder
    {
        public static List<GameObject> Parse(byte[] binary)
        {
            var roots = new List<GameObject>();
            var stack = new List<(int indent, GameObject go)>();
            foreach (var raw in System.Text.Encoding.UTF8.GetString(binary).Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                string body = line.TrimStart();
                if (body.Length == 0 || body[0] == '#') continue;
                int indent = line.Length - body.Length;
                var words = body.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
                while (stack.Count > 0 && stack[stack.Count - 1].indent >= indent) stack.RemoveAt(stack.Count - 1);
                if (words[0] == "GameObject")
                {
                    var go = new GameObject(words.Length > 1 ? words[1] : "GameObject");
                    Engine.MakeAsset(go);
                    if (stack.Count == 0) roots.Add(go);
                    else go.transform.SetParent(stack[stack.Count - 1].go.transform);
                    stack.Add((indent, go));
                }
                else if (words[0] == "Component" && stack.Count > 0)
                {
                    var c = stack[stack.Count - 1].go.AddComponent(FindType(words[1]));
                    for (int i = 2; i < words.Length; i++)
                    {
                        int eq = words[i].IndexOf('=');
                        if (eq > 0) SetMember(c, words[i].Substring(0, eq), words[i].Substring(eq + 1));
                    }
                }
            }
            return roots;
        }
        static System.Type FindType(string name)
        {
            // 同じロードコンテキストの中から探す
            foreach (var asm in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(PrefabPlaceholder).Assembly).Assemblies)
            {
                var t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            throw new System.ArgumentException("Prefab placeholder: unknown component " + name);
        }
        static void SetMember(object target, string name, string value)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            var f = target.GetType().GetField(name, flags);
            if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
            var p = target.GetType().GetProperty(name, flags);
            if (p != null) p.SetValue(target, Convert(value, p.PropertyType));
        }
        static object Convert(string value, System.Type type)
        {
            if (type == typeof(string)) return value;
            if (type == typeof(string[])) return value.Split(',');
            if (type == typeof(float[])) return System.Array.ConvertAll(value.Split(','), s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
            if (type.IsEnum) return System.Enum.Parse(type, value);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
