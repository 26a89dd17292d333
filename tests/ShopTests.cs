/*
 * Drives the shop the way a player would: it opens the shop from the footer, taps a row's Buy
 * position, confirms, and steps any event that follows to its end with FinishEvent. Each test
 * hands itself to Isolated.Run first and only goes on when that returns false. Results are checked
 * on both sides: the client stores (CommonData, WeaponData, HeroData, ShopData) and the single
 * account on the test server. The CheckBuy test skips login and fills ShopData by hand, so each
 * buying rule can be tested one input at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// ショップ: 品の購入とガチャ、武器を渡す、広告の品、定額コインの課金、資金決済法の表示 (J40-J44)
public class ShopTests
{
    // フッターの Shop を開き、初回の説明を閉じる
    static void OpenShop(GameRun run)
    {
        run.Frames(30);
        run.TapText("Shop");
        // The shop first asks about spending Smile Coins. Passing run.Screen() as the assert
        // message puts the screen text into any failure report.
        Assert.True(run.Until(() => run.OnScreen("Spend Smile Coins"), 300), run.Screen());
        run.TapText("Yes");
        run.Frames(10);
    }

    // 買った後のイベントを終わりまで送る (会話はタップ、窓は OK / Back)
    static void FinishEvent(GameRun run)
    {
        // The loop is capped at 100 rounds, so an event that never ends fails the assert below
        // instead of hanging. The 20 frames after each tap give it time to take effect.
        for (int i = 0; i < 100 && Event.Manager.Active; i++)
        {
            var button = Engine.LastFrame.Texts.Find(t => t.String == "OK" || t.String == "Back");
            if (button != null) run.Tap(button.X, button.Y);
            else run.Tap(540, 400);
            run.Frames(20);
        }
        Assert.False(Event.Manager.Active, run.Screen());
    }

    // 品の行の Buy を押し、確認の窓を待つ
    static void Buy(GameRun run, float x, float y)
    {
        run.Tap(x, y);
        // Buy stops once Yes is showing, so the caller can press other buttons, such as Drop
        // rates, before it confirms.
        Assert.True(run.Until(() => run.OnScreen("Yes"), 100), run.Screen());
    }

    /// <summary>
    /// Single throws unless the test server holds exactly one account, and the callers rely on
    /// that.
    /// </summary>
    static User User(GameRun run) => run.Server.Api.State.Users.Values.Single();

    [Fact]
    public void WeaponDrawOpensTheRatesAndGivesTheWeaponToAHero()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            OpenShop(run);
            // The weapons are counted before the buy, so the assert can require exactly one new
            // weapon.
            int weapons = WeaponData.GetList().Count;
            // This is the screen position of a row's Buy button. Which item sits there depends on
            // the page shown, because the same point is used again on Bargains.
            Buy(run, 885, 1224);
            run.TapText("Drop rates");
            // Drop rates logs its link and leaves the confirm window up, so Yes still follows.
            Assert.Contains("OpenURL: https://gacha-rates.example/?page_id=269", run.Log);
            run.TapText("Yes");
            Assert.True(run.Until(() => run.OnScreen("Equip it now?")), run.Screen());
            // This is read while the equip prompt is up, because it is the hero the new weapon
            // must end up on.
            var hero = Script.Data.Unit;
            run.TapText("Yes");
            FinishEvent(run);

            Assert.Equal(weapons + 1, WeaponData.GetList().Count);
            var weapon = WeaponData.GetList().Last();
            // Assert.Same requires the very same hero object, not just an equal one.
            Assert.Same(hero, weapon.Hero);
            Assert.Equal(hero.Id, User(run).Weapons.Single(w => w.ServerId == weapon.ServerId).HeroId);
            // A fresh login holds 100 coins, as the coin purchase tests assert, so the draw cost
            // 30.
            Assert.Equal(70u, CommonData.SmileCoin);
        }
    }

    // 勇者は召喚イベントの後に加わり、お金は GameCalc の額、つばさは効果が始まる
    [Fact]
    public void HeroMoneyAndBoostAreAppliedFromShopBuysAnswer()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            OpenShop(run);
            int heroes = HeroData.GetList().Count;
            Buy(run, 885, 1034);
            run.TapText("Yes");
            Assert.True(run.Until(() => Event.Manager.Active, 100));
            // The hero count is still unchanged while the summon event is running.
            Assert.Equal(heroes, HeroData.GetList().Count);
            FinishEvent(run);
            Assert.Equal(heroes + 1, HeroData.GetList().Count);

            Buy(run, 885, 1414);
            run.TapText("Yes");
            Assert.True(run.Until(() => ShopData.GetData("SHP_SPEED01").Effect.Active, 100));
            Assert.Equal(2.0f, CommonData.ShopGameSpeedRate);
            // While its effect is running, the same row cannot be bought again.
            Assert.False(ShopData.GetData("SHP_SPEED01").CheckBuy());

            run.TapText("Bargains");
            // Money is read after the tab switch and before the buy, so the awaited change is
            // exactly the item's amount.
            long money = CommonData.Money;
            Buy(run, 885, 1224);
            run.TapText("Yes");
            Assert.True(run.Until(() => CommonData.Money != money, 100));
            Assert.Equal(money + GameCalc.GetShopMoney(), CommonData.Money);
            // 100 - 50 - 10 - 5 = 35: the starting 100 less one deduction for each of the three
            // coin buys above.
            Assert.Equal(100u - 50 - 10 - 5, CommonData.SmileCoin);
            Assert.Equal(CommonData.SmileCoin, User(run).CoinFree);
        }
    }

    [Fact]
    public void AdItemPaysItsGoldAfterTheAd()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            OpenShop(run);
            run.TapText("Bargains");
            // This is the baseline before the ad. The ad pays GetShopMoneyADS, not the
            // GetShopMoney paid by the bought money row.
            long money = CommonData.Money;
            run.TapText("Watch an ad");
            Assert.True(run.Until(() => Ads.Finish, 300));
            Assert.Equal(money + GameCalc.GetShopMoneyADS(), CommonData.Money);
            Assert.Contains(run.Log, l => l.StartsWith("Ad: "));
        }
    }

    // ページを開くたびに品の残り回数を取り直す: 1 回きりの勇者は開き直すと買えず、押しても何も送らない。
    // 武器はコインで売り、窓に出る前後の枚数は取られた後のバーとサーバーの枚数に合う
    [Fact]
    public void ReopenedShopRefusesWhatIsSoldOutAndTheCoinWindowMatchesTheServer()
    {
        if (Isolated.Run(this)) return;
        // The run starts on an account whose free coins were set to 300 on the server, which is
        // enough for both buys below.
        using (var run = Account.Edited((r, u) => u.CoinFree = 300))
        {
            OpenShop(run);
            run.TapText("Bargains");
            // This buy uses up the one-time hero row that is checked below.
            Buy(run, 885, 1414);
            run.TapText("Yes");
            Assert.True(run.Until(() => Event.Manager.Active, 100));
            FinishEvent(run);
            // After these page changes CheckBuy must already refuse the hero, based on the counts
            // fetched again when the shop page opens.
            Account.Page(run, 90);
            Account.Page(run, 810);
            Assert.False(ShopData.GetData("SHP_HERO_B01").CheckBuy());
            int heroes = User(run).Heroes.Count;
            // Tapping the sold-out row directly must neither raise the coin window nor reach the
            // server.
            run.Tap(885, 1414);
            run.Frames(30);
            Assert.False(run.OnScreen("Use Smile Coins?"));
            Assert.Equal(heroes, User(run).Heroes.Count);

            Buy(run, 885, 1604);
            // These are the texts on the window's row at height 882, read left to right as the
            // balance before and after. 300 coins less 100 for the hero leave 200, and the
            // 100-coin weapon leaves 100.
            var numbers = Engine.LastFrame.Texts.Where(t => (int)t.Y == 882).OrderBy(t => t.X).Select(t => t.String);
            Assert.Equal(new[] { "200", "100" }, numbers);
            run.TapText("Yes");
            Assert.True(run.Until(() => CommonData.SmileCoin == 100u, 100));
            Assert.Equal(100u, User(run).CoinFree);
        }
    }

    // 2 つ目の品がコイン A (広告) の行: その設定は数でなくても、ほかの行と同じく読める
    [Fact]
    public void RowWhoseSecondItemIsAnAdLoads()
    {
        if (Isolated.Run(this)) return;
        // Only in the SHP_MONEY01 row, columns 12 and 13 (zero-based after splitting on tabs)
        // become 3 and ADS. Every other row and column passes through unchanged.
        using (var run = GameRun.EditedData("DATSHOPLIST", lines => lines.Select(l => l.StartsWith("SHP_MONEY01\t") ?
            string.Join("\t", l.Split('\t').Select((c, i) => i == 12 ? "3" : i == 13 ? "ADS" : c)) : l)))
        {
            run.ToTitle();
            // The 3 must be read as SPM_COIN_A, and ADS must be kept as text.
            Assert.Equal(ID.SHOP_MODE.SPM_COIN_A, OriginShop.GetData("SHP_MONEY01").ItemMode2);
            Assert.Equal("ADS", OriginShop.GetData("SHP_MONEY01").Opt2AStr);
        }
    }

    // 回数制限、効果中、コイン、勇者と武器の上限
    [Fact]
    public void CheckBuyFollowsLimitBoostCurrencyAndRosterRules()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            // No login happens here, so the shop rows under test are the ones added below.
            run.Start();
            Assert.True(run.Until(() => run.OnScreen("Download the game data?")));
            run.TapText("Download");
            Assert.True(run.Until(() => Engine.SceneName == "Title"));
            ShopData.AddData(new[]
            {
                new Web.Api.ResultShopData { label = "SHP_HERO_B01", limit = 1 },     // 勇者 100 コイン、1 回
                new Web.Api.ResultShopData { label = "SHP_WEAPON_B01", limit = 1 },   // 武器 100 コイン、1 回
                new Web.Api.ResultShopData { label = "SHP_STAR01", limit = 0 },       // スター 10 コイン、制限なし
                new Web.Api.ResultShopData { label = "SHP_MONEY01", limit = 0 },
            });
            ShopData hero = ShopData.GetData("SHP_HERO_B01"), weapon = ShopData.GetData("SHP_WEAPON_B01"), star = ShopData.GetData("SHP_STAR01");
            // 99 free plus 1 paid makes 100, which is enough for the hero row. Setting the paid
            // coin to 0 leaves 99, and the row is refused.
            CommonData.SmileCoinFree = 99;
            CommonData.SmileCoinPay = 1;
            CommonData.HeroMax = CommonData.WeaponMax = 1;
            Assert.True(hero.CheckBuy());
            CommonData.SmileCoinPay = 0;
            Assert.False(hero.CheckBuy());

            Assert.True(star.CheckBuy());
            // An active shop effect blocks buying the star row again for as long as it lasts.
            ShopEffect.System.SetActive(new Web.Api.ResultShopEffectData { mode = 1, rate = 50, time = 60 });
            Assert.False(star.CheckBuy());

            // Coins are back at 100, so these refusals come from the caps of zero.
            CommonData.HeroMax = CommonData.WeaponMax = 0;
            CommonData.SmileCoinPay = 1;
            Assert.False(hero.CheckBuy());
            Assert.False(weapon.CheckBuy());

            // Init empties ShopData before the hero row returns with limit 0. Neither the 100
            // coins nor a cap of 10 blocks the buy here, yet CheckBuy must refuse it.
            ShopData.Init();
            ShopData.AddData(new[] { new Web.Api.ResultShopData { label = "SHP_HERO_B01", limit = 0 } });
            CommonData.HeroMax = 10;
            Assert.False(ShopData.GetData("SHP_HERO_B01").CheckBuy());
        }
    }

    // コイン購入: 資金決済法の表示が開いて閉じ、課金は断られてエラーを出し、タイトルへ戻る
    [Fact]
    public void CoinPurchaseShowsTheLegalNoticeAndEndsDeclined()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            OpenShop(run);
            run.TapText("Buy Coins");
            Assert.True(run.Until(() => run.OnScreen("Something went wrong with the purchase."), 300), run.Screen());
            Assert.Contains("WebView: https://web-game.example/Term/shikin", run.Log);
            Assert.True(Terms.Finish);
            Assert.Contains("Purchase: com.example.bravetobe.shp_sxc001 -> declined", run.Log);
            // The declined purchase leaves the balance at 100.
            Assert.Equal(100u, CommonData.SmileCoin);
            run.TapText("To Title");
            // To Title goes through the Restart scene.
            Assert.True(run.Until(() => Engine.SceneName == "Restart", 300));
        }
    }

    // 通った課金のレシートを purchase/purchase_google が断る: コインは増えない
    [Fact]
    public void ApprovedPurchaseRefusedByTheServerKeepsTheCoins()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Login();
            OpenShop(run);
            // The store now approves the purchase, so the refusal shown comes from the server.
            Store.ApprovePurchaseForTest();
            run.TapText("Buy Coins");
            Assert.True(run.Until(() => run.OnScreen("purchase refused"), 300), run.Screen());
            Assert.Contains("Purchase: com.example.bravetobe.shp_sxc001 -> approved", run.Log);
            // The refused purchase stays as an incomplete transaction. It carries the user id as
            // its payload, the shop label in upper case, and the receipt inside its JSON.
            var t = IAP.Purchaser.IncompleteTransaction;
            Assert.Equal(PlayerPrefs.GetString("UserId"), t.DeveloperPayLoad);
            Assert.Equal("SHP_SXC001", t.Item);
            Assert.Contains(t.Receipt, t.ReceiptJson);
            Assert.Equal(100u, CommonData.SmileCoin);
            // Free and paid coins are summed on the server, so neither balance gained anything.
            Assert.Equal(100u, User(run).CoinFree + User(run).CoinPay);
        }
    }
}
