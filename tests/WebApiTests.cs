/*
 * Makes the test server answer with chosen result codes or failures, then checks how the client
 * reacts: restart, the retry dialog, notices, or wiping PlayerPrefs. The settings on
 * run.Server.Api (NextResult, NextError, LoseNextAnswer, FailNextCall) are set just before the tap
 * that sends the call they target. The drop tests open a chest to add a weapon with ServerId 0,
 * let the next call carry it, and match it to the server record by LocalId.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Web.ResultCode;

// サーバーとの通信 (J4): 結果コードごとの分かれ道と通信エラーの再送。未送信データ (J5): 次の通信の前に送る
public class WebApiTests
{
    // Title の Start: サインアップのページの後の最初の API (user/create) にこの結果コードで答えさせる
    static void StartWith(GameRun run, Web.ResultCode code, string error = "")
    {
        // The code is cast to int for the server's field.
        run.Server.Api.NextResult = (int)code;
        run.Server.Api.NextError = error;
        run.TapText("Start");
    }

    static void BackOnTitle(GameRun run)
    {
        // The run passes through Restart and then Title comes back with Start showing.
        Assert.True(run.Until(() => Engine.SceneName == "Restart"));
        Assert.True(run.Until(() => Engine.SceneName == "Title" && run.OnScreen("Start")));
    }

    // 宝箱から剣が出た (敵を倒した時と同じ): 仮の ID のまま未送信データに入る
    static WeaponData DropSword(GameRun run)
    {
        int count = WeaponData.GetList().Count;
        // Drops DRP_0007 at the origin and waits up to 600 for the weapon list to grow.
        TreasureChest.Create(Vector3.zero, OriginDropItem.GetData("DRP_0007"));
        Assert.True(run.Until(() => WeaponData.GetList().Count > count, 600));
        var sword = WeaponData.GetList().Last();
        // ServerId 0 means the server has not given the sword an id yet.
        Assert.Equal(0, sword.ServerId);
        return sword;
    }

    // 1F に戻る: 確認の Yes で floor/return_1f を送る
    static void BackTo1F(GameRun run)
    {
        run.TapText("Back to 1F");
        Assert.True(run.Until(() => run.OnScreen("Go back to 1F"), 60));
        run.TapText("Yes");
    }

    // API エラー: 「タイトルへ」で Restart、「再接続」で同じ呼び出しを送り直して続く
    [Fact]
    public void ApiErrorAsksToRetryOrRestart()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            StartWith(run, ERROR_API, "busy");
            Assert.True(run.Until(() => run.OnScreen("Server error: busy")));
            run.TapText("To title");
            BackOnTitle(run);
            // To title after an error must leave no account behind.
            Assert.Empty(run.Server.Api.State.Users);

            StartWith(run, ERROR_API, "busy");
            Assert.True(run.Until(() => run.OnScreen("Server error: busy")));
            // Retry sends user/create again, and this time the account is made.
            run.TapText("Retry");
            Assert.True(run.Until(() => Engine.SceneName == "Main"));
            Assert.Equal(run.Server.Api.State.Users.Values.Single().Hash, PlayerPrefs.GetString("UserId"));
        }
    }

    // RESTART と RETRY_ERROR: 文を見せて OK の後 Restart。何も作らない
    [Fact]
    public void RestartAndRetryErrorShowTheirTextThenRestart()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            // Each code shows its text while still on Title, and OK leads through Restart.
            foreach (var (code, text) in new[] { (RESTART, "The game data will be updated."), (RETRY_ERROR, "Please connect again.") })
            {
                StartWith(run, code);
                Assert.True(run.Until(() => run.OnScreen(text)));
                Assert.Equal("Title", Engine.SceneName);
                run.TapText("ＯＫ");
                BackOnTitle(run);
            }
            Assert.Empty(run.Server.Api.State.Users);
            // The default of "" shows that no UserId was stored.
            Assert.Equal("", PlayerPrefs.GetString("UserId", ""));
        }
    }

    // 遊んでいる間にメンテナンスが始まった: 次の呼び出しで黙って Restart し、その版の確認がお知らせを出して終わる
    [Fact]
    public void MaintenanceAnswerRestartsIntoTheMaintenanceNotice()
    {
        if (Isolated.Run(this)) return;
        Settings settings = null;
        // The setup callback keeps the Settings object, so maintenance can be turned on after
        // Title is reached.
        using (var run = new GameRun(null, s => settings = s))
        {
            run.ToTitle();
            settings.Maintenance = 1;
            run.TapText("Start");
            // No dialog shows first: the run goes straight to Restart, and the start-up check then
            // shows the notice.
            Assert.True(run.Until(() => Engine.SceneName == "Restart"));
            Assert.True(run.Until(() => run.OnScreen("under maintenance")));
            run.TapText("ＯＫ");
            Assert.True(run.Until(() => Engine.QuitRequested, 10));
            Assert.Empty(run.Server.Api.State.Users);
        }
    }

    // サーバーが知らない利用者: 知らせて PlayerPrefs をすべて消し、Restart。Start で新しいアカウントを作り直す
    [Fact]
    public void UnknownUserWipesPlayerPrefsAndRestarts()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            // These ids are not held by the test server.
            PlayerPrefs.SetString("UserId", "00000009ffffffffffffffff");
            PlayerPrefs.SetString("SmileId", "SX99999999");
            run.TapText("Start");
            Assert.True(run.Until(() => run.OnScreen("Your account was not found.")));
            run.TapText("ＯＫ");
            BackOnTitle(run);
            Assert.False(PlayerPrefs.HasKey("UserId") || PlayerPrefs.HasKey("SmileId"));

            // Login on the wiped device creates a new account.
            run.Login();
            Assert.Equal(run.Server.Api.State.Users.Values.Single().Hash, PlayerPrefs.GetString("UserId"));
        }
    }

    // サーバーからのお知らせ: その文とボタンを見せ、閉じたら指定のシーンへ
    [Fact]
    public void ServerMessageShowsItsTextThenJumpsToItsScene()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            // NextError carries the message JSON: the text, the target scene and the button label.
            StartWith(run, SERVER_MSG, "{\"msg\":\"The event has ended.\",\"jump\":\"_Start_\",\"btn\":\"Close\"}");
            Assert.True(run.Until(() => run.OnScreen("The event has ended.")));
            run.TapText("Close");
            Assert.True(run.Until(() => Engine.SceneName == "_Start_"));
            Assert.True(run.Until(() => Engine.SceneName == "Title"));
            // The jump goes to _Start_ directly, not through Restart.
            Assert.DoesNotContain("Scene: Restart", run.Log);
            Assert.Empty(run.Server.Api.State.Users);
        }
    }

    // 未送信データ: 拾った剣とお金は次の呼び出しの前に data_save で送られ、剣はサーバーの ID をもらう
    [Fact]
    public void DropsGoOutBeforeTheNextCallAndTheWeaponGetsItsServerId()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            run.Login();
            var sword = DropSword(run);
            // The drop is waiting in the unsent data.
            Assert.True(UnsentData.ExistJson);
            BackTo1F(run);
            Assert.True(run.Until(() => sword.ServerId != 0 && !Web.System.Active, 600));

            var user = run.Server.Api.State.Users.Values.Single();
            var kept = user.Weapons.Single(w => w.LocalId == sword.LocalId);
            Assert.Equal(kept.ServerId, sword.ServerId);
            // It is the same object: the client kept the dropped weapon and filed it under its new
            // server id.
            Assert.Same(sword, WeaponData.GetData(kept.ServerId));
        }
    }

    // 答えが届かなかった: 「通信に失敗しました」の後、retry を上げて送り直し、サーバーは同じ答えを返す (剣は 1 本だけ)
    [Fact]
    public void LostAnswerIsResentWithRetryAndNotAppliedTwice()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            run.Login();
            var sword = DropSword(run);
            // The server handles the call, but its answer never reaches the client.
            run.Server.Api.LoseNextAnswer = true;
            BackTo1F(run);
            Assert.True(run.Until(() => run.OnScreen("The connection failed.")));
            Assert.Contains(run.Log, l => l.Contains("abs_api -> error"));
            // The id is still 0 because no answer arrived.
            Assert.Equal(0, sword.ServerId);
            run.TapText("Retry");
            Assert.True(run.Until(() => sword.ServerId != 0 && !Web.System.Active));

            var user = run.Server.Api.State.Users.Values.Single();
            // Single would throw if the resend had added the sword twice.
            Assert.Equal(sword.ServerId, user.Weapons.Single(w => w.LocalId == sword.LocalId).ServerId);
            // Client and server money must also agree after the resend.
            Assert.Equal(CommonData.Money, user.Money);
        }
    }

    // サーバーの障害 (500 とエラーページ): 届かなかった答えと同じく「通信に失敗しました」の後、送り直して続く
    [Fact]
    public void ErrorPageIsAFailedConnectionAndIsResent()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            run.Server.Api.FailNextCall = true;
            run.TapText("Start");
            Assert.True(run.Until(() => run.OnScreen("The connection failed.")));
            // The 500 is logged before the dialog appears.
            Assert.Contains(run.Log, l => l.Contains("abs_api -> 500"));
            run.TapText("Retry");
            Assert.True(run.Until(() => Engine.SceneName == "Main"));
            Assert.Equal(run.Server.Api.State.Users.Values.Single().Hash, PlayerPrefs.GetString("UserId"));
        }
    }

    // 改造の報告 (user/signal_hack): 呼び手の種類がそのまま届く
    [Fact]
    public void SignalHackSendsItsType()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToMain();
            // Creating the object is enough to send the call, and the test only waits for Done.
            var api = new Web.ApiSignalHack(2);
            Assert.True(run.Until(() => api.Done));
            // The server must hold exactly one hack record, with the type passed in.
            Assert.Equal(2, run.Server.Api.State.Users.Values.Single().Hacks.Single().Type);
        }
    }
}
