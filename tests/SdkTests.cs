/*
 * Runs the SDK demo scene against the ApptuttiSDK switches that Play resets for each test:
 * acceptPay, adsEnabled and sdkExit. Purchases go through pay, inventory query and consume, with
 * golds shown in GoldText and kept in PlayerPrefs under Golds. Ads, exit handling and the extra
 * calls are checked through the captured console log.
 */
using com.apptutti.sdk;
using UnityEngine;
using Xunit;

public class SdkTests : Play
{
    [Fact]
    public void InitDeliversAnUnconsumedPurchaseOnceAndShowsTheBanner()
    {
        // A purchase paid before any scene exists stays unconsumed, so starting the demo delivers
        // it: 30 saved plus 100 gives 130. A second start still shows 130, so the purchase is
        // delivered only once.
        PlayerPrefs.SetInt("Golds", 30);
        sdk.acceptPay = true;
        sdk.Pay("100golds", "local-user", new IPayListener(result => { }, message => { }));
        Assert.Equal(130, Start().demo.goldNum);
        Assert.Contains("SDK: banner ad shown", log.ToString());
        Assert.Equal("Golds: 130", Start().Text("GoldText"));
    }

    [Fact]
    public void AdsOffHideTheInterstitialAndVideoButtonsOnly()
    {
        // With ads off, only the interstitial and video buttons hide, and no banner is shown at
        // start.
        sdk.adsEnabled = false;
        var demo = Start().demo;
        Assert.False(demo.interstitialAdButton.gameObject.activeSelf);
        Assert.False(demo.videoAdButton.gameObject.activeSelf);
        Assert.True(demo.bannerAdButton.gameObject.activeSelf);
        Assert.True(demo.moreGameButton.gameObject.activeSelf);
        Assert.DoesNotContain("banner", log.ToString());
    }

    [Fact]
    public void BuyingUnpaidGrantsNothing()
    {
        var scene = Start("click BuyOneGold");
        Assert.Contains("Pay failed: 100golds was not paid", log.ToString());
        Assert.Equal("Golds: 0", scene.Text("GoldText"));
        // An unpaid buy never writes Golds, so the default of -1 comes back.
        Assert.Equal(-1, PlayerPrefs.GetInt("Golds", -1));
    }

    [Fact]
    public void AnAcceptedPurchaseGrantsOneHundredOnceAndIsConsumed()
    {
        sdk.acceptPay = true;
        var scene = Start("click BuyOneGold");
        Assert.Equal("Golds: 100, Reason: paid", scene.Text("GoldText"));
        // Passing Assert.Empty as the query's success callback checks that the purchase was
        // consumed.
        sdk.QueryInventory("local-user", new IQueryListener(Assert.Empty, message => { }));
        Assert.Equal(100, PlayerPrefs.GetInt("Golds", 0));
    }

    [Fact]
    public void AFailedConsumeGrantsNothing()
    {
        sdk.acceptPay = true;
        var scene = new Scene();
        scene.demo.BuyOneGold();
        // The purchase is consumed here before Engine.Frame runs, so the demo's own consume logs a
        // failure and its gold stays at 0.
        sdk.QueryInventory("local-user", new IQueryListener(purchases => purchases.ForEach(p => sdk.ConsumePurchase(p, new IConsumeListener(() => { }, message => { }))), message => { }));
        Engine.Frame();
        Assert.Contains("Failed to consume", log.ToString());
        Assert.Equal(0, scene.demo.goldNum);
    }

    [Fact]
    public void TheTypedProductIsBought()
    {
        sdk.acceptPay = true;
        // The typed text is the product id that Buy pays for.
        Start("type sword", "click Buy");
        Assert.Contains("Consume success, deliver sword to player!", log.ToString());
    }

    [Fact]
    public void AdsAreShownAndAWatchedVideoGivesTenGolds()
    {
        // Only the completed video grants golds, 10 of them.
        var scene = Start("click BannerAd", "click InterstitialAd", "click VideoAd", "click ShowMoreGame");
        Assert.Contains("SDK: interstitial ad shown", log.ToString());
        Assert.Contains("SDK: more games shown", log.ToString());
        Assert.Equal("Golds: 10, Reason: video complete", scene.Text("GoldText"));
    }

    [Fact]
    public void ExitIsTheGamesOwnUnlessTheSdkOwnsIt()
    {
        // Escape is handled by the game itself; once sdkExit is set, the exit button opens the
        // SDK's dialog instead.
        var scene = Start("key Escape");
        Assert.Contains("Escape key was pressed.\nGame exit", log.ToString());
        sdk.sdkExit = true;
        scene.Run("click ExitButton");
        Assert.Contains("SDK: exit dialog shown", log.ToString());
    }

    [Fact]
    public void GoldsSurviveARestart()
    {
        // Golds earned in one scene are loaded in the next from PlayerPrefs.
        Start("click VideoAd");
        Assert.Equal("Golds: 10", Start().Text("GoldText"));
    }

    [Fact]
    public void TheExtraCallsReachTheJavaSideAndItsAnswer()
    {
        // extra2 succeeds when given a key and fails with "no key given" when called without one.
        Start("extra1", "extra2 some-key", "extra2");
        Assert.Contains("ExtraAT: ext_method_one", log.ToString());
        Assert.Contains("ExtraListener: onSuccess", log.ToString());
        Assert.Contains("ExtraListener: onFailure no key given", log.ToString());
    }
}
