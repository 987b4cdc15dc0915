/*
 * Screen with no behaviour of its own; each lifecycle call goes straight to BaseScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : BaseScreen {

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
}
