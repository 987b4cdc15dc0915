/*
 * Store dialog that plays a click sound and then either closes itself or passes the tapped product
 * id to the shared Purchaser. Results arrive through the Purchaser events handled in Main.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAPScreen : BaseScreen {

	public override void Activate(){
		base.Activate ();
	}

	public override void DeActivate(){
		base.DeActivate ();
	}

	public override void Init(){
		base.Init ();
	}

	public override void WillActivate (){
		base.WillActivate ();
	}

	public void OnCloseClicked(){
		PlayClip ("button");
		ScreenManager.HideDialog(gameObject);
	}

	// Use this for initialization
	void Start () {
		
	}

	public void OnClickPurchase(string productId){
		PlayClip ("button");
		Purchaser.SharedInstance().OnClickBuy (productId);
	}
}
