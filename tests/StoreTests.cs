/*
 * Checks the store, coins, ads and the state kept between levels, through the ad and analytics
 * objects the tests read directly. Purchases go through menu commands, while ad and coin calls are
 * also made straight on AdsManager and EconomyManager.
 */
using Facebook.Unity;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class StoreTests : Play
{
    [Fact]
    public void BuyingForCoinsTakesThePriceWhenThereAreEnough()
    {
        Boot("Menu", "coins=150");
        Run("Buy Car");
        // The car costs 100 here: 150 coins leave 50, and a second buy with 50 changes nothing.
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        Assert.Equal("Red car", EconomyManager.instance.storeUsedItem.name);
        EconomyManager.instance.storeUsedItem = null;
        Run("Buy Car");
        Assert.Equal(50, EconomyManager.instance.coins);
        Assert.Null(EconomyManager.instance.storeUsedItem);
    }

    [Fact]
    public void BuyingForAnAdGivesTheItemOnlyWhenTheAdShows()
    {
        Boot("Menu");
        Run("Watch Ad Car");
        Assert.Equal(1, IronSource.Agent.rewardedShown);
        Assert.Equal("Blue car", EconomyManager.instance.storeUsedItem.name);
        EconomyManager.instance.storeUsedItem = null;
        // A failed rewarded ad gives no item.
        IronSource.Agent.failNextRewarded = true;
        Run("Watch Ad Car");
        Assert.Null(EconomyManager.instance.storeUsedItem);
        // A scene that holds an AdsManager, loaded again, makes a duplicate that is destroyed.
        Engine.Build(() => new GameObject("AdsManager").AddComponent<AdsManager>());
        // The ad still gives the item after the duplicate is gone.
        Run("Watch Ad Car");
        Assert.Equal("Blue car", EconomyManager.instance.storeUsedItem.name);
    }

    [Fact]
    public void CoinsAreKeptAcrossRunsOnceSaved()
    {
        Boot("Game", "coins=7");
        Assert.True(Shows("text Coins: 7"));
        EconomyManager.instance.AddCoins(3);
        // Program.Boot keeps the same preferences file, so the unsaved AddCoins is lost and only
        // Save carries 10 across.
        Program.Boot("Game");
        Assert.Equal(7, EconomyManager.instance.coins);
        EconomyManager.instance.AddCoins(3);
        EconomyManager.instance.Save();
        Program.Boot("Game");
        Assert.True(Shows("text Coins: 10"));
    }

    [Fact]
    public void AdsLoadOnceACycleAndReportWhatShowed()
    {
        Boot("Menu");
        Assert.True(IronSource.Agent.bannerLoaded && IronSource.Agent.appKey != null);
        Assert.Equal(1, IronSource.Agent.interstitialLoads);
        // Each successful show is followed by at least one failed call and a fresh load; going
        // offline adds one more failure.
        Assert.True(AdsManager.instance.ShowInterstitial());
        Assert.False(AdsManager.instance.ShowInterstitial());
        Assert.Equal(2, IronSource.Agent.interstitialLoads);
        Assert.True(AdsManager.instance.ShowInterstitial());
        IronSource.Agent.offline = true;
        Assert.False(AdsManager.instance.ShowInterstitial());
        IronSource.Agent.offline = false;
        Assert.False(AdsManager.instance.ShowInterstitial());
        Assert.True(AdsManager.instance.ShowInterstitial());
        IronSource.Agent.appKey = null;
        bool? rewarded = null;
        // With no app key, the reward callback gets true without an ad being shown.
        AdsManager.instance.ShowRewarded(r => rewarded = r);
        Assert.True(rewarded);
        Assert.Equal(0, IronSource.Agent.rewardedShown);
    }

    [Fact]
    public void BetweenLevelsStateIsKeptInOneInstance()
    {
        Boot("Menu", "HighScore=42");
        BetweenLevelsScript store = BetweenLevelsScript.store;
        Assert.Equal(42, store.HighScore);
        Assert.InRange(store.waitBetweenAdsCount, 2, 3);
        Assert.True(FB.IsInitialized && GameAnalytics.initialized);
        Assert.Equal(1, FB.activations);
        BetweenLevelsScript copy = null;
        Engine.Build(() => copy = new GameObject("copy").AddComponent<BetweenLevelsScript>());
        Run("Play");
        // The instance created at boot stays the static store, and the copy is destroyed, so
        // Unity's object test on it is false.
        Assert.Same(store, BetweenLevelsScript.store);
        Assert.False(copy);
    }
}
