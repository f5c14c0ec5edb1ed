// Stand-in for the ad SDKs (Google Mobile Ads banner, Unity Ads, maio): no ads; Unity Ads reports every video Finished, maio never can show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        /// <summary>
        /// Loads nothing here, whereas Google Mobile Ads requests a banner from the network.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            // This only logs, while the Google Mobile Ads banner would appear on screen.
            Debug.Log("banner shown");
        }

        public void Hide()
        {
            Debug.Log("banner hidden");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            // This stub always answers true, while Unity Ads answers true only once the placement
            // has content ready to show.
            return true;
        }

        // No video is shown: the result comes back Finished at once.
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("unity ad shown: " + placementId);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Finished);
            }
        }
    }
}

public static class Maio
{
    public enum FailReason { Unknown }

#pragma warning disable CS0414 // only raised by a real SDK
    public static event Action OnInitialized;
    public static event Action<string, bool> OnChangedCanShow;
    public static event Action<string> OnStartAd;
    public static event Action<string, int, bool, string> OnFinishedAd;
    public static event Action<string> OnClickedAd;
    public static event Action<string> OnClosedAd;
    public static event Action<string, FailReason> OnFailed;
#pragma warning restore CS0414

    // The events are static, so handlers from earlier scenes or tests are dropped on reset.
    static Maio()
    {
        EngineLoop.resetting += () =>
        {
            OnInitialized = null;
            OnChangedCanShow = null;
            OnStartAd = null;
            OnFinishedAd = null;
            OnClickedAd = null;
            OnClosedAd = null;
            OnFailed = null;
        };
    }

    public static void Start(string mediaId)
    {
        if (OnInitialized != null)
        {
            OnInitialized();
        }
    }

    public static bool CanShow()
    {
        return false;
    }

    public static void Show()
    {
    }
}
