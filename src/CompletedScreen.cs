/*
 * A dialog screen whose lifecycle overrides only call the base class; CloseDialog hides this
 * screen through ScreenManager.
 */
using UnityEngine;

public class CompletedScreen : BaseScreen {

	public override void Activate ()
	{
		base.Activate ();
	}

	public override void DeActivate ()
	{
		base.DeActivate ();
		
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override void WillActivate ()
	{
		base.WillActivate ();
	}

	public void CloseDialog()
	{
		ScreenManager.HideDialog (gameObject);
	}
}
