// Stand-in for the Unity player: starts the first scene (or the one named on the command line), runs frames
// at a fixed 30 per second of game time and feeds the commands read from standard input:
//   frames N | wait SECONDS | tap X Y | back | type TEXT | key NAME | press PART METHOD [PART] | slide PART VALUE
//   | screen | quit
// (wait runs frames at 30 a second of real time: the game's and the server's clocks are real, e.g. a quest's time)
// Options: --data DIR (PlayerPrefs and the app's files), --resources DIR, --host NAME=127.0.0.1:PORT (repeatable),
//          --lang English|Japanese, --seed N
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "_Start_";
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": Engine.DataPath = args[++i]; break;
                case "--resources": Engine.ResourcesPath = args[++i]; break;
                case "--host":
                    var kv = args[++i].Split('=');
                    Engine.HostMap[kv[0]] = kv[1];
                    break;
                case "--lang": Engine.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i]); break;
                case "--seed": Engine.Seed = int.Parse(args[++i]); UnityEngine.Random.InitState(Engine.Seed); break;
                default: scene = args[i]; break;
            }
        }
        Engine.CatchExceptions = true;
        Scenes.Register();
        Engine.LoadScene(scene);
        // Unlike a Unity player, frames do not run on their own: after the first scene loads and
        // this one frame runs, game time moves only when a command below runs frames.
        Engine.Frame();

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Commands.Do(line)) return 0;
        }
        return 0;
    }
}

// プレイヤーのコマンド (1 行ずつ)
public static class Commands
{
    // 1 行のコマンドを行う。quit なら false
    public static bool Do(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line[0] == '#') return true;
        Engine.Log("> " + line);
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        switch (cmd)
        {
            case "frames":
                Run(int.Parse(arg));
                break;
            case "wait":
                Wait(double.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "tap":
                var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float x = float.Parse(xy[0], CultureInfo.InvariantCulture), y = float.Parse(xy[1], CultureInfo.InvariantCulture);
                // 画面座標 (左上原点) を Unity のタッチ座標 (左下原点) にする
                Input.QueueTouch(x, UnityEngine.Screen.height - y, TouchPhase.Began);
                Input.QueueTouch(x, UnityEngine.Screen.height - y, TouchPhase.Ended);
                Run(2);
                break;
            case "back":
                Input.QueueKey(KeyCode.Escape);
                Run(1);
                break;
            case "key":
                if (!Enum.TryParse(arg, out KeyCode key)) { Engine.Log("unknown key: " + arg); break; }
                Input.QueueKey(key);
                Run(1);
                break;
            case "press":
                var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (!Scenes.Press(words[0], words[1], words[2..])) { Engine.Log("unknown button: " + arg); break; }
                Run(1);
                break;
            case "slide":
                var pv = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (!Scenes.Slide(pv[0], float.Parse(pv[1], CultureInfo.InvariantCulture))) { Engine.Log("unknown slider: " + arg); break; }
                Run(1);
                break;
            case "type":
                if (DialogManager.Instance.Open) DialogManager.Instance.Answer(arg == DialogManager.Instance.DecideLabel);
                else TouchScreenKeyboard.Type(arg);
                Run(1);
                break;
            case "screen":
                PrintScreen(Engine.LastFrame);
                break;
            case "quit":
                return false;
            default:
                Engine.Log("unknown command: " + cmd);
                break;
        }
        return true;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
    }

    // 実時間で seconds 秒、1 秒 30 フレームで進める
    static void Wait(double seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 1; clock.Elapsed.TotalSeconds < seconds && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
            long ahead = (long)(i * 1000.0 / 30) - clock.ElapsedMilliseconds;
            if (ahead > 0) System.Threading.Thread.Sleep((int)ahead);
        }
    }

    // 最後のフレームに描かれた文字列と四角形 (画面座標、左上原点)
    static void PrintScreen(FrameRecord f)
    {
        Engine.Log("--- screen: frame " + f.Frame + " ---");
        var texts = f.Texts;
        for (int cam = 0; cam < f.Cameras.Count; cam++)
        {
            bool head = false;
            void Head()
            {
                if (!head) Engine.Log("[" + f.Cameras[cam] + "]");
                head = true;
            }
            foreach (var t in texts)
            {
                if (t.Camera != cam) continue;
                Head();
                Engine.Log("  text \"" + t.String.Replace("\n", "\\n") + "\" at " + P(t.X) + "," + P(t.Y));
            }
            foreach (var q in f.Quads)
            {
                if (q.Camera != cam || q.Glyph != 0 || q.Color.a <= 0) continue;
                Head();
                Engine.Log("  quad " + P(q.X0 + 540) + "," + P(960 - q.Y1) + " - " + P(q.X1 + 540) + "," + P(960 - q.Y0)
                    + (q.Texture != null ? " " + q.Texture : " color") + (q.Color.a < 1 ? " alpha " + q.Color.a.ToString("0.00", CultureInfo.InvariantCulture) : ""));
            }
        }
        foreach (var o in f.Objects) Engine.Log("  object " + o);
        if (f.UiTexts.Count > 0) Engine.Log("[uGUI]");
        foreach (var t in f.UiTexts) Engine.Log("  text " + t);
    }

    static string P(float v)
    {
        return Math.Round(v).ToString(CultureInfo.InvariantCulture);
    }
}
