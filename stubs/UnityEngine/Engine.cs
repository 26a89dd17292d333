// Stand-in for the Unity engine: the player loop that a host (stubs/Player, the tests) drives.
// Fixed 30 frames per second of game time; Awake/Start/Update/OnDestroy/OnPostRender/OnGUI, coroutines, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        public const float FrameTime = 1.0f / 30;

        // settings
        public static string ResourcesPath = FindResources();
        public static string DataPath = Path.Combine(Path.GetTempPath(), "bravetobe");
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
        public static SystemLanguage Language = SystemLanguage.English;
        public static int Seed = 1;
        // Unity と同じく、スクリプトの例外は記録して次へ進む (false なら呼び出し元へ投げる)
        public static bool CatchExceptions = false;
        public static Action<string> Output = Console.WriteLine;

        public static int FrameCount { get; private set; }
        public static float GameTime { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string SceneName { get; private set; }
        public static FrameRecord LastFrame { get; private set; } = new FrameRecord();

        static readonly List<GameObject> objects_ = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
        static readonly List<Object> destroy_ = new List<Object>();
        static readonly Dictionary<string, Action> scenes_ = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages_ = new Dictionary<(Type, string), MethodInfo>();
        static string pending_scene_;
        static readonly List<Action> later_ = new List<Action>();

        public static void Log(string text)
        {
            Output?.Invoke(text);
        }

        // 次のフレームの頭で実行する
        public static void Later(Action action)
        {
            later_.Add(action);
        }

        //--- scenes ---
        public static void RegisterScene(string name, Action build)
        {
            scenes_[name] = build;
        }
        public static bool HasScene(string name)
        {
            return scenes_.ContainsKey(name);
        }
        public static void LoadScene(string name)
        {
            if (!scenes_.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the scene list");
            pending_scene_ = name;
        }
        static void DoLoadScene()
        {
            string name = pending_scene_;
            pending_scene_ = null;
            foreach (var go in objects_.ToArray())
            {
                if (!go.transform.Root.gameObject.persistent_) DestroyNow(go);
            }
            SceneName = name;
            Log("Scene: " + name);
            scenes_[name]();
        }

        //--- objects ---
        internal static void Register(GameObject go)
        {
            objects_.Add(go);
        }
        // プレハブなどの資産: シーンに属さず、更新も描画もされない
        internal static void MakeAsset(GameObject go)
        {
            go.asset_ = true;
            objects_.Remove(go);
        }
        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken_ || mb.destroyed_) return;
            mb.awoken_ = true;
            behaviours_.Add(mb);
            Send(mb, "Awake");
        }
        internal static void WakeUp(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components_.ToArray())
            {
                if (c is MonoBehaviour mb) Awake(mb);
            }
            foreach (var child in go.transform.children_.ToArray()) WakeUp(child.gameObject);
        }
        internal static void Destroy(Object obj)
        {
            if (!destroy_.Contains(obj)) destroy_.Add(obj);
        }
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed_) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children_.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components_.ToArray()) DestroyNow(c);
                go.destroyed_ = true;
                go.transform.SetParent(null);
                objects_.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { c.destroyed_ = true; return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken_) Send(mb, "OnDestroy");
                    behaviours_.Remove(mb);
                    StopCoroutines(mb);
                }
                c.destroyed_ = true;
                c.gameObject_.components_.Remove(c);
            }
            else
            {
                obj.destroyed_ = true;
            }
        }
        static void FlushDestroy()
        {
            while (destroy_.Count > 0)
            {
                var list = destroy_.ToArray();
                destroy_.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }
        internal static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Clone(go, null);
            if (original is Component c)
            {
                int index = c.gameObject.components_.IndexOf(c);
                return Clone(c.gameObject, null).components_[index];
            }
            // MemberwiseClone copies only one level deep, so reference fields stay shared with the
            // original. Unity's Instantiate copies serialized data instead.
            return (Object)MemberwiseCloneOf(original);
        }
        static GameObject Clone(GameObject src, Transform parent)
        {
            var go = new GameObject(src.name + (parent == null ? "(Clone)" : ""));
            go.layer = src.layer;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            if (parent != null) go.transform.SetParent(parent);
            if (!src.activeSelf) go.SetActive(false);
            foreach (var c in src.components_)
            {
                if (c is Transform) continue;
                // The component copies are shallow: arrays, lists and references to objects inside
                // the copied hierarchy still point at the source's. Unity duplicates serialized
                // fields and remaps such internal references to the clone.
                var copy = (Component)MemberwiseCloneOf(c);
                copy.gameObject_ = go;
                if (copy is MonoBehaviour mb) { mb.awoken_ = false; mb.started_ = false; }
                go.components_.Add(copy);
            }
            foreach (var child in src.transform.children_) Clone(child.gameObject, go.transform);
            if (parent == null) WakeUp(go);
            return go;
        }
        static object MemberwiseCloneOf(object o)
        {
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
        }

        //--- coroutines ---
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine();
            co.owner_ = owner;
            co.stack_.Push(routine);
            Step(co);
            if (!co.done_) coroutines_.Add(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines_.ToArray())
            {
                if (co.owner_ == owner) { co.done_ = true; coroutines_.Remove(co); }
            }
        }
        // 次の yield まで進める
        static void Step(Coroutine co)
        {
            while (co.stack_.Count > 0)
            {
                var top = co.stack_.Peek();
                bool next;
                try
                {
                    next = top.MoveNext();
                }
                catch (Exception e) when (CatchExceptions)
                {
                    Log("Exception: " + e);
                    break;
                }
                if (!next)
                {
                    co.stack_.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.stack_.Push(nested); continue; }
                return;
            }
            co.done_ = true;
        }
        static bool Waiting(Coroutine co)
        {
            var wait = co.stack_.Peek().Current;
            return (wait is Coroutine sub && !sub.done_) || (wait is AsyncOperation op && !op.isDone);
        }

        //--- frame ---
        public static void Frame()
        {
            if (pending_scene_ != null) DoLoadScene();
            FrameCount++;
            GameTime += FrameTime;
            Input.BeginFrame();
            var later = later_.ToArray();
            later_.Clear();
            foreach (var action in later) action();

            var list = behaviours_.ToArray();
            foreach (var mb in list)
            {
                if (!mb.started_ && mb.isActiveAndEnabled && !mb.destroyed_)
                {
                    mb.started_ = true;
                    Send(mb, "Start");
                }
            }
            foreach (var mb in list)
            {
                if (mb.started_ && mb.isActiveAndEnabled && !mb.destroyed_) Send(mb, "Update");
            }
            foreach (var co in coroutines_.ToArray())
            {
                if (co.done_) continue;
                if (co.owner_.destroyed_) { co.done_ = true; continue; }
                if (!co.owner_.isActiveAndEnabled || Waiting(co)) continue;
                Step(co);
            }
            coroutines_.RemoveAll(c => c.done_);
            FlushDestroy();

            Render();
            FlushDestroy();
            Input.EndFrame();
            // ゲームの作業スレッドがフレームの間に進めるように
            System.Threading.Thread.Sleep(1);
        }
        static void Render()
        {
            var record = new FrameRecord();
            record.Frame = FrameCount;
            GL.Target = record;
            var cams = new List<Camera>();
            foreach (var go in objects_)
            {
                var cam = go.GetComponent<Camera>();
                if (cam != null && cam.isActiveAndEnabled) cams.Add(cam);
            }
            cams.Sort((a, b) => a.depth.CompareTo(b.depth));
            foreach (var cam in cams)
            {
                record.BeginCamera(cam);
                foreach (var c in cam.gameObject.components_.ToArray())
                {
                    // OnPostRender runs here before the camera's objects are recorded, whereas
                    // Unity calls it after the camera has rendered the scene.
                    if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Send(mb, "OnPostRender");
                }
                foreach (var go in objects_.ToArray())
                {
                    if (go.activeInHierarchy && (cam.cullingMask & (1 << go.layer)) != 0)
                    {
                        var r = go.GetComponent<Renderer>();
                        if (r != null) record.AddObject(go, cam);
                    }
                }
            }
            record.BeginCamera(null);
            foreach (var mb in behaviours_.ToArray())
            {
                // OnGUI is sent once per frame here; Unity calls it several times per frame, once
                // for each GUI event such as Layout and Repaint.
                if (mb.isActiveAndEnabled && !mb.destroyed_) Send(mb, "OnGUI");
            }
            GL.Target = null;
            // uGUI の Text (シーンのキャンバスは画面に重なる)
            foreach (var go in objects_)
            {
                var t = go.GetComponent<UI.Text>();
                if (t != null && t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text)) record.AddUiText(t);
            }
            record.PlaceObjects();
            LastFrame = record;
        }

        static void Send(MonoBehaviour mb, string message)
        {
            var type = mb.GetType();
            if (!messages_.TryGetValue((type, message), out var mi))
            {
                for (var t = type; t != null && mi == null; t = t.BaseType)
                {
                    mi = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages_[(type, message)] = mi;
            }
            if (mi == null) return;
            try
            {
                mi.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                if (!CatchExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                Log("Exception: " + e.InnerException);
            }
        }

        // 全オブジェクトを破棄して最初の状態に戻す (テスト用)
        public static void Reset()
        {
            bool catching = CatchExceptions;
            CatchExceptions = true;
            foreach (var go in objects_.ToArray()) DestroyNow(go);
            CatchExceptions = catching;
            objects_.Clear();
            behaviours_.Clear();
            coroutines_.Clear();
            destroy_.Clear();
            pending_scene_ = null;
            later_.Clear();
            QuitRequested = false;
            Input.Reset();
            Time.timeScale = 1.0f;
        }

        static string FindResources()
        {
            var env = Environment.GetEnvironmentVariable("BRAVETOBE_RESOURCES");
            if (!string.IsNullOrEmpty(env)) return env;
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var p = Path.Combine(dir.FullName, "data", "Resources");
                if (Directory.Exists(p)) return p;
            }
            return Path.Combine(AppContext.BaseDirectory, "Resources");
        }
    }
}
