using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ChartboostSDK;

public class ChartboostController : BaseController {


	public bool interstitialAdsOnBootup;

	private static ChartboostController adsController;
    
    void Awake()
	{
        if(adsController == null)
        {
            adsController = this;
            DontDestroyOnLoad(gameObject);
        } 
        else if(adsController != this)
        {
            Destroy(gameObject);
            return;
        }


    }

    void Start () {
		
	}


	public static ChartboostController SharedInstance()
    {
        return adsController;
    }

	#region Subscribe To Events
	// When this game object is active, subscribe to the following Chartboost events.
	void OnEnable()
	{
        // Ad-related callbacks
        Chartboost.didInitialize += didInitialize;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didCloseRewardedVideo += didCloseRewardVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}

    // Don't forget to unsubscribe when the game object becomes inactive!
	void OnDisable()
	{
        // Ad-related callbacks
        Chartboost.didInitialize -= didInitialize;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didCloseRewardedVideo -= didCloseRewardVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}
    #endregion

  
	public override void CacheVideo(string location)
    {
        StartCoroutine(CacheAfterEndofFrame(location));
    }

    public override bool PlayVideo(string location)
    {
        StartCoroutine(LoadInterstitial(CBLocation.locationFromName(location)));
        return true;
    }

    public override bool ShowStaticInterstitial(string location)
    {
        StartCoroutine(LoadInterstitial(CBLocation.locationFromName(location)));
        return true;
    }

    public override bool PlayVideoWithBackup(string location, bool incentivized)
    {
		Debug.Log("Chartboost PlayVideo");
        rewarded = false;
        if (incentivized)
        {
            if (!Chartboost.hasRewardedVideo(CBLocation.locationFromName(location)))
            {
                CallOnProcessVideoQueue(location, incentivized);
                return false;
            }

            StartCoroutine(LoadRewardInterstitial(CBLocation.locationFromName(location)));
            CallOnClearVideoQueue(location);
        }
        else
        {
            if (!Chartboost.hasInterstitial(CBLocation.locationFromName(location)))
            {
                CallOnProcessVideoQueue(location, incentivized);
                return false;
            }

            StartCoroutine(LoadInterstitial(CBLocation.locationFromName(location)));
            CallOnClearVideoQueue(location);
        }
        return true;

    }

    public override bool ShowStaticInterstitialWithBackup(string location)
    {
        if (!Chartboost.hasInterstitial(CBLocation.locationFromName(location)))
        {
            CallOnProcessStaticQueue(location);
            return false;
        }
        
        StartCoroutine(LoadInterstitial(CBLocation.locationFromName(location)));
        CallOnClearStaticQueue(location);
        return true;
    }



    private IEnumerator LoadInterstitial(CBLocation location)
    {
        yield return new WaitForSeconds(1f);
        Chartboost.showInterstitial(location);
    }

    private IEnumerator LoadRewardInterstitial(CBLocation location)
    {
        yield return new WaitForSeconds(1f);
        Chartboost.showRewardedVideo(location);
    }

    public override void CacheRewardVideo(string location)
    {
		StartCoroutine(CacheRewardVideoAfterEndofFrame(location));
    }

    public override void CacheStaticInterstitial(string location)
    {
        StartCoroutine(CacheAfterEndofFrame(location));
    }

    #region Coroutine CacheVideoAdAfterEndOfCurrentFrame
    // let the rendering finish before trying to cache an ad.  Helps avoid any hitches that would occur
    // in our main loop.
    IEnumerator CacheAfterEndofFrame(string location)
	{
        yield return null;

#if UNITY_EDITOR
        Debug.Log("ChartBoost starts caching Video ");
#endif
        Chartboost.cacheInterstitial(CBLocation.locationFromName(location));
    }


	IEnumerator CacheRewardVideoAfterEndofFrame(string location)
    {
        yield return null;

#if UNITY_EDITOR
        Debug.Log("ChartBoost starts caching Video ");
#endif
        Chartboost.cacheRewardedVideo(CBLocation.locationFromName(location));
    }
	#endregion

	#region Callbacks
	public void didInitialize(bool obj)
    {
#if UNITY_EDITOR
        Debug.Log("Chartboost initialized: " + obj);
#endif
        if (obj && interstitialAdsOnBootup)
		{
            if (PlayerPrefs.GetInt("removeads",0) == 0)
            {
                StartCoroutine(LoadInterstitial(CBLocation.locationFromName("GameOver")));
                CacheRewardVideo(AdsService.EARN_MORE_TIME);
            }

        }
    }

    public void didDisplayInterstitial(CBLocation location)
    {
#if UNITY_EDITOR
        Debug.Log(string.Format("didDisplayInterstitial {0}", location));
#endif
        CallOnAdOpening(location.ToString());
		
		AdsService.SharedInstance().PauseAudio();
    }

    public void didCacheInterstitial(CBLocation location)
    {
#if UNITY_EDITOR
        Debug.Log(string.Format("didCacheInterstitial {0}", location));
#endif
    }

    public void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log("didFailToLoadInterstitial : " + error.ToString());
    }

    private void didDismissInterstitial(CBLocation location)
    {
#if UNITY_EDITOR
        Debug.Log(string.Format("didDismissInterstitial: {0}", location.ToString()));
#endif

    }

    public void didCloseInterstitial(CBLocation location)
    {
#if UNITY_EDITOR
        Debug.Log(string.Format("didCloseInterstitial: {0}", location.ToString()));
#endif

        Chartboost.cacheInterstitial(location);
        
		AdsService.SharedInstance().ResumeAudio();
		
        CallOnAdComplete(location.ToString());
    }

    public void didCloseRewardVideo(CBLocation location)
    {
#if UNITY_EDITOR
        Debug.Log(string.Format("CloseReward: {0}", location.ToString()));
#endif
        Chartboost.cacheRewardedVideo(location);
        
		AdsService.SharedInstance().ResumeAudio();
		
        if (rewarded)
        {
            CallOnAdComplete(location.ToString());
        }
    }
    bool rewarded;
    public void didCompleteRewardedVideo(CBLocation location, int reward)
    {
#if UNITY_EDITOR
        Debug.Log(string.Format("Complete Reward: {0}", location.ToString()));
#endif
        rewarded = true;
    }


	#endregion


	void OnDestroy ()
	{
#if UNITY_EDITOR
        Debug.Log(string.Format("OnDestroy"));
#endif
    }
}
