/*
 * Exercises the Title scene: account creation through the sign-up page, logging back in, take-over
 * by Smile ID, the sign-up page's other answers, inquiry, a leftover unsent file, the legal notice
 * before coin buys, and keyboard cancel. Web page answers are scripted in WebPages.Next, keyed by
 * page path, before the tap that opens the page. Tests that span two starts call Isolated.Run
 * twice, once with each stage method name. Both stages use Dir with the test's name, so the second
 * stage finds the device data and server state the first one left.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Title: アカウントの作成と引き継ぎ、ログインでデータを満たす、問い合わせ (J8-J11)。法定表記のページ (J12)
public class TitleTests
{
    // 起動をまたぐテストの場所: 起動ごとに新しいロードコンテキスト (新しいプロセスと同じ) で走る段が同じ場所を使う
    static string Dir(string test) => Path.Combine(Path.GetTempPath(), "bravetobe-test-" + test + "-" + System.Environment.ProcessId);

    static User OnlyUser(GameRun run) => run.Server.Api.State.Users.Values.Single();

    // 新しい端末で Start: アカウントを作って Main へ
    static void NewAccount(string dir, bool opening = false)
    {
        // The folder is cleared first, so one left by an earlier run cannot start with an account
        // already in it.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        using (var run = new GameRun(dir))
        {
            run.ToTitle();
            if (opening) run.Login();
            else run.TapText("Start");
            Assert.True(run.Until(() => Engine.SceneName == "Main"));
            Assert.Contains("WebView: https://web-game.example/Login/signup_index?country=English", run.Log);
            // The device must keep the server's hash as UserId, together with the Smile ID.
            Assert.Equal((OnlyUser(run).Hash, OnlyUser(run).SmileId), (PlayerPrefs.GetString("UserId"), PlayerPrefs.GetString("SmileId")));
        }
    }

    // 2 回目の起動: Title は入れたデータのまま開く
    static void Restarted(GameRun run)
    {
        run.Start();
        Assert.True(run.Until(() => Engine.SceneName == "Title" && run.OnScreen("Start")));
    }

    // 新しい端末で Start: サインアップのページで Smile ID を得てアカウントを作り、PlayerPrefs に残して Main へ。
    // 次の起動の Start は同じアカウントにログインし、その答えで各データを満たす
    [Fact]
    public void NewAccountThenLoginToTheSameAccountFillsEachStore()
    {
        // Each stage runs on its own, and the second depends on the folder the first leaves
        // behind.
        Isolated.Run(this, nameof(CreateAccountWithOpening));
        Isolated.Run(this, nameof(LoginAgainFillsEachStore));
    }

    public void CreateAccountWithOpening() => NewAccount(Dir(nameof(NewAccountThenLoginToTheSameAccountFillsEachStore)), true);

    public void LoginAgainFillsEachStore()
    {
        using (var run = new GameRun(Dir(nameof(NewAccountThenLoginToTheSameAccountFillsEachStore))))
        {
            // Server-side values are edited before the restart, so the login answer carries them
            // and each client store can be compared against them.
            var user = OnlyUser(run);
            user.Name = "Jack";
            user.Money = 12345;
            user.Floor = 7;
            user.Items["ITM_MAT001"] = 9;
            // The effect ends 600 seconds from now, so it is still running at login.
            user.ShopEffects.Add(new UserEffect { Mode = 1, Rate = 50, EndAt = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600 });
            user.Quests[0].State = 3;
            user.Bgm = 0;
            Restarted(run);
            // The Title shows the saved Smile ID before login.
            Assert.True(run.OnScreen(user.SmileId));
            run.Login();
            // No web page opens this time, because the account already exists.
            Assert.DoesNotContain(run.Log, l => l.StartsWith("WebView:"));
            Assert.Single(run.Server.Api.State.Users);
            Assert.Equal(user.Hash, Web.System.UserId);

            Assert.Equal(("Jack", 12345L, 7), (CommonData.Name, CommonData.Money, CommonData.Floor));
            Assert.Equal(user.CoinFree, CommonData.SmileCoinFree);
            // The server's hero list is compared with the client's heroes sorted by Id, each
            // paired with its weapon's server id.
            Assert.Equal(user.Heroes.Select(h => (h.Id, h.Label, h.WeaponId)), HeroData.GetList().OrderBy(h => h.Id).Select(h => (h.Id, h.Label, h.Weapon.ServerId)));
            Assert.Equal(user.Weapons.Select(w => w.Label), user.Weapons.Select(w => WeaponData.GetData(w.ServerId).Label));
            Assert.Equal(9, ItemData.GetData("ITM_MAT001").Num);
            // Quest state 3 on the server must come out as cleared on the client.
            Assert.True(QuestData.GetData(user.Quests[0].Label).IsCleared);
            Assert.NotNull(ShopData.GetData("OTHER_SHP001"));
            Assert.NotEmpty(PayShopData.GetList());
            Assert.Equal(user.Summons.Count, SummonListData.Count());
            Assert.Equal(user.Mails.Count, MailData.GetList().Count);
            Assert.Equal(1.5f, CommonData.PopularBonusRate);
            // Bgm 0 on the server must come out as BGM_Flag 0.
            Assert.Equal(0, PlayerPrefs.GetInt("BGM_Flag"));
        }
    }

    // 別の端末で引き継ぎ: 入力した Smile ID のアカウントになり、オープニングなしで Main へ
    [Fact]
    public void TakeOverGetsTheAccountOfItsSmileId()
    {
        Isolated.Run(this, nameof(CreateAccountToTakeOver));
        Isolated.Run(this, nameof(TakeOverOnAnotherDevice));
    }

    public void CreateAccountToTakeOver() => NewAccount(Dir(nameof(TakeOverGetsTheAccountOfItsSmileId)));

    public void TakeOverOnAnotherDevice()
    {
        // Only the first stage's server file is reused. The null device folder makes this a new
        // device.
        string server = Path.Combine(Dir(nameof(TakeOverGetsTheAccountOfItsSmileId)), "server.json");
        using (var run = new GameRun(null, s => s.StateFile = server))
        {
            var user = OnlyUser(run);
            run.ToTitle();
            // The take-over page is scripted to answer with this account's Smile ID.
            WebPages.Next["Login/input"] = "smile_id=" + user.SmileId;
            run.TapText("Transfer Data");
            Assert.True(run.Until(() => Engine.SceneName == "Main"));
            Assert.Contains("WebView: https://web-game.example/Login/input?country=English", run.Log);
            Assert.Equal((user.Hash, user.SmileId), (PlayerPrefs.GetString("UserId"), PlayerPrefs.GetString("SmileId")));
            // Take-over must not create a second account.
            Assert.Single(run.Server.Api.State.Users);
            run.Frames(300);
            // Even 300 frames later, neither the opening script nor a Yes prompt may be up.
            Assert.False(Script.Player.Active || run.OnScreen("Yes"));
        }
    }

    // サインアップのページ: 取り消しは Title に戻り、失敗は知らせて Restart、パスワードなしは注意してから続ける
    [Fact]
    public void SignUpCancelErrorAndNoPassword()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            // A cancel answer stays on Title and creates nothing.
            WebPages.Next["Login/signup_index"] = "cancel=1";
            run.TapText("Start");
            run.Frames(30);
            Assert.Equal("Title", Engine.SceneName);
            Assert.Empty(run.Server.Api.State.Users);

            // state=0 shows an error and restarts, with no UserId stored.
            WebPages.Next["Login/signup_index"] = "state=0";
            run.TapText("Start");
            Assert.True(run.Until(() => run.OnScreen("The account could not be created.")));
            run.TapText("To title");
            Assert.True(run.Until(() => Engine.SceneName == "Restart"));
            Assert.True(run.Until(() => Engine.SceneName == "Title" && run.OnScreen("Start")));
            Assert.Empty(run.Server.Api.State.Users);
            Assert.False(PlayerPrefs.HasKey("UserId"));

            WebPages.Next["Login/signup_index"] = "state=4";
            run.TapText("Start");
            Assert.True(run.Until(() => run.OnScreen("No password has been set.")));
            // With state=4 the account already exists and is stored before the notice shows.
            Assert.Equal(run.Server.Api.State.Users.Values.Single().Hash, PlayerPrefs.GetString("UserId"));
            // Two texts read Start, the Title's and the notice's, and the test taps the last one
            // found.
            var ok = Engine.LastFrame.Texts.Last(t => t.String == "Start");
            run.Tap(ok.X, ok.Y);
            Assert.True(run.Until(() => Engine.SceneName == "Main"));
        }
    }

    [Fact]
    public void InquiryOpensItsPage()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            run.TapText("Contact Us");
            Assert.Contains("OpenURL: https://web-game.example/Inquiry/index", run.Log);
            // The inquiry page opens without leaving Title.
            Assert.Equal("Title", Engine.SceneName);
        }
    }

    // 前回の未送信データが unsent.bin に残っている: Start はそれを送って消し、その後でログインする
    [Fact]
    public void UnsentFileIsSentBeforeLogin()
    {
        Isolated.Run(this, nameof(CreateAccountToResume));
        Isolated.Run(this, nameof(ResumeWithUnsentFile));
    }

    public void CreateAccountToResume() => NewAccount(Dir(nameof(UnsentFileIsSentBeforeLogin)));

    public void ResumeWithUnsentFile()
    {
        using (var run = new GameRun(Dir(nameof(UnsentFileIsSentBeforeLogin))))
        {
            var user = OnlyUser(run);
            long money = user.Money;
            // GetValueOrDefault gives 0 when the account has no entry for the item yet.
            int mat = user.Items.GetValueOrDefault("ITM_MAT001");
            // One floor record: floor 3, one drop and 150 money.
            var floor = new UnsentData.SendFloorDropData { floor = 3, drops = new[] { "DRP_0001" }, drop_local_ids = new[] { 0 }, money = 150 };
            var send = new UnsentData.SendData { floor_datas = new[] { JsonUtility.ToJson(floor) }, hero_datas = new string[0], floor = 3, skill = 1, msec = "" };
            string file = Path.Combine(run.Dir, "player", "files", "unsent.bin");
            // The data is stored scrambled by SecretCode.ConvertString in the folder the client
            // reads on start.
            File.WriteAllBytes(file, SecretCode.ConvertString(JsonUtility.ToJson(send)));
            Restarted(run);
            run.Login();
            // Money grows by the 150 sent, the floor becomes 3, and the drop adds one ITM_MAT001.
            Assert.Equal((money + 150, 3, mat + 1), (CommonData.Money, CommonData.Floor, ItemData.GetData("ITM_MAT001").Num));
            // The file is deleted once it has been sent.
            Assert.False(File.Exists(file));
        }
    }

    // コインを買う前の資金決済法の表記: ページを開き、ページが {state:1} で閉じると購入に進む
    [Fact]
    public void LegalNoticeOpensBeforeBuyingCoinsAndClosesOnOk()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            run.Login();
            run.TapText("Shop");
            Assert.True(run.Until(() => run.OnScreen("Yes"), 100));
            run.TapText("Yes");
            run.Frames(10);
            // Log lines from here on belong to the coin purchase.
            int before = run.Log.Count;
            run.TapText("Buy Coins");
            // Main.Pause must be on while the notice page is open.
            Assert.True(run.Until(() => Terms.Open && Main.Pause, 10));
            Assert.True(run.Until(() => Terms.Finish, 30));
            Assert.False(Terms.Open);
            run.Frames(10);
            // HTTP and Audio lines are dropped, so the notice and the purchase become the first
            // two entries, in that order.
            var log = run.Log.Skip(before).Where(l => !l.StartsWith("HTTP") && !l.StartsWith("Audio")).ToList();
            Assert.Equal("WebView: https://web-game.example/Term/shikin", log[0]);
            Assert.StartsWith("Purchase: ", log[1]);
        }
    }

    // 入力欄 (Title が持つ InputText): 画面のキーボードを閉じたら、打ちかけの文字は入らずキャンセルで終わる
    [Fact]
    public void ClosingTheKeyboardCancelsTheInput()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToTitle();
            // InputText is built directly on a new GameObject instead of being found in the scene.
            var input = new GameObject("InputText").AddComponent<InputText>();
            input.Text = "Jack";
            input.Open();
            // Half-typed text is entered and then cancelled, and the earlier text must survive.
            TouchScreenKeyboard.Current.text = "Ja";
            TouchScreenKeyboard.Cancel();
            Assert.True(run.Until(() => input.IsDone, 10));
            Assert.True(input.IsCancel);
            Assert.Equal("Jack", input.Text);
        }
    }
}
