/*
 * Checks the footer, quest, option and first-visit tutorial pages by tapping fixed screen
 * positions and reading text from the last drawn frame. The quest helpers change a quest both on
 * the device, through UpdateTime or UpdateParam, and in every server user's quest with the same
 * label, so that device and server agree on its time or count. Each test reruns itself through
 * Isolated.Run. The footer test uses two runs over one save directory to see the last page come
 * back after a restart.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// 下半分のメニュー: フッター (J22)、依頼 (J23)、設定 (J38)、はじめての説明 (J39)
public class MenuTests
{
    // フッターのボタン: 0 メール 1 依頼 2 勇者 3 持ち物 4 ショップ 5 設定
    static void Footer(GameRun run, int button)
    {
        // Buttons sit 180 apart starting from x = 90, so button 5 is tapped at x = 990.
        run.Tap(90 + 180 * button, 1842);
        run.Frames(10);
    }

    static string TextAt(float x, float y)
    {
        // Matches text drawn within 1 unit of the point and returns null when nothing is there.
        return Engine.LastFrame.Texts.Find(t => Math.Abs(t.X - x) < 1 && Math.Abs(t.Y - y) < 1)?.String;
    }

    // 依頼の行のボタン (名前の右下)
    static void TapQuest(GameRun run, QuestData quest)
    {
        var name = Engine.LastFrame.Texts.Find(t => t.String == quest.Name);
        // x = 910 is the button column. A quest name that is not on screen makes name null, and
        // the tap then throws.
        run.Tap(910, name.Y + 22);
        run.Frames(10);
    }

    // 時間を進める: 端末の残り時間を 0 に、サーバーでも終わる時刻に
    static void TimeUp(GameRun run, QuestData quest)
    {
        // Zero remaining on the device and EndAt set to now on the server mean that both sides see
        // the quest as over.
        quest.UpdateTime(0);
        foreach (var u in run.Server.Api.State.Users.Values)
            u.Quests.Find(q => q.Label == quest.Label).EndAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    static void Count(GameRun run, QuestData quest, int count)
    {
        // Sets the progress count on both sides, as TimeUp does for time.
        quest.UpdateParam(count);
        foreach (var u in run.Server.Api.State.Users.Values) u.Quests.Find(q => q.Label == quest.Label).Count = count;
    }

    // 2 回の起動、それぞれ新しいプロセスと同じ
    [Fact]
    public void FooterOpensEachPageShowsTheBarAndTheLastPageComesBack()
    {
        Isolated.Run(this, nameof(FooterFirstRun));
        Isolated.Run(this, nameof(FooterSecondRun));
    }

    static string FooterDir => Path.Combine(Path.GetTempPath(), "bravetobe-test-footer-" + Environment.ProcessId);

    public void FooterFirstRun()
    {
        // Removes saves from an earlier run so that the first login is a new account.
        if (Directory.Exists(FooterDir)) Directory.Delete(FooterDir, true);
        using (var run = new GameRun(FooterDir))
        {
            run.Login();
            Assert.IsType<QuestPage>(FooterMenu.Instance_.NowPage);
            // The information line shows an entry of OriginInformation.List and, within the limit
            // of 2000, changes to another entry.
            string info = TextAt(540, 1756);
            Assert.Contains(OriginInformation.List, i => i.Text == info);
            Assert.True(run.Until(() => TextAt(540, 1756) != info, 2000));
            Assert.Equal("2", TextAt(152, 1802));
            var pages = new[] { typeof(MailPage), typeof(QuestPage), typeof(BravePage), typeof(BaggagePage), typeof(ShopPage) };
            for (int i = 0; i < pages.Length; i++)
            {
                Footer(run, i);
                Assert.IsType(pages[i], FooterMenu.Instance_.NowPage);
                // Pages with a first-visit tutorial open a popup. The bar is checked only then,
                // and Yes closes the popup before the next button.
                if (!Popup.System.Active) continue;
                // 説明の間は止まっている: バーはお金、スマイルコイン、人気度
                Assert.Equal(CommonData.Money.ToString(), TextAt(72, 861));
                Assert.Equal(CommonData.SmileCoin.ToString(), TextAt(432, 861));
                Assert.Equal(CommonData.Popular.ToString(), TextAt(792, 861));
                run.TapText("Yes");
            }
            // Button 3 opens BaggagePage, which is saved as OutGameTab 2.
            Footer(run, 3);
            // 次の階へ進むときに保存する
            Assert.True(run.Until(() => PlayerPrefs.GetInt("OutGameTab") == 2, 6000));
        }
    }

    public void FooterSecondRun()
    {
        using (var run = new GameRun(FooterDir))
        {
            run.Login();
            // The same save directory restores BaggagePage, the page opened last in the first run.
            Assert.IsType<BaggagePage>(FooterMenu.Instance_.NowPage);
        }
    }

    // 受けるとお金を払って時間が進み、時間が来たら quest/end で終わる: 完了の窓、人気度、次に開く依頼
    [Fact]
    public void QuestIsTakenForItsCostAndEndsWhenItsTimeIsUp()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            var quest = QuestData.GetData("QST_0001");
            // InGame is paused before the baselines are read, so the exact money and popularity
            // checks see only the quest's changes.
            InGame.Pause = true;
            long money = CommonData.Money, popular = CommonData.Popular;
            TapQuest(run, quest);
            Assert.True(run.Until(() => quest.IsWaiting, 60));
            Assert.Equal(money - 100, CommonData.Money);
            // QST_0001 runs about 60 seconds, and the lower bound of 58 allows for time passing
            // before the check.
            Assert.InRange(quest.LeftTime, 58, 60);

            TimeUp(run, quest);
            TapQuest(run, quest);
            Assert.True(run.Until(() => run.OnScreen("110(+10)"), 60));
            // The tap at (540, 1352) closes the completion window. The checks after it show
            // popularity +10, level 2 and the next quests opened.
            run.Tap(540, 1352);
            run.Frames(2);
            Assert.True(quest.IsCleared);
            Assert.Equal(popular + 10, CommonData.Popular);
            Assert.Equal(2, CommonData.Lv);
            Assert.DoesNotContain(quest, QuestData.GetList());
            Assert.Contains(QuestData.GetData("QST_0002"), QuestData.GetList());
            Assert.Contains(QuestData.GetData("QST_0003"), QuestData.GetList());
            run.Frames(2);
            Assert.True(run.OnScreen("Tavern Ads"));
        }
    }

    // 端末の時計だけが進んだ: サーバーは終わりと言わず、その残り時間で続ける
    [Fact]
    public void QuestEndTooEarlyKeepsTheQuestWithTheServersTime()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            var quest = QuestData.GetData("QST_0001");
            TapQuest(run, quest);
            Assert.True(run.Until(() => quest.IsWaiting, 60));
            // Only the device timer is cut and the server's EndAt is unchanged, so the server
            // keeps the quest and its time, over 50 seconds, comes back.
            quest.UpdateTime(0);
            TapQuest(run, quest);
            Assert.True(run.Until(() => quest.LeftTime > 50, 60));
            Assert.True(quest.IsWaiting && !quest.IsCleared && !Popup.System.Active);
        }
    }

    // 端末のタイマーで時間が来てすぐの「終える」: 秒の途中でもサーバーは終える
    [Fact]
    public void QuestEndsOnTheFirstFinishWhenTheTimerRunsOut()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            var quest = QuestData.GetData("QST_0001");
            // Waits for the first 100 ms of a second so that the taps which follow start early in
            // a second.
            System.Threading.SpinWait.SpinUntil(() => DateTime.UtcNow.Millisecond < 100);
            TapQuest(run, quest);
            Assert.True(run.Until(() => quest.IsWaiting, 60));
            // 59 秒たったところ: 端末でもサーバーでも残り 1 秒
            quest.UpdateTime(1);
            foreach (var u in run.Server.Api.State.Users.Values) u.Quests.Find(q => q.Label == quest.Label).EndAt -= 59;
            TapQuest(run, quest);
            Assert.True(run.Until(() => run.OnScreen("110(+10)"), 60));
        }
    }

    // コインで短縮: まずコインの窓。いいえでは何もせず、はいで quest/skip、完了の窓
    [Fact]
    public void CoinsFinishAQuestAfterTheCoinWindowSaysYes()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            var quest = QuestData.GetData("QST_0001");
            TapQuest(run, quest);
            Assert.True(run.Until(() => quest.IsWaiting, 60));
            uint coins = CommonData.SmileCoin;
            TapQuest(run, quest);
            Assert.True(run.Until(() => run.OnScreen("Finish a Quest Now"), 60));
            run.Tap(310, 1355);
            run.Frames(10);
            Assert.False(Popup.System.Active);
            Assert.Equal(coins, CommonData.SmileCoin);

            TapQuest(run, quest);
            Assert.True(run.Until(() => run.OnScreen("Finish a Quest Now"), 60));
            // Yes spends 10 coins and finishes the quest at once.
            run.Tap(770, 1355);
            Assert.True(run.Until(() => run.OnScreen("(+10)"), 60));
            Assert.Equal(coins - 10, CommonData.SmileCoin);
            run.Tap(540, 1352);
            run.Frames(2);
            Assert.True(quest.IsCleared);
        }
    }

    // デイリー・チャレンジは数が届いたら受け取れる。開いたチャレンジはそのまま受注中
    [Fact]
    public void DailyAndChallengeQuestsAreClaimedOnceTheirCountIsMet()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            var daily = QuestData.GetData("QST_D001");
            var challenge = QuestData.GetData("QST_C001");
            var short_of = QuestData.GetData("QST_D002");
            // Daily reaches 10 and challenge reaches 1. QST_D002 at 2 is short of its goal, so
            // tapping it opens nothing.
            Count(run, daily, 10);
            Count(run, challenge, 1);
            Count(run, short_of, 2);
            run.Frames(2);
            TapQuest(run, short_of);
            run.Frames(20);
            Assert.False(Popup.System.Active);

            foreach (var quest in new[] { daily, challenge })
            {
                TapQuest(run, quest);
                // The completion popup shows the quest's text, and (540, 1352) closes it.
                Assert.True(run.Until(() => Popup.System.Active && run.OnScreen(quest.Text), 60));
                run.Tap(540, 1352);
                run.Frames(2);
                Assert.True(quest.IsCleared);
            }
            // Clearing QST_C001 opens QST_C002, which is already waiting.
            var next = QuestData.GetData("QST_C002");
            Assert.Contains(next, QuestData.GetList());
            Assert.True(next.IsWaiting);
        }
    }

    [Fact]
    public void WithoutEnoughMoneyOrCoinsTheQuestButtonDoesNothing()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            var quest = QuestData.GetData("QST_0001");
            InGame.Pause = true;
            // With money one below the cost, the tap takes nothing and the quest stays unaccepted.
            CommonData.Money = quest.Cost - 1;
            TapQuest(run, quest);
            run.Frames(20);
            Assert.False(quest.IsWaiting);
            Assert.Equal(quest.Cost - 1, CommonData.Money);

            CommonData.Money = quest.Cost;
            TapQuest(run, quest);
            Assert.True(run.Until(() => quest.IsWaiting, 60));
            // 9 free coins and no others total 9. That is one short of the 10 the coin finish
            // costs in CoinsFinishAQuestAfterTheCoinWindowSaysYes, so the coin window does not
            // open.
            CommonData.SmileCoinFree = 9;
            CommonData.SmileCoinPay = CommonData.SmileCoinAds = 0;
            TapQuest(run, quest);
            run.Frames(20);
            Assert.False(Popup.System.Active);
        }
    }

    // 設定のページの答え: BGM、SE、言語、名前を当てて残す。遊び方は URL を開く
    [Fact]
    public void OptionPageAnswerIsAppliedAndKept()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            // Next holds the answer the option page hands back when footer button 5 opens it.
            WebPages.Next["Option/index"] = "bgm=0&se=1&lang=Japanese&name=Jack&tutorial=1";
            Footer(run, 5);
            // The Japanese word shows once the language answer is applied.
            Assert.True(run.Until(() => run.OnScreen("依頼"), 60));
            Assert.Equal(0f, Garrimex.Bgm.Volume);
            // bgm=0 silences the music, and se=1 sets the effects volume to 0.3.
            Assert.Equal(0.3f, Garrimex.Se.Volume);
            Assert.Equal("Jack", CommonData.Name);
            // tutorial=1 opens the how-to-play page through OpenURL.
            Assert.Contains("OpenURL: https://wp-game.example/?page_id=559", run.Log);
            Assert.Equal((0, 1, "Japanese"), (PlayerPrefs.GetInt("BGM_Flag"), PlayerPrefs.GetInt("SE_Flag"), PlayerPrefs.GetString("Language")));
            Footer(run, 0);
            // The menu still answers after the option page closes.
            Assert.IsType<MailPage>(FooterMenu.Instance_.NowPage);
        }
    }

    [Fact]
    public void PageTutorialShowsOnTheFirstVisitOnly()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            Footer(run, 2);
            Assert.True(run.Until(() => run.OnScreen("Level up, evolve and equip"), 60));
            run.TapText("Yes");
            run.Frames(10);
            Assert.False(Popup.System.Active);
            // Yes records the tutorial as seen, and a later visit to button 2 opens no popup.
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialHERO"));
            Footer(run, 1);
            Footer(run, 2);
            run.Frames(30);
            Assert.False(Popup.System.Active);
            Assert.IsType<BravePage>(FooterMenu.Instance_.NowPage);
        }
    }
}
