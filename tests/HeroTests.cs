/*
 * Drives the hero page by tapping fixed screen points, then checks both the client lists
 * (HeroData, SummonListData, CommonData) and the server's single User. Helpers turn list rows into
 * y positions (Row), read names off the last frame (Names), drive the sort dialog (Sort) and click
 * through event scripts and their ability windows (Through). Most tests start from a fresh Login
 * or from Account.Edited, which logs in, rewrites the server's user and restarts the game so the
 * client reloads it. Account.Page then opens a footer page, here always the hero page at x 450.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// 勇者のページ: 一覧と並べ替え、レベルアップと進化、救援、スキル、装備、召喚、召喚リストの更新、返還 (J24-J32)
// 新しいアカウントは King Leon (王, レア5)、Allen the Squire、Mira the Apprentice の 3 人で、一覧はログインから新しい順
public class HeroTests
{
    // 一覧の行 k の中心は y = 1127 + 174k、ボタンは アイコン x 91 / 救援 795 / 装備 955 (行の上寄り) / スキル 875 (下寄り)
    static float Row(int k) => 1127 + 174 * k;

    static User U(GameRun run) => run.Server.Api.State.Users.Values.Single();

    /// <summary>
    /// Single throws unless exactly one hero carries the name, so names must stay unique within an
    /// account.
    /// </summary>
    static HeroData Hero(string name) => HeroData.GetList().Single(h => h.Name == name);

    // 画面に出ている勇者の名前 (上から)
    static List<string> Names() => Engine.LastFrame.Texts.Where(t => HeroData.GetList().Any(h => h.Name == t.String))
        .OrderBy(t => t.Y).Select(t => t.String).ToList();

    static void Sort(GameRun run, float key_x, bool toggle_order)
    {
        run.TapText("Sort");
        run.Frames(20);
        // key_x picks the sort key on the row at y 620, the tap at 540,855 flips the order, and
        // the tap at 770,1355 closes the dialog.
        run.Tap(key_x, 620);
        if (toggle_order) run.Tap(540, 855);
        run.Tap(770, 1355);
        run.Frames(10);
    }

    // 進化・召喚のイベント: 話を送り、終わりの能力の窓を戻るで閉じる
    static void Through(GameRun run)
    {
        Assert.True(run.Until(() => Script.Player.Active));
        // The check taps on every call: at 1722 while a system popup is up, and at 400 otherwise.
        // Each check also spans the tap's two frames, so 100 checks cover up to 302 frames.
        Assert.True(run.Until(() => { run.Tap(540, Popup.System.Active ? 1722 : 400); return !Script.Player.Active; }, 100));
    }

    // 並べ替えを選び、次の起動 (別のロードコンテキスト、別のプロセスと同じ) でもその設定のまま
    [Fact]
    public void ListSortsByRarityBothWaysAndKeepsTheChoiceForTheNextStart()
    {
        // Choose and StartAgain run one after the other, each through Isolated.Run, on the same
        // directory, so the second starts from the state the first saved.
        Isolated.Run(new SortRuns(), nameof(SortRuns.Choose));
        Isolated.Run(new SortRuns(), nameof(SortRuns.StartAgain));
    }

    public class SortRuns
    {
        /// <summary>
        /// One directory per process, shared by both runs so player prefs and server state carry
        /// over.
        /// </summary>
        static readonly string dir_ = Path.Combine(Path.GetTempPath(), "bravetobe-test-sort-" + Environment.ProcessId);

        public void Choose()
        {
            using (var run = new GameRun(dir_))
            {
                run.Login();
                Account.Page(run, 450);
                Sort(run, 415, false);
                // In the first order the rarity-5 King Leon ends the list; flipping the order
                // brings him to the top.
                Assert.Equal("King Leon", Names().Last());
                Sort(run, 415, true);
                Assert.Equal("King Leon", Names().First());
                // 設定は階が変わるときの保存で残る
                Assert.True(run.Until(() => PlayerPrefs.GetInt("BRAVE-ORDER") == 1, 6000));
            }
        }

        public void StartAgain()
        {
            using (var run = new GameRun(dir_))
            {
                run.Login();
                // After a new start, the hero sort still reads key 1 and order 1 from SortData.
                Assert.Equal(1, SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.TYPE));
                Assert.Equal(1, SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.ORDER));
            }
        }
    }

    // 並べ替えの規則: HIGH は小さい順、LOW は大きい順、「出撃中を先に」はパーティーの勇者を前に
    [Fact]
    public void SortOrdersEachKeyAndPutsThePartyFirst()
    {
        if (Isolated.Run(this)) return;
        using (var run = Account.Edited((r, u) =>
        {
            // Four added heroes at level 3 make seven in all. Two level changes spread the values
            // so the level key has something to order.
            foreach (var label in new[] { "HRO_W101", "HRO_E001", "HRO_P001", "HRO_M101" }) Account.AddHero(r, u, label).Lv = 3;
            u.Heroes[1].Lv = 7;
            u.Heroes[6].Lv = 1;
        }))
        {
            var keys = new Func<HeroData, int>[] { h => h.Lv, h => h.Rare, h => h.Power, h => h.HpMax };
            for (int key = 0; key < keys.Length; key++)
            {
                foreach (int order in new[] { 0, 1 })
                {
                    SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.TYPE, key);
                    SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.ORDER, order);
                    // ALL 0 turns party-first off, so only the key and the order decide.
                    SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.ALL, 0);
                    ListTab.Instance_.Sort();
                    var values = HeroData.GetList().Select(keys[key]).ToList();
                    var expected = order == 0 ? values.OrderBy(v => v) : values.OrderByDescending(v => v);
                    // The list is compared with its own values sorted, so only the key sequence is
                    // checked, not how ties fall.
                    Assert.Equal(expected, values);
                }
            }
            SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.TYPE, 0);
            SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.ORDER, 0);
            SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.ALL, 1);
            ListTab.Instance_.Sort();
            var list = HeroData.GetList();
            Assert.Equal(7, list.Count);
            // With party-first on, the six party heroes come first and the one reserve last, and
            // levels still rise within the party.
            Assert.True(list.Take(6).All(h => h.PartyIndex >= 0) && list[6].PartyIndex == -1);
            Assert.Equal(list.Take(6).Select(h => h.Lv).OrderBy(v => v), list.Take(6).Select(h => h.Lv));
        }
    }

    [Fact]
    public void DetailLevelsUpThenEvolvesAndTheServerAgrees()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            Account.Page(run, 450);
            // The icon of row 1, Allen the Squire, opens his detail.
            run.Tap(91, Row(1));
            Assert.True(run.Until(() => run.OnScreen("Lv+1")));
            run.Frames(20);
            run.Tap(220, 1210);
            Assert.True(run.Until(() => run.OnScreen("Raise the level by 1?")));
            run.Tap(770, 1255);
            run.Frames(10);
            Assert.Equal(2, Hero("Allen the Squire").Lv);
            // One level from Lv1 costs 10 of the starting 10000 gold.
            Assert.Equal(10000 - 10, CommonData.Money);
            // The button at 540,1595 evolves him through an event, after which his name changes
            // and the server holds the new label.
            run.Tap(540, 1595);
            Through(run);
            run.Frames(10);
            var allen = Hero("Allen the Swordsman");
            Assert.Equal(2, allen.Rare);
            Assert.Equal(50, CommonData.Popular);
            Assert.Equal(0, ItemData.GetData("ITM_REVW_01").Num);
            var server = U(run).Heroes.Single(h => h.Id == allen.Id);
            Assert.Equal(("HRO_W002", 2), (server.Label, server.Lv));
            Assert.Equal((CommonData.Money, 50L), (U(run).Money, U(run).Popular));
        }
    }

    // レベルアップの費用: Lv1 から +1 は 10、+10 は 258、+100 は 117083。足りないボタンは何もしない
    [Fact]
    public void LevelUpCostsFollowTheRuleAndMissingMoneyOpensNothing()
    {
        if (Isolated.Run(this)) return;
        // 258 gold pays exactly for +10 and nothing more, so +100 (shown as 117K), and afterwards
        // +1, must both fail to open a confirmation.
        using (var run = Account.Edited((r, u) => u.Money = 258))
        {
            Account.Page(run, 450);
            run.Tap(91, Row(1));
            Assert.True(run.Until(() => run.OnScreen("117K")));
            Assert.True(run.OnScreen("258") && run.OnScreen("10"));
            run.Frames(20);
            run.Tap(860, 1210);
            run.Frames(20);
            Assert.False(run.OnScreen("Gold left"));
            run.Tap(540, 1210);
            Assert.True(run.Until(() => run.OnScreen("Raise the level by 10?")));
            run.Tap(770, 1255);
            run.Frames(10);
            Assert.Equal(0, CommonData.Money);
            run.Tap(220, 1210);
            run.Frames(20);
            Assert.False(run.OnScreen("Gold left"));
            run.Tap(540, 1725);
            // Lv 1 plus the ten levels bought gives 11.
            Assert.True(run.Until(() => U(run).Heroes[1].Lv == 11));
            Assert.Equal(0, U(run).Money);
            Assert.Equal(11, Hero("Allen the Squire").Lv);
        }
    }

    // 救援: パーティーの勇者が抜け、控えの勇者が入る
    [Fact]
    public void EscapeWithdrawsAPartyHeroAndTheReserveJoins()
    {
        if (Isolated.Run(this)) return;
        using (var run = Account.Edited((r, u) =>
        {
            // Four added heroes make seven, one more than the party of six, leaving exactly one
            // reserve.
            foreach (var label in new[] { "HRO_W101", "HRO_E001", "HRO_P001", "HRO_M101" }) Account.AddHero(r, u, label);
        }))
        {
            Account.Page(run, 450);
            var reserve = HeroData.GetList().Single(h => h.PartyIndex == -1);
            int row = HeroData.GetList().FindIndex(h => h.PartyIndex >= 0);
            var hero = HeroData.GetList()[row];
            // Retreat on the first party row: the reserve must take the freed place, which keeps
            // six in the party and counts one escape.
            run.Tap(795, Row(row) - 43);
            Assert.True(run.Until(() => hero.PartyIndex == -1 && reserve.PartyIndex >= 0));
            Assert.True(hero.EscapeFloor > 0);
            Assert.Equal(6, Party.Count);
            Assert.Equal(1, CommonData.Escape);
        }
    }

    [Fact]
    public void SkillButtonInTheListFiresThatHerosSkill()
    {
        if (Isolated.Run(this)) return;
        using (var run = Account.Edited((r, u) => u.SkillCrest = 3))
        {
            Account.Page(run, 450);
            var king = Hero("King Leon");
            // The skill is fired only after the king's battle unit reports TapEnable.
            Assert.True(run.Until(() => InGame.Playing && InGame.HeroList[king.PartyIndex].TapEnable));
            run.Tap(875, Row(HeroData.GetList().IndexOf(king)) + 37);
            Assert.True(run.Until(() => CommonData.UseSkill == 1));
            // Firing costs one skill crest, 3 down to 2.
            Assert.Equal(2, CommonData.SkillCrest);
        }
    }

    // 勇者の装備ボタン: 持ち物のページ (保存もページ 2) でその勇者の使える武器だけを出し、選んだ武器に持ち替える
    [Fact]
    public void EquipFromAHeroShowsItsWeaponsAndSwapsThem()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            Account.Page(run, 450);
            var king = Hero("King Leon");
            var allen = Hero("Allen the Squire");
            var kings_sword = king.Weapon;
            run.Tap(955, Row(1) - 43);
            run.Frames(20);
            // The items page may first show its one-time tutorial, which is accepted if present.
            if (run.OnScreen("Yes")) { run.TapText("Yes"); run.Frames(20); }
            Assert.Equal(2, SaveData.OutGameTab);
            // Only sword-type weapons show: the two Bronze Swords and no staff.
            Assert.Equal(2, Engine.LastFrame.Texts.Count(t => t.String == "Bronze Sword"));
            Assert.False(run.OnScreen("Wooden Staff"));
            // The row is the sword's place among sword weapons in WeaponData order, and the tap
            // lands just above its centre.
            run.Tap(795, Row(WeaponData.GetList().Where(w => w.Origin.Type == ID.ARM_TYPE.SW).ToList().IndexOf(kings_sword)) - 6);
            Assert.True(run.Until(() => allen.Weapon == kings_sword));
            Assert.Null(king.Weapon);
            var server = U(run);
            Assert.Equal(kings_sword.Id, server.Heroes.Single(h => h.Id == allen.Id).WeaponId);
            // On the server the sword moves to Allen's id, and the king holds none (-1).
            Assert.Equal(-1, server.Heroes.Single(h => h.Id == king.Id).WeaponId);
        }
    }

    // 召喚: お金の行はそのまま、コインの行は確認の窓 (前後の枚数) を先に。どちらもイベントと能力の窓のあとに勇者が
    // 一覧の先頭に加わり、ログインからいた勇者の並びは変わらない
    [Fact]
    public void SummonPaysMoneyOrCoinsPlaysTheEventAndAddsTheHero()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            Account.Page(run, 450);
            run.Tap(540, 933);
            run.Frames(10);
            var gold = SummonListData.GetList()[0];
            var coin = SummonListData.GetList().Single(d => d.UseSmileCoin);
            var heroes = HeroData.GetList().ToList();
            // The button of row 0 summons the first list entry, the one paid with gold.
            run.Tap(875, Row(0) - 2);
            Through(run);
            Assert.True(run.Until(() => HeroData.GetList().Count == 4));
            Assert.Equal(gold.Label, HeroData.GetData(U(run).Heroes.Last().Id).Label);
            Assert.Equal(10000 - gold.Origin.Cost, CommonData.Money);
            run.Tap(875, Row(SummonListData.GetList().IndexOf(coin)) - 2);
            Assert.True(run.Until(() => run.OnScreen("Use Smile Coins?")));
            // The confirm window shows the coin count before and after on the line at y 882, read
            // left to right: 100, then 100 minus the price.
            var numbers = Engine.LastFrame.Texts.Where(t => (int)t.Y == 882).OrderBy(t => t.X).Select(t => t.String);
            Assert.Equal(new[] { "100", (100 - coin.Price).ToString() }, numbers);
            run.Tap(770, 1352);
            Through(run);
            Assert.True(run.Until(() => HeroData.GetList().Count == 5));
            // The two new heroes take the first two places, and the original three follow in their
            // old order.
            Assert.Equal(heroes, HeroData.GetList().Skip(2));
            Assert.Equal(100u - (uint)coin.Origin.Charge, CommonData.SmileCoin);
            Assert.Equal(10000 - gold.Origin.Cost, CommonData.Money);
            Assert.Equal(5, U(run).Heroes.Count);
            // Each summon takes its entry off the list, four down to two.
            Assert.Equal(2, SummonListData.GetList().Count);
        }
    }

    // 持てる勇者の数 (HeroMax) に届くと、払えても雇えない
    [Fact]
    public void SummonStopsAtTheHeroCap()
    {
        if (Isolated.Run(this)) return;
        // With HeroMax 4, the first summon fills the last place and the second tap does nothing.
        using (var run = Account.Edited((r, u) => u.HeroMax = 4))
        {
            Account.Page(run, 450);
            run.Tap(540, 933);
            run.Frames(10);
            run.Tap(875, Row(0) - 2);
            Through(run);
            Assert.True(run.Until(() => HeroData.GetList().Count == 4));
            run.Tap(875, Row(0) - 2);
            run.Frames(30);
            Assert.False(Script.Player.Active || Popup.System.Active);
            Assert.Equal(4, U(run).Heroes.Count);
        }
    }

    [Fact]
    public void CandidateDetailOpensTheAbilityWindowAndRecruitsNobody()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            Account.Page(run, 450);
            run.Tap(540, 933);
            run.Frames(10);
            run.Tap(91, Row(0));
            Assert.True(run.Until(() => run.OnScreen("Hero Details") && Popup.System.Active));
            Assert.True(run.OnScreen(SummonListData.GetList()[0].Origin.OriginSkill.Name));
            run.Frames(20);
            run.Tap(540, 1725);
            Assert.True(run.Until(() => !Popup.System.Active));
            Assert.Equal(3, HeroData.GetList().Count);
            Assert.Equal(4, SummonListData.GetList().Count);
        }
    }

    // 召喚リストの更新: 時間切れなら無料、時間が残っていればコインで (確認の窓のあと)
    [Fact]
    public void SummonListRefreshesFreeWhenTimeIsUpAndForCoinsBefore()
    {
        if (Isolated.Run(this)) return;
        // SummonUpdateAt 0 makes the list's time already run out, so the first refresh is free.
        using (var run = Account.Edited((r, u) => u.SummonUpdateAt = 0))
        {
            Account.Page(run, 450);
            Assert.Equal(0, SummonListData.UpdateTime);
            int first = U(run).Summons[0].Id;
            run.Tap(600, 1008);
            // After a refresh the remaining time is above 3500, and the first entry has a new id.
            Assert.True(run.Until(() => SummonListData.UpdateTime > 3500));
            Assert.NotEqual(first, U(run).Summons[0].Id);
            Assert.Equal(100u, CommonData.SmileCoin);
            int second = U(run).Summons[0].Id;
            run.Tap(600, 1008);
            Assert.True(run.Until(() => run.OnScreen("Use Smile Coins?")));
            run.Tap(770, 1352);
            // The second refresh, made with time left, costs 5 coins after the confirmation.
            Assert.True(run.Until(() => CommonData.SmileCoin == 95u));
            Assert.NotEqual(second, U(run).Summons[0].Id);
            // Client and server lists end with the same ids in the same order.
            Assert.Equal(SummonListData.GetList().Select(d => d.Id), U(run).Summons.Select(d => d.Id));
        }
    }

    // 返還: パーティーの勇者は返せない。救援で抜けた勇者は返せて、人気度が増える
    [Fact]
    public void DismissRefusesAPartyHeroAndReturnsOneOutsideForPopularity()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            Account.Page(run, 450);
            var allen = Hero("Allen the Squire");
            run.Tap(795, Row(1) - 43);
            // Retreat takes Allen out of the party but leaves him at row 1.
            Assert.True(run.Until(() => allen.PartyIndex == -1));
            // 抜けた勇者の行は救援・装備のボタンを隠し、装備の場所を押しても持ち物のページへ行かない
            run.Frames(2);
            Assert.Equal(1, HeroData.GetList().IndexOf(allen));
            // Two Retreat labels and two Equip labels mean that only the rows of heroes still in
            // the party show them.
            Assert.Equal((2, 2), (Engine.LastFrame.Texts.Count(t => t.String == "Retreat"), Engine.LastFrame.Texts.Count(t => t.String == "Equip")));
            run.Tap(955, Row(1) - 43);
            run.Frames(20);
            Assert.Equal(1, SaveData.OutGameTab);
            run.Tap(895, 933);
            run.Frames(10);
            // The king's row, still in the party, opens no confirmation.
            run.Tap(875, Row(0) - 2);
            run.Frames(20);
            Assert.False(Popup.System.Active);
            // Dismissing Allen is expected to add his own popularity to the total.
            long popular = CommonData.Popular + allen.Popular;
            run.Tap(875, Row(1) - 2);
            Assert.True(run.Until(() => Popup.System.Active));
            run.Frames(20);
            run.Tap(770, 1355);
            Assert.True(run.Until(() => HeroData.GetList().Count == 2));
            Assert.Equal(2, U(run).Heroes.Count);
            Assert.Equal(popular, CommonData.Popular);
            Assert.Equal(popular, U(run).Popular);
            Assert.Equal(-1, U(run).Weapons.Single(w => w.Label == "WPN_SW_01" && w.HeroId != 1).HeroId);
        }
    }
}

// テスト用のアカウント: 入って作り、サーバーの状態を書き換えてからゲームを再起動する
static class Account
{
    public static string NewDir() => Path.Combine(Path.GetTempPath(), "bravetobe-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Returns a run already in Main with play going. If any step fails, the run is disposed before
    /// rethrowing, so its server is stopped.
    /// </summary>
    public static GameRun Edited(Action<GameRun, User> edit)
    {
        var run = new GameRun();
        try
        {
            run.Login();
            // edit changes the server's live User object; the client sees the change only after
            // the restart below.
            edit(run, run.Server.Api.State.Users.Values.Single());
            // ゲームの再起動 (通信エラーのあとと同じ) で読み直す
            GameManager.LoadScene("Restart");
            Assert.True(run.Until(() => Engine.SceneName == "Title" && run.OnScreen("Start")));
            run.TapText("Start");
            Assert.True(run.Until(() => Engine.SceneName == "Main" && InGame.Playing));
            return run;
        }
        catch
        {
            run.Dispose();
            throw;
        }
    }

    // サーバーの作り方で勇者・武器を足す
    public static UserHero AddHero(GameRun run, User u, string label) => (UserHero)Call(run, "AddHero", u, label);

    public static UserWeapon AddWeapon(GameRun run, User u, string label) => (UserWeapon)Call(run, "AddWeapon", u, label, 0);

    /// <summary>
    /// Invokes a non-public instance method of the server's ApiServer by name, passing the
    /// arguments as given.
    /// </summary>
    static object Call(GameRun run, string name, params object[] args) =>
        typeof(ApiServer).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(run.Server.Api, args);

    // フッターのボタン (x) でページを開き、初めてならその説明を閉じる
    public static void Page(GameRun run, float x)
    {
        // Footer buttons sit at y 1842; x picks the page.
        run.Tap(x, 1842);
        run.Frames(20);
        if (run.OnScreen("Yes")) run.TapText("Yes");
        run.Frames(10);
    }
}
