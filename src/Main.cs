/*
 * Wires app-wide callbacks. At start it initializes RestAPI with handlers that store a new
 * app-rater setup and the server time. While enabled it listens to Purchaser events to credit
 * coins and show a result dialog. Every change goes through GameUtility.Save, and after a purchase
 * the active screens refresh their values.
 */
using UnityEngine;

public class Main : MonoBehaviour {

    // Use this for initialization
    private void Start () {
		RestAPI.SharedInstance ().Init (this, UpdateAppRater, UpdateServerTime);
	}

	private void OnEnable () {
		// Paired with the removals in OnDisable, so a disabled Main stops receiving purchase
		// events.
		Purchaser.OnPurchaseSuccess += OnPurchaseSuccess;
		Purchaser.OnPurchaseFailure += OnPurchaseFailure;
	}

	private void OnDisable () {
		Purchaser.OnPurchaseSuccess -= OnPurchaseSuccess;
		Purchaser.OnPurchaseFailure -= OnPurchaseFailure;
	}

	public void OnPurchaseSuccess (IAPProduct product) {
		UpdateCoins (product.amount);
		Refresh ();

		PlatformDialog.SetButtonLabel ("OK", null);
		PlatformDialog.Show ("STORE", "Congrats!. You've earned " + product.name, PlatformDialog.Type.SubmitOnly, () => {
		}, null);
	}

	public void OnPurchaseFailure () {
		PlatformDialog.SetButtonLabel ("OK", null);
		PlatformDialog.Show ("Store", "Purchase Failed!", PlatformDialog.Type.SubmitOnly, () => {
		}, null);
	}

	private void UpdateCoins(float coins){
		GameConfiguration config = GameUtility.GetGameConfiguration ();
		// The cast truncates toward zero, so an amount of 2.9 adds 2 coins.
		config.coins += (int)coins;
		GameUtility.Save (config);
	}

	private void UpdateAppRater(AppRater newAppRater){
		GameConfiguration gameDefaults = GameUtility.GetGameConfiguration ();
		// Only active and the two counters are copied; the stored rated flag is kept.
		AppRater appRater = gameDefaults.appRater;
		appRater.active = newAppRater.active;
		appRater.bootupcount = newAppRater.bootupcount;
		appRater.gameovercount = newAppRater.gameovercount;
		GameUtility.Save (gameDefaults);
	}

	private void UpdateServerTime(long serverTime){
		GameConfiguration gameDefaults = GameUtility.GetGameConfiguration ();
		gameDefaults.serverTime = serverTime;
		GameUtility.Save (gameDefaults);
	}

	private void Refresh(){
		BaseScreen[] screens = ScreenManager.SharedInstance().screens;
		foreach (BaseScreen screen in screens){
			if (screen.isActiveAndEnabled){
				screen.RefreshValues ();
			}
		}
	}
}
