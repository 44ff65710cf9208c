/*
 * Wraps the IronSource ad SDK behind one persistent instance: Start initializes the SDK and
 * requests a bottom banner and the first interstitial, OnEnable subscribes handlers to the SDK's
 * static events, and callers go through ShowRewarded and ShowInterstitial. Rewarded results reach
 * the caller through one stored callback that the rewarded and show-failed events invoke.
 * calledToLoaded records whether an interstitial load is already pending, so repeated show
 * attempts don't stack load requests.
 */
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; other scripts, such as the store purchase code, reach the manager
    /// through this field.
    /// </summary>
    public static AdsManager instance;
    private System.Action interstitialCb;
    private int interstitialCounter;
    private bool interstitialAdReady;
    private bool calledToLoaded;

#region

    private void Awake()
    {
        // A destroyed Unity object tests as false, so a previous instance that was destroyed is
        // replaced here too.
        if(!instance)
        {
            instance = this;
            GameObject.DontDestroyOnLoad(this);
        }
        else
        {
            // Only this component is destroyed, so a second copy's GameObject stays in the scene
            // without the script.
            Destroy(this);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY");
        IronSource.Agent.shouldTrackNetworkState(true);
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        
        
        IronSource.Agent.validateIntegration();
        // Marks the load requested below as pending, so ShowInterstitial does not issue another
        // load before the SDK reports ready or failed.
        instance.calledToLoaded = true;
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
        IronSource.Agent.loadInterstitial();

    }

    void OnEnable()
    {
        // A duplicate is being destroyed, so it must not subscribe to the static events.
        if (instance != this) return;

        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;

    }

#endregion

#region RewardEvent
    void RewardedVideoAdOpenedEvent()
    {
    }

    void RewardedVideoAdClosedEvent()
    {
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
    }

    void RewardedVideoAdStartedEvent()
    {
    }
    void RewardedVideoAdEndedEvent()
    {
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        Debug.Log("RewardedFunctionGotCalled");
        // Hands true to whichever callback the latest ShowRewarded stored; an earlier caller's
        // callback has been overwritten by then.
        rewardedVideoCallBack.Invoke(true);
    }
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        // A failed show reports false, so the caller withholds the reward.
        rewardedVideoCallBack.Invoke(false);
    }

    void OnApplicationPause(bool isPaused)
    {
        // Forwards Unity's pause and resume to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        // Lets the next ShowInterstitial request a load again.
        calledToLoaded = false;
    }
    void InterstitialAdShowSucceededEvent()
    {
    }
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
    }
    void InterstitialAdClickedEvent()
    {
    }
    void InterstitialAdClosedEvent()
    {
    }
    void InterstitialAdReadyEvent()
    {
        interstitialAdReady = true;   
    }
    void InterstitialAdOpenedEvent()
    {
    }
#endregion

    public bool isRewardedVideoAvailable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }
    Action<bool> rewardedVideoCallBack;
    public void ShowRewarded(Action<bool> rewardedVideoCallBack)
    {
        // Stored before showing, because the result arrives later through the SDK events rather
        // than from showRewardedVideo.
        this.rewardedVideoCallBack = rewardedVideoCallBack;
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
             // With no video available the callback gets true at once, so the caller grants the
             // reward without a video being shown.
             rewardedVideoCallBack(true);
        }
    }

    //ShowIntersititialAd
    public bool ShowInterstitial()
    {
        // Three cases: not ready with no load pending requests a load and returns false; not ready
        // with a load pending only returns false; ready shows the ad and returns true. After a
        // load failure clears calledToLoaded, the next call starts a new load.
        if (!IronSource.Agent.isInterstitialReady() && !calledToLoaded )
        {
            instance.calledToLoaded = true;
            IronSource.Agent.loadInterstitial();
            return false;
        }
        else if (!IronSource.Agent.isInterstitialReady())
        {
            return false;
        }
        else
        {
            IronSource.Agent.showInterstitial();
            // The shown ad is used up, so clearing the flag lets the next call that finds nothing
            // ready request a fresh load.
            instance.calledToLoaded = false;
            interstitialAdReady = false;
            return true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
