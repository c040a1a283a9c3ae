/*
 * Checks the economy from the player's side: shop invoices, saved experience and bonuses,
 * nanometal from the store and rewarded ads, interstitials on pause, and the balance helper. Each
 * test loads the game scene and reads balances through GameTest's Player and Experience. The store
 * and ad tests complete purchases or end ads through the StandIn engine, whose calls stand for the
 * platform's callbacks.
 */
using System.Linq;
using Soomla.Store;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class EconomyTests : GameTest
{
    [Fact]
    public void AShopButtonsInvoiceIsAcceptedOrDeclinedByTheBalanceAndADropOffTheGridRefunds()
    {
        LoadGame();
        var button = Find<BuyAndPlaceButton>("GunButton");

        // Down and move charge the gun's 50 experience and spawn the clone. The pointer is never
        // moved onto the grid, so the release refunds the charge and removes the clone.
        button.OnControlDown();
        button.OnControlMove();
        Assert.Equal(40f, Experience);
        Assert.NotNull(GameObject.Find("GunTower(Clone)"));
        button.OnControlUp();
        Frames(1);
        Assert.Equal(90f, Experience);
        Assert.Null(GameObject.Find("GunTower(Clone)"));

        // At a price of 100 against a balance of 90, the invoice is declined: no charge and no
        // clone.
        Prefab("GunTower").GetComponent<ShopItem>().expPriceValue = 100;
        button.OnControlDown();
        button.OnControlMove();
        Assert.Equal(90f, Experience);
        Assert.Null(GameObject.Find("GunTower(Clone)"));
    }

    [Fact]
    public void AnInvoiceAtExactlyTheBalanceIsAcceptedAndLeavesZero()
    {
        LoadGame();
        Prefab("GunTower").GetComponent<ShopItem>().expPriceValue = 90;

        // A move alone is enough to raise the invoice here. A price of 90 against a balance of 90
        // is accepted and leaves zero.
        Find<BuyAndPlaceButton>("GunButton").OnControlMove();

        Assert.Equal(0f, Experience);
    }

    [Fact]
    public void ExperienceIsKeptInPlayerPrefsAndABonusReplacesItOnce()
    {
        LoadGame();
        Player.SendMessage("SetBalance", new Message(null, new Sum(10, Currency.Experience)));
        Player.SendMessage("SaveBalance");
        // SetBalance adds the sum, so 90 becomes 100, and SaveBalance stores it under the key
        // "Experiance".
        Assert.Equal(100f, PlayerPrefs.GetFloat("Experiance"));

        PlayerPrefs.SetInt("BonusEx", 30);
        LoadGame();
        // 120 is the starting 90 plus the 30 bonus, not the saved 100 plus 30. The bonus key is
        // then zeroed, so the next load does not add it again.
        Assert.Equal(120f, Experience);
        Assert.Equal(0, PlayerPrefs.GetInt("BonusEx"));
        LoadGame();
        Assert.Equal(120f, Experience);
    }

    [Fact]
    public void TheStoreGrantsFiveNanometalOnTheFirstRunAndAPackOnlyWhenTheMarketPays()
    {
        LoadGame();
        Assert.Equal(5f, Player.GetBalance(Currency.Nanometal));
        Assert.Equal("Nano.: 5", Find<UnityEngine.UI.Text>("NanometalLabel").text);

        var store = Find<StoreManager>("Store");
        // Requesting the pack changes nothing until the market completes the purchase.
        store.buy_15nm();
        Assert.Equal(5f, Player.GetBalance(Currency.Nanometal));

        Assert.True(SoomlaStore.CompleteMarketPurchase("NM_15_PACK"));
        Assert.Equal(20f, Player.GetBalance(Currency.Nanometal));
        // The store's own balance query and the UI label must agree with the player's balance,
        // including after a reload.
        Assert.Equal(20, store.getNanometalBalance());
        Assert.Equal("Nano.: 20", Find<UnityEngine.UI.Text>("NanometalLabel").text);

        LoadGame();
        Assert.Equal(20f, Player.GetBalance(Currency.Nanometal));
        Assert.Equal("Nano.: 20", Find<UnityEngine.UI.Text>("NanometalLabel").text);
    }

    [Fact]
    public void AWatchedRewardedAdGivesOneNanometalAndASkippedOneNothing()
    {
        LoadGame();
        var ads = new GameObject("Ads").AddComponent<UnityAds>();
        ads.freeButton = new GameObject("Free");
        ads.freeButtonLock = new GameObject("FreeLock");
        ads.player = Player;
        Frames(2);
        Assert.True(ads.freeButton.activeSelf);

        ads.getNm();
        // A skipped ad pays nothing. Only a finished ad adds one nanometal to the starting 5.
        Advertisement.EndShownAd(ShowResult.Skipped);
        Assert.Equal(5f, Player.GetBalance(Currency.Nanometal));

        ads.getNm();
        Advertisement.EndShownAd(ShowResult.Finished);
        Assert.Equal(6f, Player.GetBalance(Currency.Nanometal));
    }

    [Fact]
    public void OneInterstitialIsShownPerPause()
    {
        LoadGame();
        var ads = new GameObject("Ads").AddComponent<Ads>();
        int opened = 0;
        var interstitial = Field<GoogleMobileAds.Api.InterstitialAd>(ads, "interstitial");
        interstitial.AdOpened += (s, e) => opened++;

        Frames(1);
        Find<Controls>("Controls").Pause();
        Frames(3);
        Assert.Equal(1, opened);

        // Dismissing the shown ad must not open another while the game stays paused.
        GoogleMobileAds.Api.InterstitialAd.DismissShown();
        Frames(3);
        Assert.Equal(1, opened);

        Find<Controls>("Controls").Play();
        Frames(1);
        Find<Controls>("Controls").Pause();
        // The field is read again after the second pause, so the handler is attached to whatever
        // interstitial the component holds by then.
        interstitial = Field<GoogleMobileAds.Api.InterstitialAd>(ads, "interstitial");
        interstitial.AdOpened += (s, e) => opened++;
        Frames(1);
        Assert.Equal(2, opened);
    }

    [Fact]
    public void BalanceGrantsMoneyAndScalesCreepPower()
    {
        LoadGame();
        var balance = new GameObject("Balance").AddComponent<Assets.Source.Scripts.Balance.Balance>();

        // GetMoney adds 1000 to each currency: experience goes from 90 to 1090 and nanometal from
        // 5 to 1005.
        balance.GetMoney();

        Assert.Equal(1090f, Experience);
        Assert.Equal(1005f, Player.GetBalance(Currency.Nanometal));
        Assert.Equal(110.25f, balance.PowerUp(100, 12, 5), 3);
        Assert.Equal(6f, balance.PowerCreep(3, 2, 1));
    }
}
