/*
 * Dialog that offers a video to continue. PlayVideo asks the ads service for an incentivized video
 * with fallback, and CloseDialog hides the dialog and then raises the closed event.
 */
using UnityEngine;
using UnityEngine.UI;
 


public class WatchVideoScreen : BaseScreen 
{

	public delegate void DialogClosed();
	public static event DialogClosed OnDialogClosed;

	public override void Activate() {
		base.Activate();
	}

	public override void DeActivate() {
		base.DeActivate();
	}

	public override void Init() {
		base.Init();
	}

	public override void WillActivate() {
		base.WillActivate();


	}

	public void CloseDialog(){

		ScreenManager.HideDialog(gameObject);
        // The event fires after the hide request, and only when at least one listener is
        // subscribed.
        if (OnDialogClosed != null)
        {
            OnDialogClosed();
        }
    }

	public void PlayVideo()
	{
		
		AdsService.SharedInstance().PlayVideoWithBackup(AdsService.CONTINUE_BY_VIDEO,true);
	}
}
