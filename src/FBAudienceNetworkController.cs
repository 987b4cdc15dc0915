using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AudienceNetwork;

public class FBAudienceNetworkController : BaseController
{
    
    private static FBAudienceNetworkController adsController;
    

    public bool interstitialAdsOnBootup;

    private InterstitialAd interstitialAd;
    bool isLoaded;

    public string androidInterstitialId;
    public string iosInterstitialId;

    public static FBAudienceNetworkController SharedInstance()
    {
        return adsController;
    }

    /// <summary>
    /// The load starts before the singleton check, so a duplicate that is then destroyed has also
    /// begun a load.
    /// </summary>
    void Awake()
    {
        StartCoroutine(LoadInterstitial());
        if (adsController == null)
		{
			adsController = this;
			DontDestroyOnLoad(adsController);
		} 
		else if(adsController != this)
		{
			Destroy(gameObject);
			return;
		}

    }

    void Start() {
       
    }

    /// <summary>
    /// Builds a fresh interstitial and requests it; waiting one frame lets Awake finish first.
    /// </summary>
    IEnumerator LoadInterstitial()
    {
        yield return null;

        // Create the interstitial unit with a placement ID (generate your own on the Facebook app settings).
        // Use different ID for each ad placement in your game.
        string placementId = string.Empty;
#if UNITY_IOS
        placementId = iosInterstitialId;
#else
        placementId = androidInterstitialId;
#endif

        // The ad it replaces is released, and the new one is not showable until it loads.
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }
        isLoaded = false;
        interstitialAd = new InterstitialAd(placementId);

        // Register OnLoad, OnClose and Error callbacks
        interstitialAd.Register(gameObject);

        // Only a successful load makes the ad showable; a failed load leaves isLoaded false, so
        // callers fall back to the queue.
        interstitialAd.InterstitialAdDidLoad = delegate () {
            Debug.Log("Interstitial ad loaded.");
            isLoaded = true;
            
        };

        interstitialAd.InterstitialAdDidFailWithError = delegate (string error) {
            Debug.Log("Interstitial ad failed to load with error: " + error);
        };
        interstitialAd.InterstitialAdWillLogImpression = delegate () {
            Debug.Log("Interstitial ad logged impression.");
        };
        interstitialAd.InterstitialAdDidClick = delegate () {
            Debug.Log("Interstitial ad clicked.");
        };
        // Closing reloads the next ad, undoes the pause from ShowInterstitial and reports the
        // location stored when the ad was shown.
        interstitialAd.InterstitialAdDidClose = delegate () {



            StartCoroutine(LoadInterstitial());
            AdsService.SharedInstance().ResumeAudio();
            CallOnAdComplete(location.ToString());

        };

        // Initiate the request to load the ad.
        interstitialAd.LoadAd();
    }

    /// <summary>
    /// Checks isLoaded again after the frame ends and clears it after Show, so one loaded ad is
    /// shown at most once.
    /// </summary>
    IEnumerator ShowInterstitial()
    {

        yield return new WaitForEndOfFrame();

        if(isLoaded)
        {
            AdsService.SharedInstance().PauseAudio();
            interstitialAd.Show();
            isLoaded = false;
        }

    }

    void OnDestroy() {
        // Dispose of interstitial ad when the scene is destroyed
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }
        Debug.Log("InterstitialAdTest was destroyed!");
    }

    public override bool ShowStaticInterstitial(string location)
    {
        this.location = location;
        StartCoroutine(ShowInterstitial());
        return true;
    }
    public override bool ShowStaticInterstitialWithBackup(string location)
    {
        
        if (interstitialAd == null || !isLoaded)
        {
            CallOnProcessStaticQueue(location);
            return false;
        }

        this.location = location;
        StartCoroutine(ShowInterstitial());
        CallOnClearStaticQueue(location);
        return true;
    }

    /// <summary>
    /// All cache requests reload the single interstitial; the location is not used.
    /// </summary>
    public override void CacheStaticInterstitial(string location)
    {
        StartCoroutine(LoadInterstitial());
    }

    public override void CacheRewardVideo(string location)
    {
        StartCoroutine(LoadInterstitial());
    }

    public override void CacheVideo(string location)
    {
		StartCoroutine(LoadInterstitial());
    }

    

    /// <summary>
    /// Video and static requests share the same interstitial; the incentivized flag is only passed
    /// on to the fallback queue.
    /// </summary>
    public override bool PlayVideoWithBackup(string location, bool incentivized)
    {
		
        if (interstitialAd == null || !isLoaded)
        {
            CallOnProcessVideoQueue(location, incentivized);
            return false;
        }
		
		Debug.Log("FAN playing");
        this.location = location;
        StartCoroutine(ShowInterstitial());
        CallOnClearVideoQueue(location);
        return true;

    }
}
