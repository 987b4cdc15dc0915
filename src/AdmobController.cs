using UnityEngine;
using System.Collections;
using admob;

/// <summary>
/// Admob-backed ad network. Reports show, close and queue outcomes to AdsService through the
/// BaseController events, and falls back to the next network when nothing is loaded.
/// </summary>
public class AdmobController : BaseController
{
    private static AdmobController adsController;

    public bool bannerAdsOnBootup = false;
    public bool interstitialAdsOnBootup = false;
    public bool bannerAtTop = false;

    public string androidInterstitialId;
    public string androidBannerId;
    public string iosInterstitialId;
    public string iosRewardVideoId;
    public string androidRewardVideoId;
    public string iosBannerId;

    private bool rewarded = false;
    private bool caching = false;
    private Admob ad;
    private readonly object lockBlock = new object();
    private string rewardVideoId;

    public static AdmobController SharedInstance()
    {
        return adsController;
    }

    void Awake()
    {
        // First instance wins and survives scene loads; any later copy destroys itself so only one
        // set of Admob handlers is ever attached.
        if (adsController == null)
        {
            adsController = this;
            DontDestroyOnLoad(gameObject);

            StartCoroutine(InitAdmob());

        }
        else if (adsController != this)
        {
            Destroy(gameObject);
            return;
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    IEnumerator InitAdmob()
    {
#if UNITY_IOS
        string adUnitId = iosBannerId;
        string interstitialAdUnitId = iosInterstitialId;
        rewardVideoId = iosRewardVideoId;
#else
        string adUnitId = androidBannerId;
        string interstitialAdUnitId = androidInterstitialId;
        rewardVideoId = androidRewardVideoId;
#endif

        ad = Admob.Instance();

        ad.interstitialEventHandler += onInterstitialEvent;
        ad.rewardedVideoEventHandler += onRewardedVideoEvent;

        ad.initAdmob(adUnitId, interstitialAdUnitId);
        ad.setTesting(false);
        // One-second gaps between init, banner, interstitial load and rewarded load stagger the
        // plugin calls.
        yield return new WaitForSeconds(1.0f);

        // A stored "removeads" value of 1 suppresses the bootup banner; 0 or a missing key shows
        // it.
        if (PlayerPrefs.GetInt("removeads", 0) == 0 && bannerAdsOnBootup)
        {
            if (bannerAtTop)
            {
                ad.showBannerRelative(AdSize.SmartBanner, AdPosition.TOP_CENTER, 0, "defaultBanner");
            }
            else
            {
                ad.showBannerRelative(AdSize.SmartBanner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
            }
        }

        yield return new WaitForSeconds(1.0f);

        ad.loadInterstitial();

        yield return new WaitForSeconds(1.0f);

        ad.loadRewardedVideo(rewardVideoId);

    }

    private void onInterstitialEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
        if (eventName == AdmobEvent.onAdLoaded)
        {
            // Bootup interstitial is shown once, on the first load only; the flag is cleared so
            // later loads just cache.
            if (interstitialAdsOnBootup)
            {
                ad.showInterstitial();
                interstitialAdsOnBootup = false;
            }
        }
        else if (eventName == AdmobEvent.onAdClosed)
        {
            // Reload on close so the next request finds an interstitial ready.
            ad.loadInterstitial();
            AdsService.SharedInstance().ResumeAudio();
            // location is the value set by the most recent show call.
            AdsService.SharedInstance().OnAdmobComplete(location);
        }
        else if (eventName == AdmobEvent.onAdOpened)
        {
            CallOnAdOpening(location);
            AdsService.SharedInstance().PauseAudio();
        }
    }

    private void onRewardedVideoEvent(string eventName, string msg)
    {
        Debug.Log("reward handler onAdmobEvent---" + eventName + "   " + msg);
        if (eventName == AdmobEvent.onAdClosed)
        {
            // Reload before granting so the next rewarded request has a video queued.
            ad.loadRewardedVideo(rewardVideoId);
            // The reward goes out only if onRewarded fired before close; closing early grants
            // nothing.
            if (rewarded)
            {
                MainThreadCall();
            }
        }
        else if (eventName == AdmobEvent.onRewardedVideoStarted)
        {

        }
        else if (eventName == AdmobEvent.onRewarded)
        {
            // Set here and read on close; PlayVideoWithBackup resets it to false before each
            // rewarded show.
            rewarded = true;
        }
    }

    /// <summary>
    /// Waits one frame, then reports completion, which grants the reward for location.
    /// </summary>
    public IEnumerator ThisWillBeExecutedOnTheMainThread()
    {
        Debug.Log("This is executed from the main thread");
        yield return null;
        AdsService.SharedInstance().OnAdmobVideoComplete(location);
    }

    public void MainThreadCall()
    {
        // Plugin callbacks may arrive off the Unity main thread, so the completion is routed
        // through the dispatcher.
        UnityMainThreadDispatcher.Instance().Enqueue(ThisWillBeExecutedOnTheMainThread());
    }

    public override bool ShowStaticInterstitial(string location)
    {
        if (!ad.isInterstitialReady())
        {
            return false;
        }
        this.location = location;
        ad.showInterstitial();
        return true;
    }

    public override bool ShowStaticInterstitialWithBackup(string location)
    {
        if (!ad.isInterstitialReady())
        {
            // Not ready: hand control back to AdsService to try the next network in the static
            // queue.
            CallOnProcessStaticQueue(location);
            return false;
        }
        this.location = location;
        ad.showInterstitial();
        // Clearing refills the queue and marks ads as running.
        CallOnClearStaticQueue(location);   //When we show, clear the queue so it wont trigger when ad closed
        return true;
    }

    public void HideBanner()
    {
        ad.removeBanner("defaultBanner");
    }

    public void DestroyBanner()
    {
        if (ad != null)
        {
            ad.removeBanner("defaultBanner");
        }
    }

    public void RepositionBanner(bool bannerAtTop)
    {
        // Remove first so repositioning never leaves two banners under the same name.
        DestroyBanner();
        if (ad != null)
        {
            if (bannerAtTop)
            {
                ad.showBannerRelative(AdSize.SmartBanner, AdPosition.TOP_CENTER, 0, "defaultBanner");
            }
            else
            {
                ad.showBannerRelative(AdSize.SmartBanner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
            }
        }
    }

    public override void CacheStaticInterstitial(string location)
    {
        ad.loadInterstitial();
    }

    public override void CacheVideo(string location)
    {
        // The non-rewarded video path shows an interstitial, so that is what is cached.
        ad.loadInterstitial();
    }


    public override void CacheRewardVideo(string location)
    {
        ad.loadRewardedVideo(rewardVideoId);
    }

    public override bool PlayVideo(string location)
    {
        if (!ad.isInterstitialReady())
        {
            return false;
        }
        this.location = location;
        ad.showInterstitial();
        return true;
    }

    public override bool PlayVideoWithBackup(string location, bool incentivized)
    {
        Debug.Log("PlayVideoWithBackup");
        this.location = location;
        if (incentivized)
        {
            // Reset before the show so a reward from an earlier video cannot carry over.
            rewarded = false;
            if (!ad.isRewardedVideoReady())
            {
                CallOnProcessVideoQueue(location, incentivized);  //Do backup logic (show another ad in the queue)
                return false;
            }
            // Admob show video
            ad.showRewardedVideo();
        }
        else
        {
            if (!ad.isInterstitialReady())
            {
                CallOnProcessVideoQueue(location, incentivized);  //Do backup logic (show another ad in the queue)
                return false;
            }
            // Admob show video
            ad.showInterstitial();
        }
        // Reached only when an ad was shown; clearing stops the fallback chain.
        CallOnClearVideoQueue(location);   //When we show, clear the queue so it wont trigger when ad closed
        return true;
    }

    void OnDestroy()
    {
    }
}
