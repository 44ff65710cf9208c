/*
 * Keeps one persistent object across scene loads that caps the frame rate, holds score fields and
 * a random ad-spacing count, loads the saved high score, and starts the Facebook and GameAnalytics
 * SDKs.
 */
using UnityEngine;
using Facebook.Unity;
using System;

public class BetweenLevelsScript : MonoBehaviour
{
    public int GameScore;
    public int HighScore;
    public int waitBetweenAdsCount;

    System.Random randomObject;
    public static BetweenLevelsScript store;
    private static InitDelegate ba;

    #region
    void Awake()
    {
        if (store == null)
        {
            Application.targetFrameRate = 60;
            // vSync is turned off so the targetFrameRate of 60 takes effect.
            QualitySettings.vSyncCount = 0;
            GameObject.DontDestroyOnLoad(gameObject);
            randomObject = new System.Random();
            store = this;
            store.HighScore = PlayerPrefs.GetInt("HighScore");
            // Next excludes its upper bound, so this is 2 or 3.
            store.waitBetweenAdsCount = randomObject.Next(2, 4);
            //Facebook.InitFBsdk
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                
                // Activation and the event wait for Init's callback, since the SDK cannot be used
                // before initialization finishes.
                FB.Init(() => {
                    FB.ActivateApp();
                    FB.LogAppEvent("test");
                   });
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        GameAnalyticsSDK.GameAnalytics.Initialize();
      

    }
    #endregion
    // Update is called once per frame
    void Update()
    {

    }
}
