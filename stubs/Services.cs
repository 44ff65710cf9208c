// Stand-ins for the services that are not rebuilt here: the GameAnalytics SDK, the Facebook SDK,
// the NiceVibrations haptics package and the IronSource ad SDK. They keep what they are asked,
// for the tests to read. The ad stand-in has no network: an interstitial is a blank one, ready as
// soon as it is loaded, and a rewarded video is available whenever the SDK is initialised.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static bool initialized;
        public static readonly List<string> events = new List<string>();

        public static void Initialize() { initialized = true; }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score = 0)
        {
            events.Add(status + " " + progression01 + " " + score);
        }
    }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized;
        public static int activations;

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() { activations++; }
        /// <summary>
        /// The event is dropped and not recorded, unlike in the Facebook SDK, which logs it as an
        /// app event.
        /// </summary>
        public static void LogAppEvent(string logEvent) { }
    }
}

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        public static readonly List<HapticTypes> haptics = new List<HapticTypes>();

        public static void iOSInitializeHaptics() { }
        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate) { haptics.Add(type); }
    }
}

public class IronSourceError { }
public class IronSourcePlacement { }
public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public class IronSourceConfig
{
    public static readonly IronSourceConfig Instance = new IronSourceConfig();
    public bool clientSideCallbacks;

    public void setClientSideCallbacks(bool status) { clientSideCallbacks = status; }
}

public static class IronSourceEvents
{
    public static Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent;
    public static Action onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
    public static Action onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent;
    public static Action onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent, onInterstitialAdReadyEvent;
}

public class IronSource
{
    public static IronSource Agent = new IronSource();
    public string appKey;
    public bool bannerLoaded;
    public int interstitialLoads, interstitialsShown, rewardedShown;
    bool interstitialReady;
    /// <summary>Set by a test only: the next rewarded video fails to show.</summary>
    public bool failNextRewarded;
    /// <summary>Set by a test only: interstitial loads fail, as they would offline.</summary>
    public bool offline;

    internal static void Reset()
    {
        Agent = new IronSource();
        foreach (var field in typeof(IronSourceEvents).GetFields()) field.SetValue(null, null);
    }

    public void init(string appKey) { this.appKey = appKey; }
    public void shouldTrackNetworkState(bool track) { }
    public void validateIntegration() { }
    public void onApplicationPause(bool isPaused) { }
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position) { bannerLoaded = true; }

    public void loadInterstitial()
    {
        interstitialLoads++;
        if (offline)
        {
            if (IronSourceEvents.onInterstitialAdLoadFailedEvent != null) IronSourceEvents.onInterstitialAdLoadFailedEvent(new IronSourceError());
            return;
        }
        interstitialReady = true;
        if (IronSourceEvents.onInterstitialAdReadyEvent != null) IronSourceEvents.onInterstitialAdReadyEvent();
    }

    public bool isInterstitialReady() { return interstitialReady; }

    public void showInterstitial()
    {
        if (!interstitialReady) return;
        interstitialReady = false;
        interstitialsShown++;
        Console.WriteLine("[ad] a blank interstitial is shown");
        if (IronSourceEvents.onInterstitialAdOpenedEvent != null) IronSourceEvents.onInterstitialAdOpenedEvent();
        if (IronSourceEvents.onInterstitialAdShowSucceededEvent != null) IronSourceEvents.onInterstitialAdShowSucceededEvent();
        if (IronSourceEvents.onInterstitialAdClosedEvent != null) IronSourceEvents.onInterstitialAdClosedEvent();
    }

    public bool isRewardedVideoAvailable() { return appKey != null; }

    public void showRewardedVideo()
    {
        if (failNextRewarded)
        {
            failNextRewarded = false;
            if (IronSourceEvents.onRewardedVideoAdShowFailedEvent != null) IronSourceEvents.onRewardedVideoAdShowFailedEvent(new IronSourceError());
            return;
        }
        rewardedShown++;
        Console.WriteLine("[ad] a blank rewarded video is shown");
        if (IronSourceEvents.onRewardedVideoAdOpenedEvent != null) IronSourceEvents.onRewardedVideoAdOpenedEvent();
        if (IronSourceEvents.onRewardedVideoAdRewardedEvent != null) IronSourceEvents.onRewardedVideoAdRewardedEvent(new IronSourcePlacement());
        if (IronSourceEvents.onRewardedVideoAdClosedEvent != null) IronSourceEvents.onRewardedVideoAdClosedEvent();
    }
}
