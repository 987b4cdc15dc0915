/*
 * Ads controller kept as one persistent instance. MainThreadCall queues a coroutine on the
 * main-thread dispatcher, which waits for the end of the frame and then reports ad completion for
 * the location inherited from the base controller.
 */
using UnityEngine;
using System.Collections;

public class UnityAdsController : BaseController
{

    /// <summary>
    /// Serialized so the game ID can be set in the Inspector.
    /// </summary>
    [SerializeField]
	private string gameID = "YOUR-GAME-ID";

	static UnityAdsController adsController;

	public static UnityAdsController SharedInstance()
	{
		return adsController;
	}

	void Awake()
	{

        // The first instance becomes the shared one and survives scene loads. Any later duplicate
        // destroys its own GameObject, and SharedInstance keeps returning the first one.
        if (adsController == null)
        {
            adsController = this;
            DontDestroyOnLoad(adsController);
        }
        else if (adsController != this)
        {
            Destroy(gameObject);
            return;
        }
	}

	public override void CacheVideo(string location){
	}
	
	public override bool PlayVideo(string location){
		return true;
	}
	
	public override bool PlayVideoWithBackup(string location, bool incentivized){
        Debug.Log("UnityAdsController PlayVideo");

		return false;
    }

    IEnumerator LoadVideo(string zone)
    {
        yield return null;

    }

    public IEnumerator ThisWillBeExecutedOnTheMainThread()
    {
        Debug.Log("This is executed from the main thread");
        yield return new WaitForEndOfFrame();
        // Completion is reported from the main thread after the frame ends, not from the thread
        // that called MainThreadCall.
        CallOnAdComplete(location);
    }

    public void MainThreadCall()
    {
        UnityMainThreadDispatcher.Instance().Enqueue(ThisWillBeExecutedOnTheMainThread());
    }
}
