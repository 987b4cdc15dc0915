/*
 * Chooses which ad network shows each video or static interstitial by walking priority-ordered
 * queues of controllers, and turns a finished ad into its in-game effect. A show request first
 * checks connectivity, the removeads preference and a busy flag, then dequeues the first
 * controller. A controller that cannot show raises OnProcessVideoQueue or OnProcessStaticQueue,
 * which re-enters this class and tries the next one. A controller that does show raises a clear
 * event, which refills the queue and marks ads as running. A coroutine re-caches the networks that
 * failed, one at a time, and only then drops the busy flag. Completion events from every
 * controller end in UnlockOnAdComplete, which resumes audio and grants the reward for the
 * location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AdsService : MonoBehaviour
{
    public static event Action<string> onVideoWatched;

    /// <summary>
    /// Location keys are passed through the controllers and come back on completion.
    /// UnlockOnAdComplete acts on these two; any other value only resumes audio and clears
    /// adsRunning.
    /// </summary>
    public static string EARN_MORE_TIME = "EARN_MORE_TIME";
    public static string CONTINUE_BY_VIDEO = "CONTINUE_BY_VIDEO";

    public static string NON_REWARD_VIDEO = "NON_REWARD_VIDEO";
    public static string NON_REWARD_STATIC = "NON_REWARD_STATIC";
    private static AdsService adsService;

    private bool bootup = false;
    /// <summary>
    /// Set true when a controller raises a clear event after showing, and false when the queue runs
    /// dry or an ad completes. The public show methods return its value at the end of the
    /// synchronous chain.
    /// </summary>
    private bool adsRunning = false;
    /// <summary>
    /// Holds the value of adsRunning taken when the app is paused. On resume it is read so that the
    /// soft-bootup interstitial is skipped if an ad was what paused the app.
    /// </summary>
    private bool videoPlaying;


    public VungleController vungleController;
    public ChartboostController chartboostController;
    public AdmobController admobController;
    public FBAudienceNetworkController fbAudienceNetworkController;

    /// <summary>
    /// Holds the controllers in priority order for the current request; the constructor argument is
    /// only a starting capacity. Each attempt dequeues one controller, so the queue shrinks as
    /// networks decline and is rebuilt when it empties or an ad shows.
    /// </summary>
    private Queue<BaseController> videoAdsQueue = new Queue<BaseController>(4);
    /// <summary>
    /// Set at the first dequeue of a request and cleared only when the matching post-process
    /// coroutine finishes re-caching. New requests of that kind are refused meanwhile.
    /// </summary>
    private bool processingStaticQueue;
    private bool processingVideoQueue;
    private Queue<BaseController> staticAdsQueue = new Queue<BaseController>(3);

    /// <summary>
    /// Network order set in the Inspector and read by the Populate methods. RefreshAdsPriorities
    /// replaces only the video array.
    /// </summary>
    public AdNetwork[] adNetworkPriorityVideo;
    public AdNetwork[] adNetworkPriorityStatic;
    /// <summary>
    /// Controllers that declined during the current request. The process methods fill it and the
    /// post-process coroutines drain it; each public request starts a new list.
    /// </summary>
    private List<BaseController> failedVideoAdNetworks;
    private List<BaseController> failedStaticAdNetworks;

    public bool PauseGameForAds
    {
        get;
        set;
    }

    /// <summary>
    /// Returns the instance kept by Awake, or null before any Awake has run.
    /// </summary>
    public static AdsService SharedInstance()
    {
        return adsService;
    }

    void Awake()
    {
        // The first instance wins and survives scene loads. Any later copy destroys itself, so
        // only one set of event handlers is ever attached to the controllers.
        if (adsService == null)
        {
            adsService = this;
            DontDestroyOnLoad(gameObject);

        }
        else if (adsService != this)
        {
            Destroy(gameObject);
            return;
        }
        bootup = true;
    }
    // Use this for initialization
    void Start()
    {
        // Each of the four controllers has all six BaseController events wired here. A
        // controller's fallback or clear call therefore re-enters the queue logic of this class.
        vungleController.OnClearStaticQueue += OnClearStaticQueue;
        vungleController.OnAdComplete += OnVungleComplete;
        vungleController.OnAdOpening += OnVungleOpening;
        vungleController.OnProcessVideoQueue += OnProcessVideoQueue;
        vungleController.OnProcessStaticQueue += OnProcessStaticQueue;
        vungleController.OnClearVideoQueue += OnClearVideoQueue;


        chartboostController.OnClearStaticQueue += OnClearStaticQueue;
        chartboostController.OnAdComplete += OnChartboostComplete;
        chartboostController.OnAdOpening += OnChartboostOpening;
        chartboostController.OnProcessVideoQueue += OnProcessVideoQueue;
        chartboostController.OnClearVideoQueue += OnClearVideoQueue;
        chartboostController.OnProcessStaticQueue += OnProcessStaticQueue;


        admobController.OnClearStaticQueue += OnClearStaticQueue;
        admobController.OnProcessStaticQueue += OnProcessStaticQueue;
        admobController.OnClearVideoQueue += OnClearVideoQueue;
        admobController.OnAdComplete += OnAdmobComplete;
        admobController.OnAdOpening += OnAdmobOpening;
        admobController.OnProcessVideoQueue += OnProcessVideoQueue;

        fbAudienceNetworkController.OnProcessVideoQueue += OnProcessVideoQueue;
        fbAudienceNetworkController.OnClearVideoQueue += OnClearVideoQueue;
        fbAudienceNetworkController.OnProcessStaticQueue += OnProcessStaticQueue;
        fbAudienceNetworkController.OnClearStaticQueue += OnClearStaticQueue;
        fbAudienceNetworkController.OnAdComplete += OnFBComplete;
        fbAudienceNetworkController.OnAdOpening += OnFbOpening;


        //Populate default value if initial request is not completed
        PopulateVideoQueue();
        PopulateStaticQueue();
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public void OnProcessVideoQueue(string location, bool incentivized)
    {
        // An empty queue means every network in the chain declined. The queue is refilled for the
        // next request and adsRunning is set false, which the caller then returns.
        if (videoAdsQueue.Count == 0)
        {
            PopulateVideoQueue();
            SetAdsRunning(false);
            return;
        }
        processingVideoQueue = true;
        // The head controller is asked to show. If it cannot, it raises OnProcessVideoQueue
        // itself, re-entering this method with the next controller before control returns here.
        // Failures are therefore appended in reverse order of trying.
        BaseController baseController = videoAdsQueue.Dequeue();
        bool retVal = baseController.PlayVideoWithBackup(location, incentivized);
        if (!retVal)
        {
            failedVideoAdNetworks.Add(baseController);
        }
    }

    /// <summary>
    /// The same one-step chain as OnProcessVideoQueue, for static interstitials through
    /// ShowStaticInterstitialWithBackup.
    /// </summary>
    public void OnProcessStaticQueue(string location)
    {
        if (staticAdsQueue.Count == 0)
        {
            PopulateStaticQueue();
            SetAdsRunning(false);
            return;
        }
        processingStaticQueue = true;
        BaseController baseController = staticAdsQueue.Dequeue();
        bool retVal = baseController.ShowStaticInterstitialWithBackup(location);
        if (!retVal)
        {
            failedStaticAdNetworks.Add(baseController);
        }
    }

    /// <summary>
    /// Raised by the controller that just showed. It discards the remaining fallbacks so no other
    /// network tries to show, refills the queue from the priority list and marks ads running.
    /// </summary>
    public void OnClearVideoQueue(string location)
    {
        videoAdsQueue.Clear();
        PopulateVideoQueue();
        SetAdsRunning(true);
    }

    public void OnClearStaticQueue(string location)
    {
        staticAdsQueue.Clear();
        PopulateStaticQueue();
        SetAdsRunning(true);
    }


    /// <summary>
    /// Builds a new video priority array from order-to-name pairs. Keys are used as array indexes,
    /// so they must run from 0 to Count-1; any other key throws. Names must match exactly, and an
    /// unknown name leaves its slot at the enum's default value. For example, {0:"Fan", 1:"Admob"}
    /// gives [FBAUDIENCE_NETWORK, ADMOB].
    /// </summary>
    public void RefreshAdsPriorities(Dictionary<int, string> priorities)
    {
        AdNetwork[] networks = new AdNetwork[priorities.Count];
        foreach (int order in priorities.Keys)
        {
            if (priorities.ContainsKey(order))
            {
                string network = priorities[order];
                if ("Admob".Equals(network))
                {
                    networks[order] = AdNetwork.ADMOB;
                }
                else if ("Chartboost".Equals(network))
                {
                    networks[order] = AdNetwork.CHARTBOOST;
                }
                else if ("Vungle".Equals(network))
                {
                    networks[order] = AdNetwork.VUNGLE;
                }
                else if ("UnityAds".Equals(network))
                {
                    networks[order] = AdNetwork.UNITY_ADS;
                }
                else if ("Fan".Equals(network))
                {
                    networks[order] = AdNetwork.FBAUDIENCE_NETWORK;
                }
            }
        }
        adNetworkPriorityVideo = networks;
    }

    private void PopulateVideoQueue()
    {
        // Appends controllers in priority order. UNITY_ADS and any other unmatched value add
        // nothing, so they drop out of the chain. Every caller here runs it on an empty queue, so
        // no entries are repeated.
        foreach (AdNetwork network in adNetworkPriorityVideo)
        {
            if (AdNetwork.VUNGLE == network)
            {
                videoAdsQueue.Enqueue(vungleController);
            }
            else if (AdNetwork.CHARTBOOST == network)
            {
                videoAdsQueue.Enqueue(chartboostController);
            }
            else if (AdNetwork.ADMOB == network)
            {
                videoAdsQueue.Enqueue(admobController);
            }
            else if (AdNetwork.FBAUDIENCE_NETWORK == network)
            {
                videoAdsQueue.Enqueue(fbAudienceNetworkController);
            }
        }
    }

    private void PopulateStaticQueue()
    {
        // There is no Vungle branch, so VUNGLE in the static priority adds nothing.
        foreach (AdNetwork network in adNetworkPriorityStatic)
        {
            if (AdNetwork.CHARTBOOST == network)
            {
                staticAdsQueue.Enqueue(chartboostController);
            }
            else if (AdNetwork.ADMOB == network)
            {
                staticAdsQueue.Enqueue(admobController);
            }
            else if (AdNetwork.FBAUDIENCE_NETWORK == network)
            {
                staticAdsQueue.Enqueue(fbAudienceNetworkController);
            }
        }
    }

    /// <summary>
    /// Play the Video, if ad is not ready then CallOnProcessVideoQueue will be call to retry with other ad
    /// </summary>
    /// <param name="location">Which location called the ad service</param>
    public bool PlayVideoWithBackup(string location, bool incentivized)
    {
        if (!IsInternetConnected())
        {
            return false;
        }
        // removeads blocks only non-rewarded videos; rewarded videos still play.
        if (!incentivized && PlayerPrefs.GetInt("removeads", 0) == 1)
        {
            return false;
        }
        // While a request is still in flight or still re-caching, a new request returns false at
        // once.
        if (processingVideoQueue)
        {
            return false;
        }
        // The order of steps matters. The chain runs synchronously first, which fills the failed
        // list and sets adsRunning, and only then is the coroutine started. With no failures the
        // coroutine completes inside StartCoroutine and clears the busy flag before this method
        // returns.
        failedVideoAdNetworks = new List<BaseController>();
        OnProcessVideoQueue(location, incentivized);
        StartCoroutine(OnPostProcessVideoQueue(location, incentivized));
        // Example with priority [VUNGLE, ADMOB]: the first controller declines by raising
        // OnProcessVideoQueue and returning false, then Admob shows and clears the queue, so true
        // is returned. Two seconds later the declining controller is asked to cache.
        return adsRunning;
    }

    /// <summary>
    /// Waits two seconds and then to the end of a frame before each cache call. The list is dropped
    /// and processingVideoQueue is cleared only after the last call, so a request with three
    /// failures keeps new video requests out for about six seconds.
    /// </summary>
    private IEnumerator OnPostProcessVideoQueue(string location, bool incentivized)
    {
        if (failedVideoAdNetworks != null && failedVideoAdNetworks.Count > 0)
        {
            foreach (var failedVideoAdNetwork in failedVideoAdNetworks)
            {
                yield return new WaitForSeconds(2.0f);

                yield return new WaitForEndOfFrame();
                if (incentivized)
                {
                    failedVideoAdNetwork.CacheRewardVideo(location);
                }
                else
                {
                    failedVideoAdNetwork.CacheVideo(location);
                }
            }
            failedVideoAdNetworks.Clear();
            failedVideoAdNetworks = null;
        }
        processingVideoQueue = false;
    }

    /// <summary>
    /// The static counterpart of OnPostProcessVideoQueue; it calls CacheStaticInterstitial on each
    /// failed network.
    /// </summary>
    private IEnumerator OnPostProcessStaticQueue(string location)
    {
        if (failedStaticAdNetworks != null && failedStaticAdNetworks.Count > 0)
        {
            foreach (var failedStaticAdNetwork in failedStaticAdNetworks)
            {
                yield return new WaitForSeconds(2.0f);

                yield return new WaitForEndOfFrame();
                failedStaticAdNetwork.CacheStaticInterstitial(location);
            }
            failedStaticAdNetworks.Clear();
            failedStaticAdNetworks = null;
        }
        processingStaticQueue = false;
    }

    /// <summary>
    /// Applies the same checks as PlayVideoWithBackup, except that removeads blocks every static
    /// interstitial.
    /// </summary>
    public bool ShowInterstitialWithBackup(string location)
    {
        if (!IsInternetConnected())
        {
            return false;
        }
        if (PlayerPrefs.GetInt("removeads", 0) == 1)
        {
            return false;
        }
        if (processingStaticQueue)
        {
            return false;
        }
        failedStaticAdNetworks = new List<BaseController>();
        OnProcessStaticQueue(location);
        StartCoroutine(OnPostProcessStaticQueue(location));
        return adsRunning;
    }

    // Some one call these method
    public void PlayVideo(string location)
    {
        PlayVideoWithBackup(location, false);
    }

    public void PlayRewardVideo(string location)
    {
        PlayVideoWithBackup(location, true);
    }


    //Static Interstitial that for show
    public void ShowInterstitial(string location)
    {
        ShowInterstitialWithBackup(location);
    }

    //Admob banner
    public void ShowAdmobBannerAtTop()
    {
        // Banners are moved or shown only when removeads is 0 or unset.
        if (PlayerPrefs.GetInt("removeads", 0) == 0)
        {
            AdmobController.SharedInstance().RepositionBanner(true);
        }
    }
    public void ShowAdmobBannerAtBottom()
    {
        if (PlayerPrefs.GetInt("removeads", 0) == 0)
        {
            AdmobController.SharedInstance().RepositionBanner(false);
        }
    }

    public void DestroyBanner()
    {
        AdmobController.SharedInstance().DestroyBanner();
    }

    public void HideBanner()
    {
        // The Unity object bool check skips the call when no Admob controller exists or it has
        // been destroyed.
        if (AdmobController.SharedInstance())
        {
            AdmobController.SharedInstance().HideBanner();
        }
    }





    /// <summary>
    /// Admob reports an interstitial close here and a rewarded completion through
    /// OnAdmobVideoComplete; both end in UnlockOnAdComplete.
    /// </summary>
    public void OnAdmobComplete(string location)
    {
        UnlockOnAdComplete(location);
    }
    public void OnAdmobVideoComplete(string location)
    {
        UnlockOnAdComplete(location);
    }

    public void OnAdmobOpening(string location)
    {
        OnAdOpening(location);
    }

    public void OnFbOpening(string location)
    {
        OnAdOpening(location);
    }

    public void OnUnityAdsOpening(string location)
    {
        OnAdOpening(location);
    }

    public void OnVungleComplete(string location)
    {
        UnlockOnAdComplete(location);
    }

    public void OnVungleOpening(string location)
    {
        OnAdOpening(location);
    }

    public void OnChartboostComplete(string location)
    {
        UnlockOnAdComplete(location);
    }

    public void OnChartboostOpening(string location)
    {
        OnAdOpening(location);
    }



    /// <summary>
    /// Audio is paused whatever the location; ResumeAudio in UnlockOnAdComplete undoes it.
    /// </summary>
    public void OnAdOpening(string location)
    {

        PauseAudio();
    }

    /// <summary>
    /// The shared end point for completions from every network: it resumes audio, clears adsRunning
    /// and then applies the effect for the location. EARN_MORE_TIME adds 2 to the saved moreTime (3
    /// becomes 5) and shows a confirmation. CONTINUE_BY_VIDEO resumes play on a GamePlayScreen if
    /// one is in the scene. Any exception from these steps is caught and ignored.
    /// </summary>
    public void UnlockOnAdComplete(string location)
    {
        ResumeAudio();
        adsRunning = false;
        try
        {
            if (EARN_MORE_TIME.Equals(location))
            {
                GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration();
                gameConfiguration.moreTime += 2;
                GameUtility.Save(gameConfiguration);


                PlatformDialog.SetButtonLabel("OK", null);
                PlatformDialog.Show("FREE", "Congrats!. You've earned 2 More Time", PlatformDialog.Type.SubmitOnly, () =>
                {
                    Debug.Log("OK");
                });


            }
            else if (CONTINUE_BY_VIDEO.Equals(location))
            {
                GamePlayScreen gamePlayScreen = GameObject.FindObjectOfType<GamePlayScreen>();
                if (gamePlayScreen != null)
                {
                    gamePlayScreen.ContinueByVideo();
                }

            }
        }
        catch (Exception ex)
        {
            //Nothing to do
        }

    }

    /// <summary>
    /// Going to the background records whether an ad was running. Coming back resumes audio and may
    /// show the soft-bootup interstitial.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            PauseAudio();
            videoPlaying = adsRunning;
        }
        else
        {
            ResumeAudio();
            SubSequentBootup();
        }
    }

    /// <summary>
    /// On resume, shows a "SoftBootup" interstitial unless ads are removed or an ad was running at
    /// pause. A nonzero DontShowAds suppresses it once and is reset to 0, so the next resume shows
    /// an ad. videoPlaying is cleared on every resume.
    /// </summary>
    public void SubSequentBootup()
    {
        if (PlayerPrefs.GetInt("removeads", 0) == 0 && !videoPlaying)
        {
            if (PlayerPrefs.GetInt("DontShowAds", 0) == 0)
            {
                ShowInterstitialWithBackup("SoftBootup");
            }
            else
            {
                //Reset the shown ads so on new launch user will see the ad
                PlayerPrefs.SetInt("DontShowAds", 0);
                PlayerPrefs.Save();
            }
        }
        videoPlaying = false;
    }

    #region

    private bool IsAdsRunning()
    {
        return adsRunning;
    }
    private void SetAdsRunning(bool adsRunning)
    {
        this.adsRunning = adsRunning;
    }

    void OnDestroy()
    {
    }



    #endregion

    public void PauseAudio()
    {
        AudioListener.pause = true;
    }

    public void ResumeAudio()
    {
        AudioListener.pause = false;
    }

    public bool IsInternetConnected()
    {
        bool result = false;
        // Only LAN or carrier reachability counts as connected; NotReachable gives false.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
            || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            result = true;
        }
        return result;
    }


    public void OnFBComplete(string location)
    {
        UnlockOnAdComplete(location);
    }

    public void OnUnityAdsComplete(string location)
    {
        UnlockOnAdComplete(location);
    }
}
