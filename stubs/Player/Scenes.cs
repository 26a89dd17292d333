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
            Set(root, "InGameRender", InGameRender());
            Set(root, "InGameBG", InGameBG());
        });
        // 音・勇者・エフェクトの確認: 4 つの部品はそれぞれ自分のオブジェクトに置き、その Text と Slider も同じく
        Add("SoundDebugManager", "SoundDebugManager", root =>
        {
            Parts(root);
            var hero = (Component)root.GetType().GetField("HeroPlayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(root);
            Set(hero, "InGameRender", InGameRender());
            Set(hero, "InGameBG", InGameBG());
        });
        // スパインの確認: シーンのカメラ (Default レイヤーのスパインを写す) だけ
        Add("TestSpine", "TestSpine", root => new GameObject("Main Camera").AddComponent<Camera>().depth = -1);
        foreach (var name in new[] { "TestWeb", "CheckAe" }) Add(name, name);
    }

    // バトルのスパイン (Default レイヤー) を写すテクスチャと、それへ写すカメラ: 1080x768 の中心が原点
    static Texture InGameRender()
    {
        var render = new RenderTexture(1080, 768, 24) { name = "InGameRender" };
        var cam = new GameObject("InGameCamera").AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 384;
        cam.cullingMask = 1;
        cam.depth = -1;
        cam.targetTexture = render;
        return render;
    }

    // 3D 背景: 奥・中・手前のメッシュ
    static GameObject InGameBG()
    {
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
        return bg;
    }

    // 部品を指すインスペクタの欄: 欄の名前のオブジェクトにその部品を付けて入れる (部品の欄も同じく)
    static void Parts(Component target)
    {
        foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.GetValue(target) != null) continue;
            var part = new GameObject(f.Name).AddComponent(f.FieldType);
            Parts(part);
            f.SetValue(target, part);
        }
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
