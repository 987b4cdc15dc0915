/*
 * Store screen that shows the player's coins and power-up counts and trades coins for packs of
 * power-ups. Init caches the Text labels once, and RefreshValues rereads the game configuration
 * every time it runs. WillActivate hides the banner and fills in the labels. While the screen is
 * active it listens for the power dialog closing so it can refresh the counts. On deactivation it
 * raises the close-complete event and restores the bottom banner. OnCloseClicked asks the screen
 * manager to hide the screen and then raises the close-start event.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreScreen:BaseScreen
{

	private Text freezeTime;
	private Text moreTime;
	private Text clearHalf;
	private Text skipLevel;
	private Text coinsTxt;
	public delegate void StoreClosedStart();
	public static event StoreClosedStart OnStoreClosedStart;
	public delegate void StoreClosedComplete();
	public static event StoreClosedComplete OnStoreClosedComplete;

	void Start () {
		
	}

	public override void Init ()
	{
		// Each label is the first Text under a named child. If a child is missing, Find returns
		// null and this line throws.
		freezeTime = transform.Find("Freeze").gameObject.GetComponentInChildren<Text>();
		moreTime = transform.Find("MoreTime").gameObject.GetComponentInChildren<Text>();
		clearHalf = transform.Find("ClearHalf").gameObject.GetComponentInChildren<Text>();
		skipLevel = transform.Find("SkipLevel").gameObject.GetComponentInChildren<Text>();
		coinsTxt = transform.Find("Coins").GetComponentInChildren<Text>();

		base.Init ();
	}

	public override void WillActivate ()
	{
		base.WillActivate ();
		// The banner stays hidden while the store is showing and is brought back in DeActivate.
		AdsService.SharedInstance().HideBanner();
		RefreshValues();
	}

	public override void RefreshValues ()
	{
		GameConfiguration conf = GameUtility.GetGameConfiguration();
		coinsTxt.text = conf.coins.ToString();
		freezeTime.text = conf.freezeTime.ToString();
		moreTime.text = conf.moreTime.ToString();
		clearHalf.text = conf.clearHalf.ToString();
		skipLevel.text = conf.skipLevel.ToString();

		base.RefreshValues ();
	}

	public override void Activate ()
	{
		base.Activate ();
		// This subscription is paired with the removal in DeActivate. Without that removal, each
		// activation would add another handler and the labels would refresh several times per
		// close.
		PowerScreen.OnPowerDialogClosed += OnPowerDialogClosed;
	}

	public override void DeActivate ()
	{
		// The null check skips raising the event when no listener is attached.
		if(OnStoreClosedComplete != null) OnStoreClosedComplete();
		PowerScreen.OnPowerDialogClosed -= OnPowerDialogClosed;
		AdsService.SharedInstance().ShowAdmobBannerAtBottom();
		base.DeActivate ();
	
	}
	public void OnCloseClicked()

	{
		PlayClip("button");

		ScreenManager.Hide(gameObject);
				

		// The event is raised after the hide request has been made.
		if(OnStoreClosedStart != null) OnStoreClosedStart();

		
	}
	public void OnPowerClicked()
	{
		PlayClip("button");
		ScreenManager.ShowDialog("Power");

	}

	/// <summary>
	/// The power dialog can change the counts, so the labels are read again when it closes.
	/// </summary>
	void OnPowerDialogClosed(){
		RefreshValues();
	}
	/// <summary>
	/// Each pack button reads its pack from the current configuration and passes it to Purchase.
	/// </summary>
	public void OnSomberoClicked()
	{
		PlayClip("button");
		GameConfiguration conf = GameUtility.GetGameConfiguration();
		Purchase(conf.somberoPack);
	}
	public void OnCowBoyClicked()
	{
		PlayClip("button");
		GameConfiguration conf = GameUtility.GetGameConfiguration();
		Purchase(conf.cowBoyPack);
	}
	public void OnRangerClicked()
	{
		PlayClip("button");
		GameConfiguration conf = GameUtility.GetGameConfiguration();
		Purchase(conf.rangerPack);
	}
	public void OnSherifClicked()
	{
		PlayClip("button");
		GameConfiguration conf = GameUtility.GetGameConfiguration();
		Purchase(conf.sherifPack);
	}
	public void OnMarshalClicked()
	{
		PlayClip("button");
		GameConfiguration conf = GameUtility.GetGameConfiguration();
		Purchase(conf.marshalPack);
	}

	/// <summary>
	/// A purchase goes through only when the coins cover the price. With 120 coins and a price of
	/// 100, 20 coins remain, the pack's amounts are added to the four power-ups, the configuration
	/// is saved and a success dialog is shown. With 80 coins nothing changes and a not-enough-coins
	/// dialog appears. A price equal to the coins is allowed and leaves zero.
	/// </summary>
	void Purchase(StorePack pack){
		GameConfiguration conf = GameUtility.GetGameConfiguration();
		if(conf.coins >= pack.price){
			conf.coins -= pack.price;
			conf.clearHalf += pack.clearHalf;
			conf.moreTime += pack.moreTime;
			conf.freezeTime += pack.freezeTime;
			conf.skipLevel += pack.skipLevel;
			// Save persists the updated counts before the labels and the dialog reflect the
			// purchase.
			GameUtility.Save(conf);
			RefreshValues();
			// Only a positive label is given because the dialog is SubmitOnly, and its OK callback
			// only logs.
			PlatformDialog.SetButtonLabel("OK", null);
			PlatformDialog.Show("STORE","Congrats! You've unlocked " + pack.name,PlatformDialog.Type.SubmitOnly,()=>{
				Debug.Log("OK");},null);
		}else{
			PlatformDialog.SetButtonLabel("OK", null);
			PlatformDialog.Show("STORE","Not enough coins!",PlatformDialog.Type.SubmitOnly,()=>{
				Debug.Log("OK");},null);
		}

	}

	public void OnIAPClicked()
	{
		PlayClip("button");
		ScreenManager.ShowDialog("IAP");

	}

	

}
