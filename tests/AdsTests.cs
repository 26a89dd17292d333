/*
 * Rewarded-ad tests that play the game through GameRun and check both the client's coin and money
 * values and the single user record kept by the test server. Each test returns early when
 * Isolated.Run(this) reports true, and otherwise opens a GameRun, calls Play and polls run.Until
 * for each expected state. The tests cover tapping an owl, an ad that is not ready, shop items
 * bought by watching an ad, and a readiness report that arrives while the ad is awaited.
 */
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

// 動画広告 (J17, J41): バトルのフクロウ、広告で買うショップの品
public class AdsTests
{
    /// <summary>
    /// Single throws unless the server holds exactly one user, so each helper call assumes a fresh
    /// single-account run.
    /// </summary>
    static User Account(GameRun run) => run.Server.Api.State.Users.Values.Single();

    // J17: フクロウ (InGame が階ごとに抽選して作るもの) をタップすると止まって広告が流れ、
    // play_ad_movie と end_ad_movie の後に Smile コインが増えて続きから、フクロウは消えて片付く
    [Fact]
    public void TappingTheOwlPlaysAnAdForSmileCoins()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            uint coins = CommonData.SmileCoin;
            // 読み込み中に階が替わって消えるフクロウは、読み込みもやめる
            var gone = OwlObject.Create();
            Assert.True(gone.Loading);
            gone.ChangeFloor();
            var owl = OwlObject.Create();
            // TapObject reports whether a tap hit the named object, so polling it retries until
            // the owl is on screen and tappable.
            Assert.True(run.Until(() => run.TapObject("SPINE_OWL")));
            Assert.False(gone.Loading);
            Assert.True(Main.Pause);
            Assert.True(run.Until(() => Account(run).AdPlaying == "owl"));
            Assert.True(run.Until(() => !Main.Pause));
            Assert.Contains(run.Log, l => l.StartsWith("Ad: movie reward"));
            Assert.Null(Account(run).AdPlaying);
            Assert.True(CommonData.SmileCoin > coins);
            Assert.Equal(Account(run).CoinAds, CommonData.SmileCoinAds);
            // The expression is false when the second tap misses or does not pause the game, so a
            // used owl must not start another ad.
            Assert.False(run.TapObject("SPINE_OWL") && Main.Pause);
            // 消える動きが終わると片付く
            Assert.True(run.Until(() => !owl.Ready, 60));
        }
    }

    // 広告が用意できないときは ADS_INIT_ERROR を出し、OK で続きから。サーバーには何も送らない
    [Fact]
    public void AnAdThatIsNotReadySaysSo()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            uint coins = CommonData.SmileCoin;
            // With the ads manager gone, the owl tap must fall back to the not-ready message
            // without contacting the server.
            AdsManager.Destroy();
            OwlObject.Create();
            Assert.True(run.Until(() => run.TapObject("SPINE_OWL")));
            Assert.True(run.Until(() => run.OnScreen("The ad is not ready yet.")));
            Assert.True(Main.Pause);
            // The label is written in full-width letters and must match the on-screen text
            // exactly.
            run.TapText("ＯＫ");
            Assert.True(run.Until(() => !Main.Pause));
            Assert.Equal(coins, CommonData.SmileCoin);
            Assert.Null(Account(run).AdPlaying);
            Assert.DoesNotContain(run.Log, l => l.StartsWith("Ad: movie reward"));
        }
    }

    // J41: 広告で買う品 (SHP_ADS01 = ゴールド) は end_ad_movie の答えの品が入る。残り回数も減る。
    // SHP_ADS02 (Smile コイン) は、有償コインが 0 でも答えの残高が入る
    [Fact]
    public void AnAdPaidShopItemGrantsWhatEndAdMovieAnswers()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            long money = CommonData.Money;
            Ads.Play("SHP_ADS01");
            // The test calls Ads.Update itself on every poll, so the ad only advances as fast as
            // the polling loop runs.
            Assert.True(run.Until(() =>
            {
                Ads.Update();
                return Ads.Finish;
            }));
            var account = Account(run);
            Assert.True(CommonData.Money > money);
            Assert.Equal(account.Money, CommonData.Money);
            // One purchase lowers the server's remaining count for this item by exactly one from
            // the limit in the shop table.
            Assert.Equal(OriginShop.GetData("SHP_ADS01").Limit - 1, account.ShopLimits["SHP_ADS01"]);
            Assert.False(Main.Pause);

            Ads.Play("SHP_ADS02");
            Assert.True(run.Until(() =>
            {
                Ads.Update();
                return Ads.Finish;
            }));
            // Ad-granted Smile coins are counted as CoinAds on the server, while paid coins stay
            // at zero.
            Assert.True(account.CoinAds > 0 && account.CoinPay == 0);
            Assert.Equal((account.CoinFree, account.CoinAds), (CommonData.SmileCoinFree, CommonData.SmileCoinAds));
        }
    }

    // 広告の用意ができた知らせ (PrepareSuccess) が広告を待つ間に来ても、広告は流れて終わる
    [Fact]
    public void APrepareReportWhileWaitingDoesNotStopTheAd()
    {
        if (Isolated.Run(this)) return;
        using (var run = new GameRun())
        {
            run.Play();
            Ads.Play("SHP_ADS01");
            Assert.True(run.Until(() =>
            {
                Ads.Update();
                // Polling stops as soon as the ad reports ready, so the simulated readiness report
                // below lands during the wait, before the ad finishes.
                return AdsManager.IsReady();
            }));
            AdfurikunMovieRewardUtility.Prepared();
            Assert.True(run.Until(() =>
            {
                Ads.Update();
                return Ads.Finish;
            }));
            Assert.Contains(run.Log, l => l.StartsWith("Ad: movie reward"));
        }
    }
}
