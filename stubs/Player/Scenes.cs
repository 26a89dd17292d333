// Stand-in for the Unity player: the scene list. Each scene name the game loads maps to the class that is its root;
// inspector fields that are scene content get blank placeholders. The scene's uGUI buttons and sliders are worked
// by name.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class Scenes
{
    static Component root_;     // 開いているシーンの根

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
        // 音・勇者・エフェクトの確認: 4 つの部品はそれぞれ根の下の自分のオブジェクトに置き、その Text と Slider はその下に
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
            part.transform.SetParent(target.transform);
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
            var root = root_ = go.AddComponent(t);
            setup?.Invoke(root);
            go.SetActive(true);
        });
    }

    // シーンの部品: 根 (シーンの名前) か根のインスペクタの欄 (欄の名前)
    static Component Part(string name)
    {
        if (name == root_.gameObject.name) return root_;
        return root_.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(root_) as Component;
    }

    // ボタン: 部品の公開メソッドを呼ぶ (引数は部品の名前で渡す)。なければ false
    public static bool Press(string part, string method, string[] args)
    {
        var target = Part(part);
        var values = args.Select(Part).ToArray();
        var m = target?.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == values.Length
            && x.GetParameters().Zip(values).All(p => p.First.ParameterType.IsInstanceOfType(p.Second)));
        if (m == null) return false;
        try
        {
            // A uGUI Button would call the onClick listeners set in the scene; here the named
            // public method is called directly, with no Button involved, so nothing checks whether
            // the button could be clicked.
            m.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            Engine.Log("Exception: " + e.InnerException);
        }
        return true;
    }

    // スライダー: 部品の Slider を value にし、結ばれた OnChange<欄の名前> を呼ぶ。なければ false
    public static bool Slide(string part, float value)
    {
        var target = Part(part);
        var f = target?.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(x => x.FieldType == typeof(UnityEngine.UI.Slider));
        if (f == null) return false;
        ((UnityEngine.UI.Slider)f.GetValue(target)).value = value;
        // In Unity, assigning Slider.value itself fires onValueChanged; here the handler is
        // reached by name instead, as OnChange followed by the slider field's name, through Press
        // with no arguments.
        return Press(part, "OnChange" + f.Name, new string[0]);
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
