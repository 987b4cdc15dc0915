/*
 * Vungle video controller kept as one persistent instance, initialised on Awake with the app IDs
 * for each platform. A play request first checks that an ad is available, then stores the location
 * and starts a coroutine that plays a portrait ad one frame later. When an ad starts, game audio
 * is paused. When it finishes, audio resumes, and completion for the stored location is reported
 * only if the view was completed. PlayVideoWithBackup also tells the base class to process the
 * video queue or clear it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VungleController : BaseController
{
	public bool videoOnBootup = false;
	static VungleController adsController;

	public string iosAppId;
	public string androidAppId;

	public static VungleController SharedInstance(){
		return adsController;
	}

	void Awake() {

		// Duplicates destroy themselves and return before logging or initialising, so init runs
		// only for the surviving instance.
		if (adsController == null)
		{
			adsController = this;
			DontDestroyOnLoad(adsController);
		}
		else if (adsController != this) {
			Destroy(gameObject);
			return;
		}
		Debug.Log ("Vungle Awake");

		Vungle.init (androidAppId, iosAppId, "Test_Windows");
	}

	void OnEnable(){
		Debug.Log("Vungle OnEnable");

		// Handlers are attached on enable and removed on disable, so a disabled controller ignores
		// Vungle events.
		Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
		Vungle.onAdStartedEvent += Vungle_onAdStartedEvent;
	}

	void OnDisable(){
		Vungle.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
		Vungle.onAdStartedEvent -= Vungle_onAdStartedEvent;
		
	}

	void Vungle_onAdStartedEvent ()
	{
        AdsService.SharedInstance().PauseAudio();
	}

	void Vungle_onAdFinishedEvent (AdFinishedEventArgs obj)

	{
        AdsService.SharedInstance().ResumeAudio();
        // A skipped or partial view resumes audio but reports no completion.
        if (obj.IsCompletedView) {
			CallOnAdComplete(location);
		}


	}

	void Start () {

	}

	public override void CacheVideo (string location)
	{

	}

	public override bool PlayVideo (string location)
	{
		if(!Vungle.isAdvertAvailable())
		{
			return false;
		}

		// The location is stored before playback so that the finished handler reports this
		// request.
		this.location = location;
		// Plain PlayVideo always asks for a non-incentivized ad.
		StartCoroutine(LoadVideo(false));

		return true;

	}

	

	public override bool PlayVideoWithBackup (string location, bool incentivized)
	{
		Debug.Log ("Vungle PlayVideo");
		if(!Vungle.isAdvertAvailable())
		{
			// With no ad available, the request goes to the base class's queue processing along
			// with its incentivized flag.
			CallOnProcessVideoQueue(location,incentivized);

			return false;
		}

		this.location = location;
		StartCoroutine(LoadVideo(incentivized));
		// When a Vungle ad does play, the queued request for this location is cleared.
		CallOnClearVideoQueue(location);
		return true;
	}

	IEnumerator LoadVideo(bool incentivized){

		// Playback waits one frame before the options are built and the ad starts.
		yield return null;
		Dictionary<string, object> config = new Dictionary<string, object> ();
		
		config.Add("orientation", VungleAdOrientation.Portrait);
		config.Add("Incentivized", incentivized);
		
		Vungle.playAdWithOptions (config);
	}

    void OnDestroy()
    {
    }
}
