/*
 * Runs the start-up path with GameRun: the version and maintenance checks, the download prompt,
 * fetching assets into a device folder, loading tables into the Origin stores, and the Restart
 * scene. Tests that need a second start give two GameRun instances the same temp folder, so the
 * second run sees what the first one installed. The failure tests copy the build with CopyTree
 * into their own folder, delete or damage one asset there, and point the run at it through
 * BuildDir. Results are read from scene names, screen text and run.Log lines.
 */
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

// 起動: バージョン確認、ダウンロード、テーブルの読み込み、再起動 (J1-J3, J6, J7)
public class StartUpTests
{
    /// <summary>
    /// This is the text of the download prompt, shared by every wait for it.
    /// </summary>
    const string UPDATE_CHECK = "Download the game data?";

    // 新しい端末: ダウンロードを確かめて全部入れ、テーブルを読んで Title を開く
    static void Install(GameRun run)
    {
        run.Start();
        Assert.True(run.Until(() => run.OnScreen(UPDATE_CHECK)));
        run.TapText("Download");
        Assert.True(run.Until(() => Engine.SceneName == "Title"));
    }

    // 配信データと未送信ファイルの難読化: 元に戻り、ハッシュは平文の FNV-1、書き換えは見抜く
    [Fact]
    public void SecretCodeRoundTripsAndHashesThePlainBytes()
    {
        var data = System.Text.Encoding.ASCII.GetBytes("abc");
        // Convert scrambles the array in place, as the next assert shows, and returns the hash.
        long hash = SecretCode.Convert(data);
        Assert.Equal(new byte[] { 0x58, 0xec, 0xf3 }, data);
        Assert.Equal(unchecked((long)0xd8dcca186bafadcbUL), hash);
        // GetHash on the scrambled array must return the same value that Convert did.
        Assert.Equal(hash, SecretCode.GetHash(data));
        var back = new byte[3];
        // Revert writes the plain bytes into a separate buffer and returns the same hash.
        Assert.Equal(hash, SecretCode.Revert(data, back));
        Assert.Equal("abc", System.Text.Encoding.ASCII.GetString(back));

        var bytes = SecretCode.ConvertString("{\"floor\":12}");
        Assert.Equal("{\"floor\":12}", SecretCode.RevertString(bytes));
        // Flipping one bit of the scrambled output must make RevertString return null.
        bytes[3] ^= 1;
        Assert.Null(SecretCode.RevertString(bytes));
    }

    [Fact]
    public void FreshStartDownloadsEverythingLoadsEveryTableAndOpensTitle()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            Install(run);
            Assert.True(UserEntry.Ready);
            Assert.True(AssetManager.Installed);
            Assert.Equal("King Leon", OriginHero.GetData("HRO_K001").Name);
            Assert.NotNull(OriginSysText.GetData("MENU_HERO"));
            Assert.True(OriginShop.GetData("OTHER_SHP001") != null && OriginQuest.GetData("QST_0001") != null);
            // The asset list must have been fetched with status 200.
            Assert.Contains(run.Log, l => l.EndsWith("/Android/list.unity3d -> 200"));
        }
    }

    [Fact]
    public void SecondStartFindsTheSetInstalledAndSkipsTheDownload()
    {
        if (Isolated.Run(this)) return;
        // Each test gets its own folder, so runs never share device state.
        string dir = Path.Combine(Path.GetTempPath(), "bravetobe-test-" + System.Guid.NewGuid().ToString("N"));
        using (var run = new GameRun(dir)) Install(run);
        using (var run = new GameRun(dir))
        {
            run.Start();
            // The wait accepts either outcome, so a wrongly shown prompt fails at once instead of
            // on a timeout; the next line then demands Title.
            Assert.True(run.Until(() => Engine.SceneName == "Title" || run.OnScreen(UPDATE_CHECK)));
            Assert.Equal("Title", Engine.SceneName);
            // No table asset may be fetched on the second start.
            Assert.DoesNotContain(run.Log, l => l.Contains("/Bytes/"));
        }
    }

    // 新しい版のデータ: 変わっていない資産は残し、変わった 1 つだけ取りに行く
    [Fact]
    public void NewDataSetFetchesOnlyTheChangedAsset()
    {
        if (Isolated.Run(this)) return;
        string dir = Path.Combine(Path.GetTempPath(), "bravetobe-test-" + System.Guid.NewGuid().ToString("N"));
        using (var run = new GameRun(dir)) Install(run);

        // EditedData rebuilds TXTINFOMATION with one phrase changed and starts on the folder that
        // is already installed.
        using (var run = GameRun.EditedData("TXTINFOMATION", lines => lines.Select(l => l.Replace("Tap a hero", "Tab a hero")), dir))
        {
            run.Start();
            Assert.True(run.Until(() => run.OnScreen(UPDATE_CHECK)));
            run.TapText("Download");
            Assert.True(run.Until(() => Engine.SceneName == "Title"));
            // Only fetches from the four asset folders are counted.
            var fetched = run.Log.FindAll(l => l.StartsWith("HTTP GET") && (l.Contains("/Bytes/") || l.Contains("/Atlas/") || l.Contains("/Ae/") || l.Contains("/Prefab/")));
            // Bytes/TXTINFOMATION.unity3d is 27 characters long (6 + 13 + 8), so the substring
            // cuts exactly that path from each log line.
            Assert.Equal(new[] { "Bytes/TXTINFOMATION.unity3d" }, fetched.ConvertAll(l => l.Substring(l.IndexOf("Bytes/"), 27)));
            Assert.StartsWith("Tab a hero", OriginInformation.List[0].Text);
        }
    }

    // ダウンロードの失敗: 再接続のダイアログを出し、OK の後で続ける
    [Fact]
    public void DownloadErrorShowsTheRetryDialogAndGoesOnAfterOk()
    {
        if (Isolated.Run(this)) return;
        string dir = Path.Combine(Path.GetTempPath(), "bravetobe-test-" + System.Guid.NewGuid().ToString("N"));
        string build = Path.Combine(dir, "build");
        // A private copy of the build, so deleting an asset leaves GameRun.Build untouched.
        CopyTree(GameRun.Build, build);
        string asset = Path.Combine(build, "cdn", "Android", "Bytes", "DATHEROLIST.unity3d");
        byte[] bytes = File.ReadAllBytes(asset);
        // With the file gone, the fetch for it is logged with 404.
        File.Delete(asset);
        using (var run = new GameRun(dir, s => s.BuildDir = build))
        {
            run.Start();
            Assert.True(run.Until(() => run.OnScreen(UPDATE_CHECK)));
            run.TapText("Download");
            Assert.True(run.Until(() => run.OnScreen("The connection failed.")));
            Assert.Contains(run.Log, l => l.EndsWith("DATHEROLIST.unity3d -> 404"));
            // The asset is put back before Retry, so the second fetch succeeds.
            File.WriteAllBytes(asset, bytes);
            run.TapText("Retry");
            Assert.True(run.Until(() => Engine.SceneName == "Title"));
            Assert.Equal("King Leon", OriginHero.GetData("HRO_K001").Name);
        }
    }

    // 壊れて届いた資産: ハッシュが合わず再接続のダイアログ、最初の Retry でもう一度取りに行く
    [Fact]
    public void DamagedDownloadIsFetchedAgainOnTheFirstRetry()
    {
        if (Isolated.Run(this)) return;
        string dir = Path.Combine(Path.GetTempPath(), "bravetobe-test-" + System.Guid.NewGuid().ToString("N"));
        string build = Path.Combine(dir, "build");
        CopyTree(GameRun.Build, build);
        string asset = Path.Combine(build, "cdn", "Android", "Bytes", "DATNGWORDLIST.unity3d");
        byte[] bytes = File.ReadAllBytes(asset);
        // Every byte is inverted, so the fetch still returns 200 but the content is wrong.
        File.WriteAllBytes(asset, System.Array.ConvertAll(bytes, b => (byte)~b));
        using (var run = new GameRun(dir, s => s.BuildDir = build))
        {
            run.Start();
            Assert.True(run.Until(() => run.OnScreen(UPDATE_CHECK)));
            run.TapText("Download");
            Assert.True(run.Until(() => run.OnScreen("The connection failed.")));
            File.WriteAllBytes(asset, bytes);
            run.TapText("Retry");
            Assert.True(run.Until(() => Engine.SceneName == "Title"));
            // There are two 200 lines: the damaged fetch and the retry. So the failure came from
            // the content, not from HTTP.
            Assert.Equal(2, run.Log.FindAll(l => l.EndsWith("DATNGWORDLIST.unity3d -> 200")).Count);
        }
    }

    [Fact]
    public void NewAppVersionOpensTheStore()
    {
        if (Isolated.Run(this)) return;
        // PkgVer 1.1 in the settings leads to the new-version notice below.
        using (var run = new GameRun(null, s => s.PkgVer = "1.1"))
        {
            run.Start();
            Assert.True(run.Until(() => run.OnScreen("A new version is out.")));
            run.TapText("ＯＫ");
            run.Frames(2);
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=example.bravetobe", run.Log);
            // Until returns false when its condition never holds in time. Here the download prompt
            // must not follow the store link.
            Assert.False(run.Until(() => run.OnScreen(UPDATE_CHECK), 60));
        }
    }

    [Fact]
    public void MaintenanceQuits()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun(null, s => s.Maintenance = 1))
        {
            run.Start();
            Assert.True(run.Until(() => run.OnScreen("under maintenance")));
            run.TapText("ＯＫ");
            Assert.True(run.Until(() => Engine.QuitRequested, 10));
        }
    }

    [Fact]
    public void NoToTheDownloadQuits()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Start();
            Assert.True(run.Until(() => run.OnScreen(UPDATE_CHECK)));
            run.TapText("Quit");
            Assert.True(run.Until(() => Engine.QuitRequested, 10));
            // Quitting at the prompt installs nothing.
            Assert.False(AssetManager.Installed);
        }
    }

    // 戻るキー: 終了の確認。「終了する」(cancel 側) で終わり、「続ける」では続く
    [Fact]
    public void BackKeyAsksBeforeQuitting()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            Install(run);
            UnityEngine.Input.QueueKey(UnityEngine.KeyCode.Escape);
            run.Frames(1);
            Assert.Contains("Dialog: Continue the game? [Continue / Quit]", run.Log);
            // Answer(true) picks Continue and Answer(false) picks Quit.
            DialogManager.Instance.Answer(true);
            run.Frames(1);
            Assert.False(Engine.QuitRequested);
            UnityEngine.Input.QueueKey(UnityEngine.KeyCode.Escape);
            run.Frames(1);
            DialogManager.Instance.Answer(false);
            // Quit is requested without waiting for another frame.
            Assert.True(Engine.QuitRequested);
        }
    }

    // Restart: 起動処理をやり直して _Start_ へ
    [Fact]
    public void RestartRunsTheStartUpAgainAndLoadsStart()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            Install(run);
            Engine.LoadScene("Restart");
            run.Frames(1);
            // After one frame the scene is still Restart; start-up then runs over the following
            // frames.
            Assert.Equal("Restart", Engine.SceneName);
            Assert.True(run.Until(() => Engine.SceneName == "Title"));
            Assert.Contains("Scene: _Start_", run.Log);
            // The hash asset is fetched once during Install and once more by the restart.
            Assert.Equal(2, run.Log.FindAll(l => l.EndsWith("/Android/hash.unity3d -> 200")).Count);
            Assert.True(OriginHero.Count > 0);
        }
    }

    /// <summary>
    /// Copies every file under src to the same relative path under dst, creating folders and
    /// overwriting existing files. Paths whose relative form starts with build or Builder are
    /// skipped. The test is a case-sensitive prefix check, so a file such as buildlog.txt is
    /// skipped too, while Build is kept.
    /// </summary>
    internal static void CopyTree(string src, string dst)
    {
        foreach (var f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
        {
            string rel = Path.GetRelativePath(src, f);
            if (rel.StartsWith("build") || rel.StartsWith("Builder")) continue;
            var to = Path.Combine(dst, rel);
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to, true);
        }
    }
}
