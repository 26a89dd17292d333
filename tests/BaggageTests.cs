/*
 * Inventory-page tests that drive the UI by screen taps and verify both client data and the test
 * server's user record. Rows are found by the on-screen y of their name in Engine.LastFrame, and
 * buttons are tapped at fixed offsets from that y. Small helpers open and close the weapon detail
 * popup and confirm a level-up, waiting for the popup and pause state between steps. Several tests
 * start from an account edited before login (money, items, extra weapons) and then compare counts
 * and money after each tap.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// 持ち物のページ: 武器の一覧・並べ替え・詳細とレベルアップ、売却、武器から装備、アイテムの売却 (J33-J36)
// 新しいアカウントの武器は King と Allen の Bronze Sword、Mira の Wooden Staff、強化アイテムは Whetstone 10 と Mana Crystal 5
public class BaggageTests
{
    static User U(GameRun run) => run.Server.Api.State.Users.Values.Single();

    // 名前の書かれた行 (上から n 番目) の名前の y。行のボタンは アイコン y+53、装備 x 795 と 売却 x 955 は y+57
    static float Y(string name, int n = 0) => Engine.LastFrame.Texts.Where(t => t.String == name).OrderBy(t => t.Y).ElementAt(n).Y;

    static void Window(GameRun run)
    {
        // Waits for the system popup to become active, then lets 20 more frames pass before the
        // next tap.
        Assert.True(run.Until(() => Popup.System.Active));
        run.Frames(20);
    }

    // 武器の詳細で +lv (x: +1 220 / +10 540 / +100 860) を押し、レベルアップの窓が出ればはいを押す
    static bool LevelUp(GameRun run, float x)
    {
        run.Tap(x, 1040);
        run.Frames(20);
        // A false result means no confirmation appeared, which the cost test uses to show that a
        // level-up was refused.
        if (!run.OnScreen("Gold left")) return false;
        run.Tap(770, 1255);
        run.Frames(10);
        return true;
    }

    static void Detail(GameRun run, string name)
    {
        // The detail opens from the row's icon, 53 pixels below the name.
        run.Tap(89, Y(name) + 53);
        Assert.True(run.Until(() => run.OnScreen("Weapon Details")));
        run.Frames(20);
    }

    static void CloseDetail(GameRun run)
    {
        run.Tap(540, 1555);
        // Waiting for both the popup and the pause to clear keeps the next tap from landing on a
        // closing window.
        Assert.True(run.Until(() => !Popup.System.Active && !Main.Pause));
    }

    [Fact]
    public void WeaponLevelsUpInItsDetailAndTheListSortsAndKeepsTheChoice()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            Account.Page(run, 630);
            Detail(run, "Wooden Staff");
            Assert.True(LevelUp(run, 220));
            CloseDetail(run);
            var staff = WeaponData.GetList().Single(w => w.Name == "Wooden Staff");
            Assert.Equal(2, staff.Lv);
            // Lv 1 to 2 by the cost formula: (2·3·5 − 1·2·3) + 9 = 24 + 9 = 33 gold, and one
            // material is used, so that item goes from 5 to 4.
            Assert.Equal((10000 - 33, 4), (CommonData.Money, ItemData.GetData("ITM_MAT003").Num));
            Assert.True(run.Until(() => U(run).Weapons.Single(w => w.ServerId == staff.Id).Lv == 2));
            Assert.Equal((10000L - 33, 4), (U(run).Money, U(run).Items["ITM_MAT003"]));

            run.TapText("Sort");
            run.Frames(20);
            // These taps choose a sort in the sort dialog and confirm it; afterwards the staff
            // must sort above the swords.
            run.Tap(185, 620);
            run.Tap(540, 855);
            run.Tap(770, 1355);
            run.Frames(10);
            Assert.True(Y("Wooden Staff") < Y("Bronze Sword"));
            // The saved sort order is polled with a larger limit of 6000 rather than checked once.
            Assert.True(run.Until(() => PlayerPrefs.GetInt("ITEM-ORDER") == 1, 6000));
            Assert.Equal(0, PlayerPrefs.GetInt("ITEM-TYPE"));
        }
    }

    // 費用は (b(b+1)(2b+1) - a(a+1)(2a+1)) + 9(b-a) (Lv1 から +1 は 33、+10 は 3120)、強化アイテムは 1 Lv に 1 個
    [Fact]
    public void WeaponLevelUpNeedsTheMoneyAndOneItemALevel()
    {
        if (Isolated.Run(this)) return;
        // Money 3152 is enough for +10 (3120) but not after one +1, which makes both refusals
        // below come from different rules.
        using (var run = Account.Edited((r, u) => u.Money = 3152))
        {
            Account.Page(run, 630);
            Detail(run, "Wooden Staff");
            // Refused although 3152 ≥ 3120: +10 needs ten materials and this one has only 5.
            Assert.False(LevelUp(run, 540));
            Assert.True(LevelUp(run, 220));
            // 3152 − 33 = 3119.
            Assert.Equal(3119, CommonData.Money);
            CloseDetail(run);
            Detail(run, "Bronze Sword");
            // Now 3119 < 3120, so +10 is refused by money even though ten whetstones are held.
            Assert.False(LevelUp(run, 540));
            Assert.True(LevelUp(run, 220));
            CloseDetail(run);
            // 3119 − 33 = 3086; one of each material is spent, giving the 9 and 4 checked on the
            // server.
            Assert.Equal(3086, CommonData.Money);
            Assert.True(run.Until(() => U(run).Weapons.Count(w => w.Lv == 2) == 2));
            Assert.Equal(3086, U(run).Money);
            Assert.Equal((9, 4), (U(run).Items["ITM_MAT001"], U(run).Items["ITM_MAT003"]));
        }
    }

    // 売却: ふつうの武器はすぐ売れ、レア (4 以上) は先に確かめる (戻るなら売らない)
    [Fact]
    public void SellingAWeaponPaysItsPriceAndARareOneAsksFirst()
    {
        if (Isolated.Run(this)) return;
        using (var run = Account.Edited((r, u) =>
        {
            Account.AddWeapon(r, u, "WPN_AX_01");
            Account.AddWeapon(r, u, "WPN_SW_03");
        }))
        {
            Account.Page(run, 630);
            // The sell button is 57 below the name at x 955; the account holds three starting
            // weapons plus two added, so a completed sale leaves four.
            run.Tap(955, Y("Hand Axe") + 57);
            Assert.True(run.Until(() => U(run).Weapons.Count == 4 && !Main.Pause));
            run.Frames(5);
            // 10000 + 50 shows the axe sold for 50 with no confirmation.
            Assert.Equal(10050, CommonData.Money);
            Assert.False(run.OnScreen("Hand Axe"));

            run.Tap(955, Y("Excalibur") + 57);
            Window(run);
            Assert.True(run.OnScreen("This is a rare weapon."));
            // Taps wherever the last text reading Back was drawn; after backing out, the weapon
            // count must stay at four.
            run.Tap(Engine.LastFrame.Texts.Last(t => t.String == "Back").X, Engine.LastFrame.Texts.Last(t => t.String == "Back").Y);
            run.Frames(20);
            Assert.Equal(4, WeaponData.GetList().Count);
            run.Tap(955, Y("Excalibur") + 57);
            Window(run);
            run.TapText("Yes");
            Assert.True(run.Until(() => U(run).Weapons.Count == 3 && WeaponData.GetList().Count == 3));
            // Confirming pays the rare sword's 1250 on top of the axe's 50, and the server total
            // must match.
            Assert.Equal(10050 + 1250, CommonData.Money);
            Assert.Equal(10050 + 1250, U(run).Money);
        }
    }

    // 武器から装備: 使える勇者を選ぶと持ち替え、戦う勇者もその武器になる。別の勇者を選ぶと前の勇者は手ぶらに
    [Fact]
    public void EquipFromAWeaponPicksAHeroAndSwapsBetweenTwoHeroes()
    {
        if (Isolated.Run(this)) return;
        using (var run = Account.Edited((r, u) => Account.AddWeapon(r, u, "WPN_SW_03")))
        {
            Account.Page(run, 630);
            var excalibur = WeaponData.GetList().Single(w => w.Name == "Excalibur");
            var allen = HeroData.GetList().Single(h => h.Name == "Allen the Squire");
            var king = HeroData.GetList().Single(h => h.Name == "King Leon");
            var allens_sword = allen.Weapon;
            run.Tap(795, Y("Excalibur") + 57);
            run.Frames(10);
            // The hero list opened from the weapon must leave out the hero who cannot take this
            // sword.
            Assert.False(run.OnScreen("Mira the Apprentice"));
            // Hero rows in this picker are tapped at x 875, 61 below the name.
            run.Tap(875, Y("Allen the Squire") + 61);
            Assert.True(run.Until(() => allen.Weapon == excalibur && U(run).Heroes.Single(h => h.Id == allen.Id).WeaponId == excalibur.Id));
            // Allen's old sword must lose its owner link when he takes the new one.
            Assert.Null(allens_sword.Hero);
            var character = InGame.HeroList[allen.PartyIndex];
            // Reads the battle character's private field by reflection to see which weapon graphic
            // is attached; renaming that field breaks this check.
            var attached = typeof(Character).GetField("old_weapon_", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True(run.Until(() => (string)attached.GetValue(character) == "WPI_SW_C"));

            run.Frames(10);
            run.Tap(795, Y("Excalibur") + 57);
            run.Frames(10);
            // Allen now holds the sword and is left out of the picker, so the sword can be moved
            // to King Leon.
            Assert.False(run.OnScreen("Allen the Squire"));
            run.Tap(875, Y("King Leon") + 61);
            Assert.True(run.Until(() => king.Weapon == excalibur && excalibur.Hero == king));
            Assert.Null(allen.Weapon);
            // The server stores -1 for a hero left with no weapon.
            Assert.Equal(-1, U(run).Heroes.Single(h => h.Id == allen.Id).WeaponId);
            Assert.Equal(king.Id, U(run).Weapons.Single(w => w.ServerId == excalibur.Id).HeroId);
        }
    }

    // 売却の窓はアイテムのアイコンを読み終えるのを待って貼る (タブを開いてすぐ押しても)
    [Fact]
    public void ItemSellWindowShowsTheIconLoadedAfterItOpens()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            Account.Page(run, 630);
            // Opens the items tab and taps sell at once with no frames in between, so the icon may
            // still be loading.
            run.Tap(540, 933);
            var item = ItemData.GetData("ITM_MAT003");
            run.Tap(955, Y(item.Name) + 57);
            Window(run);
            // Reflection reaches the open window's private player; element 54 must hold the very
            // texture the atlas load returns, not one set before loading ended.
            var win = typeof(Popup.System).GetField("entry_", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var ae = (Garrimex.AePlayer)typeof(Popup.OutGameWindow).GetField("ae_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(win);
            Assert.Same(Loader.Atlas.LoadAsync(item.Icon)[0], ae[54].Texture);
        }
    }

    // アイテムの売却: 1 個、10 個、全部。売った数の合計を item/sell で送る
    [Fact]
    public void ItemsSellByOneTenOrAllAndTheServerGetsTheTotal()
    {
        if (Isolated.Run(this)) return;
        using (var run = Account.Edited((r, u) => u.Items["ITM_MAT005"] = 25))
        {
            Account.Page(run, 630);
            run.Tap(540, 933);
            run.Frames(10);
            run.Tap(955, Y("Goblin Fang") + 57);
            Window(run);
            // The taps sell 1, then 10, then all: 25 − 1 − 10 = 14 left before the last tap.
            run.Tap(220, 910);
            run.Frames(5);
            run.Tap(540, 910);
            run.Frames(5);
            Assert.Equal(14, ItemData.GetData("ITM_MAT005").Num);
            run.Tap(860, 910);
            run.Frames(5);
            // All 25 sold at 30 each adds 750 gold.
            Assert.Equal(10000 + 25 * 30, CommonData.Money);
            run.Tap(540, 1455);
            // The server count is polled until it changes from 25, then it must be exactly 0.
            Assert.True(run.Until(() => !U(run).Items.ContainsKey("ITM_MAT005") || U(run).Items["ITM_MAT005"] != 25));
            Assert.Equal(0, U(run).Items["ITM_MAT005"]);
            Assert.Equal(10000 + 25 * 30, U(run).Money);
        }
    }
}
