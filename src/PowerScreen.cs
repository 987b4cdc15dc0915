using UnityEngine;

/// <summary>
/// The "Power" dialog of the store: a rewarded video earns more time.
/// </summary>
public class PowerScreen : BaseScreen
{
	public delegate void PowerDialogClosed();
	public static event PowerDialogClosed OnPowerDialogClosed;

	/// <summary>
	/// The dialog is hidden before OnPowerDialogClosed is raised.
	/// </summary>
	public void CloseDialog()
	{
		ScreenManager.HideDialog(gameObject);
		if (OnPowerDialogClosed != null)
		{
			OnPowerDialogClosed();
		}
	}

	/// <summary>
	/// AdsService pays the EARN_MORE_TIME reward when the video completes.
	/// </summary>
	public void PlayVideo()
	{
		AdsService.SharedInstance().PlayVideoWithBackup(AdsService.EARN_MORE_TIME, true);
	}
}
