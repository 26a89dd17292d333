// Stand-in for the Unity player: the scene list. Each scene name the game loads maps to the class that is its root;
// inspector fields that are scene content get blank placeholders.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class Scenes
{
    public static void Register()
    {
        Add("_Start_", "GameStart");
        Add("Title", "Title");
        Add("Restart", "Restart");
        Add("Main", "Main", root =>
        {
            var render = new RenderTexture(1080, 768, 24) { name = "InGameRender" };
            Set(root, "InGameRender", render);
            // バトルのスパイン (Default レイヤー) をテクスチャへ写すカメラ: 1080x768 の中心が原点
            var cam = new GameObject("InGameCamera").AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 384;
            cam.cullingMask = 1;
            cam.depth = -1;
            cam.targetTexture = render;
            // 3D 背景: 奥・中・手前のメッシュ
            var bg = new GameObject("InGameBG");
            bg.SetActive(false);
            var component = bg.AddComponent(FindType("InGameBG"));
            foreach (var mesh in new[] { "MeshBack", "MeshMain", "MeshFront" })
            {
                var go = new GameObject(mesh);
                go.transform.SetParent(bg.transform);
                go.AddComponent<MeshRenderer>();
                go.AddComponent<MeshFilter>();
                Set(component, mesh, go);
            }
            bg.SetActive(true);
            Set(root, "InGameBG", bg);
        });
        foreach (var name in new[] { "SoundDebugManager", "TestSpine", "TestWeb", "CheckAe" }) Add(name, name);
    }

    // シーンの根: 非アクティブのまま部品を付け、インスペクタの値を入れてから起こす
    static void Add(string scene, string type, Action<Component> setup = null)
    {
        var t = FindType(type);
        if (t == null) return;
        Engine.RegisterScene(scene, () =>
        {
            var go = new GameObject(scene);
            go.SetActive(false);
            var root = go.AddComponent(t);
            setup?.Invoke(root);
            go.SetActive(true);
        });
    }

    static Type FindType(string name)
    {
        return typeof(Garrimex.BaseScene).Assembly.GetType(name);
    }

    static void Set(Component target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
