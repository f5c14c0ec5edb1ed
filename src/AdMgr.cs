/*
 * Shows a bottom banner and rewarded video ads, and grants an in-game reward when a video is
 * watched to the end. Start loads the banner, registers the Maio event handlers and then starts
 * Maio. showVideoAd records the requested reward type in crntAdType, tries Maio first when the
 * device language is Japanese, and falls back to Unity Ads when Maio cannot show. Both networks
 * end a completed view in unityAdSuccess, which reads crntAdType to choose between money and
 * stones, so crntAdType must be set before either network reports a finished ad. Skips and
 * failures only write to the log.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class AdMgr : MonoBehaviour
{
    /// <summary>
    /// Single instance kept by Awake; any later AdMgr destroys its own GameObject, so Instance
    /// keeps pointing at the first one.
    /// </summary>
    private static AdMgr instance;
    public static AdMgr Instance
    {
        get { return instance; }
    }

    #region real ID
    private string Admob_Android_Banner = "ca-app-pub-0000000000000000/0000000000";

    private string Admob_iOS_Banner = "ca-app-pub-0000000000000000/0000000001";

    //製品版
    private string UnityAds_Android = "UNITY_ADS_ANDROID_GAME_ID";
    private string UnityAds_iOS = "UNITY_ADS_IOS_GAME_ID";
    private string INTEGRATION_ID = "rewardedVideo";

    private string Maio_Android_MEDIA_ID = "MAIO_ANDROID_MEDIA_ID";
    private string Maio_iOS_MEDIA_ID = "MAIO_IOS_MEDIA_ID";

    #endregion

    public BannerView bannerView;
    /// <summary>
    /// Reward type of the video currently requested; set at the start of showVideoAd and read only
    /// when a network reports a finished view.
    /// </summary>
    AdType crntAdType;
    public static int adWaitTime = 600;

    #region Unity Function
    private void Awake()
    {
        if (instance == null) instance = this;
        else
        {
            Destroy(this.gameObject);
        }
    }
    void Start()
    {
        // bannerView is created and loaded here, and showAdmobBanner calls Show and Hide on it.
        AdmobRequestBanner();
        initMaio();
    }

    //maio他使用するために
    private readonly Queue<Action> _mainQueue = new Queue<Action>();

    #endregion

    #region Admob
    private void AdmobRequestBanner()
    {
        string adId = "unexpected_platform";
        adId = Admob_Android_Banner;

        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(adId, AdSize.Banner, AdPosition.Bottom);
        // Load a banner ad.
        bannerView.LoadAd(createAdmobAdRequest());
    }

    /// <summary>
    /// Toggles the banner that Start loaded and shows a short on-screen notice through EntityMgr
    /// saying which way it went.
    /// </summary>
    public void showAdmobBanner(bool isActive)
    {
        if (isActive)
        {
            EntityMgr.Instance.createAlartText("show banner");
            bannerView.Show();
        }
        else
        {
            EntityMgr.Instance.createAlartText("hide banner");
            bannerView.Hide();
        }
    }

    private AdRequest createAdmobAdRequest()
    {
        // Create an empty ad request.
        return new AdRequest.Builder().Build();
    }


    //wrapper
    public bool showVideoAd(AdType aType)
    {
        // Stored first so the reward callback, which arrives later from the ad network, knows what
        // to grant.
        crntAdType = aType;
        var res = false;

        // Japanese-language devices try Maio first; any other language, or a Maio call that finds
        // no ad ready, goes to Unity Ads. The result is true only when one network actually
        // started an ad.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            res = showMaio();
        }

        if (!res)
        {
            res = showUnityAds();
        }

        return res;
    }
    #endregion

    #region Unity Ads
    private bool showUnityAds()
    {
        // Returns false without showing when no ad is ready for the placement, so showVideoAd
        // reports that no ad started.
        if (!Advertisement.IsReady(INTEGRATION_ID))
        {
            Debug.Log(string.Format("Ads not ready for zone '{0}'", INTEGRATION_ID));
            return false;
        }

        // The outcome arrives later through HandleShowResult, not as a return value of Show.
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(INTEGRATION_ID, options);
        return true;
    }
    void HandleShowResult(ShowResult result)
    {
        // Only Finished grants the reward; Skipped and Failed just log.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                unityAdSuccess();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                adSkipped();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                adFailed();
                break;
        }
    }

    #endregion

    #region Maio

    //やっとこ、メソッドの受け渡しですわ・・・・・・・・・・・・・・
    void initMaio()
    {
        // Handlers are attached before Maio.Start at the end of this method, so they are in place
        // when initialization events fire.
        Maio.OnInitialized += () =>
        {
            Debug.LogFormat("Maio.OnInitialized()");
        };

        Maio.OnChangedCanShow += (zoneId, newValue) =>
        {
            Debug.LogFormat("Maio.OnChangedCanShow('{0}', {1})", zoneId, newValue);
        };

        Maio.OnStartAd += (zoneId) =>
        {
            Debug.LogFormat("Maio.OnStartAd('{0}')", zoneId);
        };

        // The reward is granted only when skipped is false.
        Maio.OnFinishedAd += (zoneId, playtime, skipped, rewardParam) =>
        {
            Debug.LogFormat("Maio.OnFinishedAd('{0}', {1}, {2}, '{3}')", zoneId, playtime, skipped, rewardParam);

            if (!skipped)
            {
                maioSuccess();
            }
        };

        Maio.OnClickedAd += (zoneId) =>
        {
            Debug.LogFormat("Maio.OnClickedAd('{0}')", zoneId);
        };

        Maio.OnClosedAd += (zoneId) =>
        {
            adSkipped();
            Debug.LogFormat("Maio.OnClosedAd('{0}')", zoneId);
        };

        Maio.OnFailed += (zoneId, reason) =>
        {
            adFailed();
            Debug.LogFormat("Maio.OnFailed({0}, {1})", zoneId == null ? "null" : "'" + zoneId + "'", reason);

        };

        //initialize
        Maio.Start(Maio_Android_MEDIA_ID);
    }

    private bool showMaio()
    {
        // When CanShow is false this returns false, and showVideoAd moves on to Unity Ads.
        if (Maio.CanShow())
        {
            Maio.Show();
            return true;
        }

        return false;
    }


    //--Callback--
    void unityAdSuccess()
    {
        // Money credits calcAdMoney; stone credits calcAdStone as the iap_free stone kind; any
        // other type grants nothing.
        switch (crntAdType)
        {
            case AdType.money:
                DataMgr.Instance.setMoney(DataMgr.Instance.calcAdMoney(), true);
                break;
            case AdType.stone:
                DataMgr.Instance.setStone((int)StoneType.iap_free, DataMgr.Instance.calcAdStone(), true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maio rewards take the same path as Unity Ads rewards.
    /// </summary>
    void maioSuccess()
    {
        unityAdSuccess();
    }

    void adSkipped()
    {
        Debug.Log("ad skipped");
    }
    void adFailed()
    {
        Debug.Log("ad failed");
    }

    #endregion

    //### Utility ###
    private bool tCheckInternet()
    {
        // Online when reachable by carrier data or by local network; NotReachable, and any value
        // not listed, gives false.
        var online = false;
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                {
                    online = false;
                    break;
                }
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                {
                    online = true;
                    break;
                }
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                {
                    online = true;
                    break;
                }
        }
        return online;
    }
}
