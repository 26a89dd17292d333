/*
 * Sets up one launch of the game in-process. It holds a data build shared by the whole process and
 * a game server that keeps its state under the run's directory. Host names are routed to that
 * server, and the engine paths and log output point at the run. The navigation helpers build on
 * each other (Start, ToTitle, ToMain, Login, Play), each calling the earlier one when needed, and
 * they move the engine only through Frames and Until. Taps go in as queued touches; Dispose resets
 * the engine and stops the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

// 1 回の起動: ビルド済みのデータ、プロセス内の代わりのサーバ、シーン一覧を持つエンジン
public sealed class GameRun : IDisposable
{
    static string build_;
    public readonly GameServer Server;
    public readonly string Dir;
    /// <summary>
    /// Receives every line Engine.Output writes; tests read Log[^1] for the newest.
    /// </summary>
    public readonly List<string> Log = new List<string>();

    public GameRun(string dir = null, Action<Settings> settings = null)
    {
        // Passing the same dir to two runs lets the second find the first run's player data and
        // server.json.
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "bravetobe-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        Engine.DataPath = Path.Combine(Dir, "player");
        Engine.ResourcesPath = Path.Combine(Build, "Resources");
        Engine.Output = Log.Add;
        UnityEngine.Random.InitState(1);
        var s = new Settings { BuildDir = Build, StateFile = Path.Combine(Dir, "server.json") };
        // The callback runs after the defaults, so it can replace BuildDir as EditedData does.
        // Engine.ResourcesPath still comes from the shared Build.
        settings?.Invoke(s);
        Server = new GameServer(s);
        Server.Start();
        Engine.HostMap.Clear();
        foreach (var h in new[] { "api.game.example", "s3-ap-northeast-1.amazonaws.com", "web-game.example" })
            Engine.HostMap[h] = "127.0.0.1:" + Server.Port;
        Scenes.Register();
    }

    // データは 1 度だけ作る
    public static string Build
    {
        get
        {
            if (build_ == null)
            {
                // 同じプロセスのテストは同じデータを使う
                string dir = Path.Combine(Path.GetTempPath(), "bravetobe-test-build-" + Environment.ProcessId);
                if (!Directory.Exists(dir))
                {
                    // 並んで走るテストと競わないように、別の場所に作ってから移す
                    string tmp = dir + "-" + Guid.NewGuid().ToString("N");
                    DataSet.Build(DataSet.FindDataDir(), tmp);
                    // If the directory appeared meanwhile, Move throws IOException and this copy
                    // is deleted, leaving the one already there in use.
                    try { Directory.Move(tmp, dir); }
                    catch (IOException) { Directory.Delete(tmp, true); }
                }
                build_ = dir;
            }
            return build_;
        }
    }

    // data/tables の表 1 つの行を書き換えたデータを dir に作り、そのデータで起動する
    public static GameRun EditedData(string table, Func<string[], IEnumerable<string>> edit, string dir = null)
    {
        dir = dir ?? Path.Combine(Path.GetTempPath(), "bravetobe-test-" + Guid.NewGuid().ToString("N"));
        string data = Path.Combine(dir, "data"), build = Path.Combine(dir, "build");
        StartUpTests.CopyTree(DataSet.FindDataDir(), data);
        string file = Path.Combine(data, "tables", table + ".tsv");
        File.WriteAllLines(file, edit(File.ReadAllLines(file)));
        DataSet.Build(data, build);
        return new GameRun(dir, s => s.BuildDir = build);
    }

    public void Start(string scene = "_Start_")
    {
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    // 起動して Title を開く (新しい端末ならデータを入れる)
    public void ToTitle()
    {
        Start();
        Until(() => Engine.SceneName == "Title" || OnScreen("Download the game data?"));
        if (Engine.SceneName != "Title") TapText("Download");
        Until(() => Engine.SceneName == "Title" && OnScreen("Start"));
    }

    // Title の Start から Main へ
    public void ToMain()
    {
        if (Engine.SceneName != "Title") ToTitle();
        TapText("Start");
        // Until's default of 3000 frames applies here. Failing it throws with the visible texts
        // and their positions.
        if (!Until(() => Engine.SceneName == "Main" && (InGame.Playing || Script.Player.Active))) throw new InvalidOperationException("no Main\n" + Screen());
    }

    // Main へ入り、新しいアカウントなら始まりのイベントの会話を送って説明を閉じる (説明の間の 1 秒も待つ)
    public void Login()
    {
        ToMain();
        // Each round taps Yes if it is shown, or otherwise taps the talk forward, then waits 30
        // frames. The loop ends once 60 frames pass with neither a script nor a system popup
        // active.
        while (Until(() => Script.Player.Active || Popup.System.Active, 60))
        {
            if (OnScreen("Yes")) TapText("Yes"); else Tap(540, 400);
            Frames(30);
        }
    }

    // Login の後、戦いが始まるまで
    public void Play()
    {
        Login();
        Until(() => InGame.Playing);
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    // 条件が成り立つまで進める (最大 max フレーム)
    public bool Until(Func<bool> done, int max = 3000)
    {
        for (int i = 0; i < max && !Engine.QuitRequested; i++)
        {
            // done is checked before each frame, so a condition that is already true costs no
            // frame. With max 3, up to three frames run and done is checked four times.
            if (done()) return true;
            Engine.Frame();
        }
        return done();
    }

    // 画面座標 (左上原点) をタップする
    public void Tap(float x, float y)
    {
        // Flips y to the engine's bottom-left origin on a 1920-high screen: y 400 becomes 1520.
        // Began and Ended are queued together, and the two frames let each one be taken.
        UnityEngine.Input.QueueTouch(x, 1920 - y, UnityEngine.TouchPhase.Began);
        UnityEngine.Input.QueueTouch(x, 1920 - y, UnityEngine.TouchPhase.Ended);
        Frames(2);
    }

    // 描かれた文字列を探してその位置をタップする
    public void TapText(string text)
    {
        var t = Engine.LastFrame.Texts.Find(x => x.String.Contains(text));
        if (t == null) throw new InvalidOperationException("not on screen: " + text + "\n" + Screen());
        Tap(t.X, t.Y);
    }

    // screen が出すオブジェクト (名前の前方一致) の位置をタップする。写っていなければ false
    public bool TapObject(string name)
    {
        var o = Engine.LastFrame.Objects.Find(x => x.StartsWith(name));
        if (o == null) return false;
        // For a line like "bolt at (12.5, 40)", skipping " at (" (5 characters) and cutting at ")"
        // leaves "12.5, 40". This is split and parsed with the invariant culture.
        int at = o.IndexOf(" at (") + 5;
        var p = o.Substring(at, o.IndexOf(')', at) - at).Split(", ");
        Tap(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
        return true;
    }

    public bool OnScreen(string text)
    {
        return Engine.LastFrame.Contains(text);
    }

    public string Screen()
    {
        return string.Join("\n", Engine.LastFrame.Texts.ConvertAll(t => t.String + " @" + t.X + "," + t.Y));
    }

    public void Dispose()
    {
        Engine.Reset();
        Server.Dispose();
    }
}
