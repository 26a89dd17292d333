/*
 * Checks the mail page by driving the game. Each test reruns itself through Isolated.Run, logs in,
 * opens mail with the first footer button and taps rows and answers at fixed screen positions. It
 * then reads the mail state, the unread badge and the wallets. The reward-kind test is split into
 * two runs that share one directory: the first creates the account, and the second rewrites that
 * user's mails on the server side before logging in.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

// メール (J37): 一覧、未読の数、報酬の受け取り、既読、お知らせ
public class MailTests
{
    /// <summary>
    /// Returns the text drawn within 1 unit of (152, 1802) in the last frame, which is the unread
    /// count, or null when nothing is drawn there.
    /// </summary>
    static string Badge => Engine.LastFrame.Texts.Find(t => Math.Abs(t.X - 152) < 1 && Math.Abs(t.Y - 1802) < 1)?.String;

    // 行をタップする (題名は行の中心の 38 上)
    static void TapMail(GameRun run, string title)
    {
        // Find returns null when the title is not on screen, and t.Y then throws, failing the
        // test.
        var t = Engine.LastFrame.Texts.Find(x => x.String == title);
        run.Tap(540, t.Y + 38);
        run.Frames(20);
    }

    // はい (右下) / いいえ (左下)
    static void Answer(GameRun run, bool yes)
    {
        run.Tap(yes ? 770 : 310, 1355);
        run.Frames(5);
    }

    [Fact]
    public void RewardMailAsksNoReadsItYesClaimsItThenItWasClaimedAndNewsOpensItsPage()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            run.Tap(90, 1842);
            run.Frames(10);
            // The mail is held before any tap so that its State can be polled while the taps
            // change it.
            var welcome = MailData.GetList().Find(m => m.Type == 2);
            Assert.Equal(2, MailData.GetList().Count);
            Assert.Equal("2", Badge);

            TapMail(run, "Welcome!");
            Assert.True(run.OnScreen("Welcome to the guild."));
            // Answering no still reads the mail, so the badge drops from 2 to 1.
            Answer(run, false);
            Assert.True(run.Until(() => welcome.State == MailData.STATE_READ, 60));
            run.Frames(2);
            Assert.Equal("1", Badge);

            uint coins = CommonData.SmileCoin;
            TapMail(run, "Welcome!");
            Answer(run, true);
            Assert.True(run.Until(() => run.OnScreen("Smile Coins × 50"), 60));
            Assert.Equal(coins + 50, CommonData.SmileCoin);
            Assert.Equal(MailData.STATE_GET_REWARD, welcome.State);
            run.TapText("Close");
            run.Frames(10);

            // A third tap on the claimed mail shows the already-received text, and the coins stay
            // at the first claim's total.
            TapMail(run, "Welcome!");
            Assert.True(run.OnScreen(OriginSysText.GetData("MAIL_MESSAGE_GET_ALREADY").Text));
            run.TapText("Close");
            run.Frames(10);
            Assert.Equal(coins + 50, CommonData.SmileCoin);

            TapMail(run, "News");
            // The news mail opens its page through OpenURL, which is only logged, and opens no
            // system popup.
            Assert.Contains("OpenURL: https://news.example/?page_id=62", run.Log);
            Assert.False(Popup.System.Active);
        }
    }

    static void AddMail(User u, string title, int type, string reward, int num, string icon)
    {
        // Type is fixed at 2, the type of the welcome reward mail, and the type argument goes to
        // RewardType. Ids come from NextMailId, which is advanced on each call.
        u.Mails.Add(new UserMail
        {
            Id = u.NextMailId++, Type = 2, State = 1, TitleEn = title, TextEn = title, ReceivedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            LimitDays = 30, RewardType = type, Reward = reward, RewardNum = num, RewardIcon = icon,
        });
    }

    // 知らない種類の報酬: 受け取りの失敗を出し、閉じれば一覧に戻る
    [Fact]
    public void RewardOfAnUnknownKindShowsTheFailureAndTheListGoesOn()
    {
        if (Isolated.Run(this)) return;
        // Reward type 7 is none of the kinds 2 to 6 that EachRewardKindGoesToItsStore claims.
        using (var run = Account.Edited((r, u) => AddMail(u, "Odd", 7, "", 1, "IC_SHOP_COIN")))
        {
            run.Tap(90, 1842);
            run.Frames(10);
            TapMail(run, "Odd");
            Answer(run, true);
            Assert.True(run.Until(() => run.OnScreen("Could not receive the present."), 60));
            run.TapText("Close");
            run.Frames(10);
            // Closing the failure must not leave the game paused, and the list must still take
            // taps.
            Assert.False(Main.Pause);
            TapMail(run, "News");
            Assert.Contains("OpenURL: https://news.example/?page_id=62", run.Log);
        }
    }

    // 報酬の種類ごとに、その持ち物へ
    [Fact]
    public void EachRewardKindGoesToItsStore()
    {
        // Each call runs its method in its own fresh context and the return value is ignored. The
        // second run sees only what the first left on disk.
        Isolated.Run(this, nameof(RewardsFirstRun));
        Isolated.Run(this, nameof(RewardsSecondRun));
    }

    static string RewardsDir => Path.Combine(Path.GetTempPath(), "bravetobe-test-rewards-" + Environment.ProcessId);

    public void RewardsFirstRun()
    {
        // Leftovers from an earlier run are removed so that the first run creates a new account.
        if (Directory.Exists(RewardsDir)) Directory.Delete(RewardsDir, true);
        using (var run = new GameRun(RewardsDir)) run.Login();
    }

    public void RewardsSecondRun()
    {
        using (var run = new GameRun(RewardsDir))
        {
            var u = run.Server.Api.State.Users.Values.Single();
            // Only the five mails added below remain, so every claim is one of them.
            u.Mails.Clear();
            AddMail(u, "Gold", 2, "", 500, "IC_SHOP_COIN");
            AddMail(u, "Fame", 3, "", 30, "IC_SHOP_GENERAL");
            AddMail(u, "Whetstones", 4, "ITM_MAT001", 3, "IC_ITEMMAT001");
            AddMail(u, "Sword", 5, "WPN_SW_02", 1, "IC_WPI_SW_B");
            AddMail(u, "Hero", 6, "HRO_E101", 1, "IC_SHOP_HERO");
            run.Login();
            run.Tap(90, 1842);
            run.Frames(10);

            long money = CommonData.Money, popular = CommonData.Popular;
            int items = ItemData.GetData("ITM_MAT001").Num, weapons = WeaponData.Count(), heroes = HeroData.GetList().Count;
            foreach (var title in new[] { "Gold", "Fame", "Whetstones", "Sword", "Hero" })
            {
                TapMail(run, title);
                Answer(run, true);
                // The title is passed as the failure message, naming which reward did not finish.
                Assert.True(run.Until(() => run.OnScreen("received."), 60), title);
                run.TapText("Close");
                run.Frames(10);
            }
            // お金は戦いの落とし物でも増える
            Assert.InRange(CommonData.Money - money, 500, 599);
            Assert.Equal(popular + 30, CommonData.Popular);
            Assert.Equal(items + 3, ItemData.GetData("ITM_MAT001").Num);
            Assert.Equal(weapons + 1, WeaponData.Count());
            Assert.Contains(WeaponData.GetList(), w => w.Label == "WPN_SW_02");
            Assert.Equal(heroes + 1, HeroData.GetList().Count);
            Assert.Contains(HeroData.GetList(), h => h.Origin.Label == "HRO_E101");
            Assert.All(MailData.GetList(), m => Assert.Equal(MailData.STATE_GET_REWARD, m.State));
        }
    }
}
