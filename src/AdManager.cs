using GoogleMobileAds.Api;

using UnityEngine;
using UnityEngine.Advertisements;

using System;
using System.Collections;
using System.Collections.Generic;




using InMobiAds.Api;
using SA.Pattern;




public class AdManager : MonoBehaviour
{
    public static string admobAppId = "YOUR_ADMOB_APP_ID";
    public static string admobRewardVideoId = "YOUR_ADMOB_REWARDED_VIDEO_ID";
    public static string admobInterstisialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static bool IsAdmobInterstitialAdReady = false;
    public static bool IsAdmobRewardVideoReady = false;


    public RewardedVideoAd inMobiRewardedVideoAd;
    RewardBasedVideoAd admobRewardBasedVideo;
    InterstitialAd admobInterstitialAd;


    [SerializeField]
    private string AndroidUnityAdsGameID = "YOUR_ANDROID_UNITY_ADS_GAME_ID";
    [SerializeField]
    private string iOSUnityAdsGameID = "YOUR_IOS_UNITY_ADS_GAME_ID";






    void Awake()
    {
        admobAppId = "YOUR_ADMOB_APP_ID";
        admobRewardVideoId = "YOUR_ADMOB_REWARDED_VIDEO_ID";
        admobInterstisialId = "YOUR_ADMOB_INTERSTITIAL_ID";
#if UNITY_IOS
        Advertisement.Initialize(iOSUnityAdsGameID, Debug.isDebugBuild);
#else
        Advertisement.Initialize(AndroidUnityAdsGameID, Debug.isDebugBuild);
#endif
        initializeInMobiAds();
    }
    // Use this for initialization
    void Start()
    {


        SetupOfficialAdmobAds();
        InMobiRequestRewardBasedVideo();

    }

    // The reward-based video is one object for the whole app: a later scene's AdManager alone is rewarded.
    void OnDestroy()
    {
        RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed -= HandleRewardBasedVideoClosed;
    }



    public bool IsLoadedRewardVideo(string zone = "")
    {

        if (inMobiRewardedVideoAd != null && inMobiRewardedVideoAd.isReady())
        {
            return true;
        }

        if (admobRewardBasedVideo != null && admobRewardBasedVideo.IsLoaded())
        {
            print("admobRewardBasedVideo.IsLoaded()=true");
            return true;
        }





        if (string.Equals(zone, string.Empty))
            zone = null;

        if (Advertisement.IsReady(zone))
        {
            return true;
        }





        return false;

    }


    public void ShowAd(string zone = "")
    {
        if (inMobiRewardedVideoAd != null && inMobiRewardedVideoAd.isReady())
        {
            InMobiShowRewardBasedVideo();
            print("Show Inmobi admobRewardBasedVideo.IsLoaded()=true");



        }
        else
        if (admobRewardBasedVideo != null && admobRewardBasedVideo.IsLoaded())
        {
            print("Show Admob admobRewardBasedVideo.IsLoaded()=true");
            admobRewardBasedVideo.Show();
        }
        else
        {
            print("Show unity admobRewardBasedVideo.IsLoaded()=true");
            StartCoroutine(WaitForAd());
            if (string.Equals(zone, string.Empty))
                zone = null;


            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackhandler;
            if (Advertisement.IsReady(zone))
            {
                Advertisement.Show(zone, options);


            }
        }
    }

    void initializeInMobiAds()
    {
        InMobiPlugin inMobiPlugin = new InMobiPlugin("YOUR_INMOBI_ACCOUNT_ID");
    }


    private void InMobiRequestRewardBasedVideo()
    {
        string RewardvideoplacementId = "YOUR_INMOBI_PLACEMENT_ID";

        inMobiRewardedVideoAd = new RewardedVideoAd(RewardvideoplacementId);

        inMobiRewardedVideoAd.OnAdLoadSucceeded += HandleOnInMobiAdLoadSucceeded;
        inMobiRewardedVideoAd.OnAdLoadFailed += HandleInMobiAdLoadFailed;
        inMobiRewardedVideoAd.OnAdDisplayed += HandleInMobiAdDisplayed;
        inMobiRewardedVideoAd.OnAdDismissed += HandleInMobiAdDismissed;
        inMobiRewardedVideoAd.OnAdInteraction += HandleInMobiAdInteraction;
        inMobiRewardedVideoAd.OnUserLeftApplication += HandleInMobiUserLeftApplication;
        inMobiRewardedVideoAd.OnAdReceived += HandleInMobiAdReceived;
        inMobiRewardedVideoAd.OnAdDisplayFailed += HandleInMobiAdDisplayFailed;
        inMobiRewardedVideoAd.OnAdWillDisplay += HandleInMobiAdWillDisplay;
        inMobiRewardedVideoAd.OnAdRewardActionCompleted += HandleInMobiRewardActionCompleted;
        // Load the rewarded video ad.
        inMobiRewardedVideoAd.LoadAd();
    }

    private void InMobiShowRewardBasedVideo()
    {
        if (inMobiRewardedVideoAd.isReady())
        {
            inMobiRewardedVideoAd.Show();
        }
        else
        {
            print("Rewarded video ad is not ready yet");
        }
    }

    public void HandleOnInMobiAdLoadSucceeded(object sender, EventArgs args)
    {
        print("InMobi HandleOnAdLoadSucceded event received");
    }

    public void HandleInMobiAdLoadFailed(object sender, AdLoadFailedEventArgs args)
    {
        print("InMobi HandleAdLoadFailed event received with message: " + args.Error);

    }

    public void HandleInMobiAdDisplayed(object sender, EventArgs args)
    {
        print("InMobi HandleAdDisplayed event received");
    }

    public void HandleInMobiAdDismissed(object sender, EventArgs args)
    {
        print("InMobi HandleAdDismissed event received");
        inMobiRewardedVideoAd.LoadAd();
    }

    public void HandleInMobiAdInteraction(object sender, AdInteractionEventArgs args)
    {
        print("InMobi HandleAdDismissed event received " + args.Message);
    }

    public void HandleInMobiUserLeftApplication(object sender, EventArgs args)
    {
        print("InMobi HandleUserLeftApplication event received");
        GameController.Instance.RetryGamePlay();
    }

    public void HandleInMobiAdReceived(object sender, EventArgs args)
    {
        print("InMobi HandleAdReceived event received");
    }

    public void HandleInMobiAdWillDisplay(object sender, EventArgs args)
    {
        print("InMobi HandleAdWillDisplay event received with message: ");
    }
    public void HandleInMobiAdDisplayFailed(object sender, EventArgs args)
    {
        print("InMobi HandleAdDisplayFailed event received");
        GameController.Instance.RetryGamePlay();
    }

    public void HandleInMobiRewardActionCompleted(object sender, AdRewardActionCompletedEventArgs args)
    {
        print("InMobi HandleRewardActionCompleted event received for " + args.Rewards);
        GameController.Instance.RebirthPersonByReward();
    }


    //***************************************Unity ADS BEGIN***************

    public bool IsReadyAds(string zone = "")
    {
        if (string.Equals(zone, string.Empty))
            zone = null;

        if (Advertisement.IsReady(zone))
        {
            return true;
        }
        return false;
    }



    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Unity Ad Finished. Rewarding player...");
                GameController.Instance.RebirthPersonByReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("Unity Ad skipped. Son, I am dissapointed in you");
                GameController.Instance.RetryGamePlay();
                break;
            case ShowResult.Failed:
                Debug.Log("Unity I swear this has never happened to me before");
                GameController.Instance.RetryGamePlay();

                break;
        }
    }


    IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }

    //***************************************Unity ADS END***************


    //***************************************NATIVE Admob with AdmobPlugin ADS BEGIN***************


    void SetupNativeAndroidlAdmobAds()
    {
        print("Startings ads components");
        AndroidAdMobController.Instance.LoadRewardedVideo();
        AndroidAdMobController.Instance.OnRewardedVideoLoaded += OnAdmobRewardLoaded;
        AndroidAdMobController.Instance.OnRewardedVideoAdOpened += OnAdmobRewardOpened;
        AndroidAdMobController.Instance.OnRewardedVideoAdClosed += OnAdmobRewardClosed;
        AndroidAdMobController.Instance.OnRewarded += OnAdmobRewarded;
    }




    void OnAdmobRewardLoaded()
    {
        Debug.Log("Rewarded video OnAdmobRewardLoaded");

    }
    void OnAdmobRewardOpened()
    {
        Debug.Log("Rewarded video OnAdmobRewardOpened");
        IsAdmobRewardVideoReady = false;
        AndroidAdMobController.Instance.LoadRewardedVideo();

    }
    void OnAdmobRewardClosed()
    {
        Debug.Log("Rewarded video OnAdmobRewardClosed");
        if (PersonController.Lives <= 0)
        {
            IsAdmobRewardVideoReady = false;
            AndroidAdMobController.Instance.LoadRewardedVideo();

            GameController.Instance.RetryGamePlay();
        }
    }
    void OnAdmobRewarded(string rawData, int rawDataValue)
    {

        Debug.Log("Rewarded video OnAdmobRewarded");
        Debug.Log("Rewarded video with data {}" + rawData + "  value=" + rawDataValue);
        IsAdmobRewardVideoReady = true;
        AndroidAdMobController.Instance.LoadRewardedVideo();
        GameController.Instance.RebirthPersonByReward();

    }



    //***************************************NATIVE Admob with AdmobPlugin ADS END***************
    //***************************************Admob with Official ADS BEGIN***************

    void SetupOfficialAdmobAds()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(admobAppId);
        AdmobSetInterStitialAds();
        // Get singleton reward based video ad reference.
        admobRewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        admobRewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        admobRewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        admobRewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        admobRewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        admobRewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        admobRewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        admobRewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        RequestRewardBasedVideo();

    }

    void AdmobSetInterStitialAds()
    {
        // Create an interstitial.
        admobInterstitialAd = new InterstitialAd(admobInterstisialId);
        // Register for ad events.
        admobInterstitialAd.OnAdLoaded += HandleOnOfficialAdmobAdLoaded;
        admobInterstitialAd.OnAdFailedToLoad += HandleOnOfficialAdmobAdFailedToLoad;
        admobInterstitialAd.OnAdOpening += HandleOnOfficialAdmobAdOpened;
        admobInterstitialAd.OnAdClosed += HandleOnOfficialAdmobAdClosed;
        admobInterstitialAd.OnAdLeavingApplication += HandleOnOfficialAdmobAdLeavingApplication;
    }

    public void RequestAdmobInterstitalAds()
    {
        AdRequest request = new AdRequest.Builder().Build();
        admobInterstitialAd.LoadAd(request);

    }

    bool IsAdmobInterstitialLoaded()
    {
        if (admobInterstitialAd == null) { return false; }
        return admobInterstitialAd.IsLoaded();

    }




    void ShowAdmobInterstitialAd()
    {
        if (IsAdmobInterstitialLoaded() == true)
        {
            admobInterstitialAd.Show();
        }

    }

    public bool IsInterstitialLoaded()
    {
        if (admobInterstitialAd == null) { return false; }
        return admobInterstitialAd.IsLoaded();

    }



    public void ShowInterstitialAd()
    {
        if (IsAdmobInterstitialLoaded() == true)
        {
            admobInterstitialAd.Show();
        }
        else
        {
            print("no Interstitila adds available");
        }

    }

    public void HandleOnOfficialAdmobAdLoaded(object sender, EventArgs args)
    {
        print("HandleOnOfficialAdmobAdLoaded event received");
    }

    public void HandleOnOfficialAdmobAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleOnOfficialAdmobAdFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleOnOfficialAdmobAdOpened(object sender, EventArgs args)
    {
        print("HandleOnOfficialAdmobAdOpened event received");
    }

    public void HandleOnOfficialAdmobAdClosed(object sender, EventArgs args)
    {
        print("HandleOnOfficialAdmobAdClosed event received");
        RequestAdmobInterstitalAds();
    }

    public void HandleOnOfficialAdmobAdLeavingApplication(object sender, EventArgs args)
    {
        print("HandleOnOfficialAdmobAdLeavingApplication event received");
    }


    void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();



        admobRewardBasedVideo.LoadAd(request, admobRewardVideoId);

    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");


    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
        RequestRewardBasedVideo();
        if (PersonController.Lives <= 0)
        {
            GameController.Instance.RetryGamePlay();
        }

    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
        GameController.Instance.RebirthPersonByReward();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
    //***************************************Admob with Official ADS END***************

    //***************************************Admob with PLug ADS END***************
    void OnInterstisialsLoaded()
    {
        IsAdmobInterstitialAdReady = true;
    }
    void OnInterstisialsOpened()
    {
        IsAdmobInterstitialAdReady = false;
        AndroidAdMobController.Instance.LoadInterstitialAd();
    }
    void OnInterstisialsClosed()
    {
        IsAdmobInterstitialAdReady = false;
        AndroidAdMobController.Instance.LoadInterstitialAd();
    }



}
