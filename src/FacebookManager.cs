using System;
using UnityEngine;
using Facebook.Unity;
public class FacebookManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	    // The SDK is initialised only once, and later instances just log an app activation.
	    if (!FB.IsInitialized) {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        } else {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
	}

     private void InitCallback ()
    {
        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// The SDK reports when its UI hides the game; a time scale of zero freezes timed gameplay
    /// until the game is shown again.
    /// </summary>
    private void OnHideUnity (bool isGameShown)
    {
        if (!isGameShown) {
            // Pause the game - we want to stop the game running when it is in the background.
            Time.timeScale = 0;
        } else {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public static void Share(FacebookDelegate<IShareResult> result)
    {

        // The store link is built from this build's application identifier.
        FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id="+Application.identifier),"Odd One Out","Game that will challenge your ability to distinguish variations in color & shape", callback:result);
    }
}
