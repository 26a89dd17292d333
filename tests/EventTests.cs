/*
 * Plays the built-in event scripts end to end through a GameRun and the in-process server: the
 * opening talk with its two tutorials, the boss-floor introduction, the wipe-out fallback, the
 * return to 1F and both answers of the BUY script. Each test advances frames with Until and taps
 * the talk forward at 540,400 or by button text. It then compares client state (InGame,
 * CommonData, Script) with the single account the server holds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// イベントスクリプト (J18-J21): 開始イベント、ボス階の登場、全滅、1F に戻る。Script.Player が組み込みのスクリプトを流す
public class EventTests
{
    /// <summary>
    /// Single() throws unless the server state holds exactly one user.
    /// </summary>
    static User Account(GameRun run) => run.Server.Api.State.Users.Values.Single();

    // J21: 新しい利用者の最初の Main は開始イベントの会話から。タップで次のせりふ、タップがなければ 3 秒で進む。
    // その後に下のメニューとクエストのチュートリアル、閉じると戦いが始まる
    [Fact]
    public void ANewAccountSeesTheOpeningTalkAndTwoTutorials()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.ToMain();
            Assert.True(run.Until(() => run.OnScreen("This tower is swarming with monsters.")));
            Assert.False(InGame.Playing);
            run.Tap(540, 400);
            Assert.True(run.Until(() => run.OnScreen("Leave it to us, Your Majesty!"), 5));
            // With no tap, the last line must not show within 80 frames, yet must show within the
            // 20 after, so the automatic advance comes after more than 80 and at most 100 frames.
            Assert.False(run.Until(() => run.OnScreen("Now, off you go!"), 80));
            Assert.True(run.Until(() => run.OnScreen("Now, off you go!"), 20));

            Assert.True(run.Until(() => run.OnScreen("Open Quests, Heroes, Items and the Shop from the menu below.") && run.OnScreen("Yes")));
            run.TapText("Yes");
            Assert.True(run.Until(() => run.OnScreen("Pay gold to take on a quest") && run.OnScreen("Yes")));
            Assert.False(InGame.Playing);
            run.TapText("Yes");
            Assert.True(run.Until(() => InGame.Playing));
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialFOOTER"));
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialQUEST"));
        }
    }

    // J18: ボスのいる階 (サーバーでは 10 階) は幕が開いてボスと勇者の会話、言葉にはボスの名前と弱点が入る。そのあと戦う
    [Fact]
    public void ABossFloorOpensWithTheBossTalkAndThenFights()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            InGame.ChangeFloor(10);
            Assert.True(run.Until(() => Script.Player.Active));
            Assert.True(run.Until(() => run.OnScreen("But now you face Goblin King!")));
            Assert.False(InGame.Playing);
            run.Tap(540, 400);
            // The boss weakness is on the next line, shown within 5 frames of the tap.
            Assert.True(run.Until(() => run.OnScreen("Fire"), 5));
            Assert.True(run.Until(() => !Script.Player.Active && InGame.Playing));
            Assert.Equal(10, CommonData.Floor);
            Assert.Contains(InGame.EnemyList, e => e.Ready && e.Enemy.Origin.IsBoss);
        }
    }

    // J19: 全滅すると floor/defeat が戻り先の階と勇者の状態を返す (8 階なら 6 階戻る)。
    // 会話に戻った階の数が入り、勇者は答えのとおり HP 満タン、休みなしで、その階で戦いが続く
    [Fact]
    public void AWipedOutPartyFallsBackToTheFloorTheServerGives()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            InGame.ChangeFloor(8);
            Assert.True(run.Until(() => CommonData.Floor == 8 && InGame.Playing));
            var party = InGame.HeroList.Where(h => h.Ready).Select(h => h.Hero).ToList();
            // SubHp by each hero's own Hp takes it to exactly zero, and every hero emptied this
            // way must at once carry an EscapeFloor.
            foreach (var hero in party) hero.SubHp(hero.Hp);
            Assert.True(party.All(h => h.EscapeFloor > 0));

            // The digit is the full-width ６ used in the talk text. From floor 8, falling back six
            // floors gives floor 2, which the server account then holds.
            Assert.True(run.Until(() => run.OnScreen("６ floors")));
            Assert.Equal(2, Account(run).Floor);
            Assert.True(party.All(h => h.Hp == h.HpMax && h.EscapeFloor == 0));
            Assert.True(run.Until(() => !Script.Player.Active && InGame.Playing));
            Assert.Equal(2, CommonData.Floor);
            // The same heroes stand again: as many ready and alive heroes as were in the party
            // before the wipe.
            Assert.Equal(party.Count, InGame.HeroList.Count(h => h.Ready && !h.IsDead));
        }
    }

    // J20: 1F に戻るボタン。いいえなら続き、はいなら floor/return_1f でボーナスの人気度が入り、数えたものを消して 1 階から。
    // その前に data_save/save がドロップを届けている
    [Fact]
    public void ReturningTo1FPaysTheBonusAndRestartsAtFloor1()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            Assert.True(run.Until(() => CommonData.Floor == 2 && InGame.Playing));
            long popular = CommonData.Popular;
            run.TapText("Back to 1F");
            Assert.True(run.Until(() => run.OnScreen("Return Bonus")));
            Assert.True(Main.Pause);
            // The No button is found by exact text because TapText takes the first text that
            // merely contains its argument.
            var no = Engine.LastFrame.Texts.Find(t => t.String == "No");
            run.Tap(no.X, no.Y);
            Assert.True(run.Until(() => !Main.Pause && !run.OnScreen("Return Bonus")));

            run.TapText("Back to 1F");
            Assert.True(run.Until(() => run.OnScreen("Return Bonus")));
            run.TapText("Yes");
            Assert.True(run.Until(() => CommonData.Floor == 1 && InGame.Playing));
            var account = Account(run);
            // Popularity must have grown and must match the server's account, which also records
            // floor 1 and the same money.
            Assert.True(CommonData.Popular > popular);
            Assert.Equal(CommonData.Popular, account.Popular);
            Assert.Equal(1, account.Floor);
            Assert.Equal(CommonData.Money, account.Money);
            // More than the starting 10000 gold shows the drops were delivered before the return.
            Assert.True(account.Money > 10000);
            // Skill uses and escapes are back to zero. Kills are only bounded, because fighting on
            // floor 1 has already resumed when this runs.
            Assert.Equal(0, CommonData.UseSkill + CommonData.Escape);
            Assert.True(CommonData.Kill < 5);
        }
    }

    // スクリプトの飛び先: 武器を渡すイベント (BUY) で「はい」なら受け取りのせりふと人気度の窓、
    // そのあと Jump で「いいえ」のせりふ (3 秒待つ) をとばしてすぐ終わる。「いいえ」なら人気度の窓なしで終わる
    [Fact]
    public void TheBuyScriptJumpsToTheAnswerGiven()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            // The first weapon that at least one hero can equip.
            var weapon = WeaponData.GetList().First(w => HeroData.GetEquipList(w).Count > 0);
            Assert.NotNull(Event.Buy.Create(weapon));
            Assert.True(run.Until(() => run.OnScreen(weapon.Origin.Name + ".") && run.OnScreen("Yes")));
            run.TapText("Yes");
            Assert.True(run.Until(() => run.OnScreen("Popularity up!")));
            Assert.True(Script.Data.Result);
            run.Frames(20);
            run.TapText("OK");
            // Ending within 10 frames of OK shows that the Jump skipped the waiting No line.
            Assert.True(run.Until(() => !Script.Player.Active, 10));

            // The second BUY event is created only after the event manager goes idle.
            Assert.True(run.Until(() => !Event.Manager.Active));
            Assert.NotNull(Event.Buy.Create(weapon));
            Assert.True(run.Until(() => run.OnScreen(weapon.Origin.Name + ".") && run.OnScreen("Yes")));
            var no = Engine.LastFrame.Texts.Find(t => t.String == "No");
            run.Tap(no.X, no.Y);
            // Waits for whichever comes first, so the next assert fails if the popularity window
            // shows on the No path.
            Assert.True(run.Until(() => !Script.Player.Active || run.OnScreen("Popularity up!")));
            Assert.False(Script.Player.Active);
            Assert.False(Script.Data.Result);
        }
    }
}
