using System.Reflection;
using EasyMobile;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : Stage
{
    public AdsTests()
    {
        // Sets the private static FirstTimeFlag to false through reflection before each test,
        // because static fields outlive a test instance and the setup-once check below depends on
        // this flag.
        typeof(TsAdsManager).GetField("FirstTimeFlag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    void Ads()
    {
        var ads = Make("Ads").AddComponent<TsAdsManager>();
        ads.PSUnityID = "unity";
        ads.PSVungleAd = "app";
        ads.PSPlacementID = "place";
        ads.GooglePackage = "org.example.farm";
        Begin();
    }

    [Fact]
    public void AdsAreSetUpOnceARun()
    {
        Ads();
        Assert.Equal(new[] { "Initialize unity" }, Advertisement.Asked);
        Assert.Equal(new[] { "init app", "loadAd place" }, Vungle.Asked);
        Assert.Equal(new[] { "ShowBannerAd AudienceNetwork Top", "LoadInterstitialAd AudienceNetwork" }, Advertising.Asked);
        Assert.Equal(new[] { "Initialize" }, GameAnalytics.Events);

        // The empty logs expected below show that the second manager, made after Host.Reset, sets
        // nothing up again.
        Host.Reset("Next");
        Ads();
        Assert.Empty(Advertisement.Asked);
        Assert.Empty(Vungle.Asked);
        Assert.Empty(Advertising.Asked);
        Assert.Empty(GameAnalytics.Events);
    }

    [Fact]
    public void VideoFallsBackVunglePlaysWhenLoadedAndRateUsOpensTheMarket()
    {
        Ads();
        // Three video requests give two Unity Show entries, and the interstitial is the last
        // Advertising entry, so one request falls back to the interstitial.
        for (int i = 0; i < 3; i++) TsAdsManager.ShowUnityAd();
        // The stub's playAd unloads the placement, and only one playAd is expected, so the second
        // call finds no ad and plays nothing.
        TsAdsManager.showvungleAds();
        TsAdsManager.showvungleAds();
        TsAdsManager.RateUs();

        Assert.Equal(new[] { "Initialize unity", "Show defaultVideoAndPictureZone", "Show video" }, Advertisement.Asked);
        Assert.Equal("ShowInterstitialAd AudienceNetwork", Advertising.Asked[^1]);
        Assert.Equal(new[] { "init app", "loadAd place", "playAd place" }, Vungle.Asked);
        Assert.Equal("market://details?id=org.example.farm", Host.OpenedUrl);
    }

    [Fact]
    public void AnalyticsNamesItsEvents()
    {
        Analytics.LogScreen("Farm");
        Analytics.LogEvent("Seed", "Carrot", 2);
        Analytics.LogLevelStart(1);
        Analytics.LogLevelComplete(2);
        Analytics.LogLevelFail(3);

        Assert.Equal(new[] { "design:screenName:Farm", "design:Seed:Carrot:2", "progression:Start:GamePlay:Level:1",
            "progression:Complete:GamePlay:Level:2", "progression:Fail:GamePlay:Level:3" }, GameAnalytics.Events);
    }
}
