/*
 * Pause overlay with resume and menu choices. Each button records the choice, hides the overlay
 * and raises its start event, and DeActivate then acts on the recorded choice. Other code
 * subscribes to the static events.
 */
using UnityEngine;

public class PauseScreen : BaseScreen {
    public delegate void ResumeStart();
    public delegate void ResumeComplete();
    public delegate void MenuStart();
    public static event ResumeStart OnResumeStart;
    public static event ResumeComplete OnResumeComplete;
    public static event MenuStart OnMenuStart;
	private bool exitToHome;
	// Use this for initialization
	private void Start () {
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override void Activate ()
	{
		base.Activate ();
	}

	public override void WillActivate ()
	{
		base.WillActivate ();
	}

	public override void DeActivate ()
	{
		// The menu choice switches from gameplay straight to home; otherwise only OnResumeComplete
		// listeners are notified.
		if(exitToHome)
		{
			GamePlayScreen gameplayScreen = (GamePlayScreen)ScreenManager.ScreenByName ("Game Play");
			HomeScreen homeScreen = (HomeScreen)ScreenManager.ScreenByName ("Home");
			ScreenManager.Switch (gameplayScreen.gameObject, homeScreen.gameObject);
        }
        else if (OnResumeComplete != null)
        {
            OnResumeComplete();
        }
		base.DeActivate ();
	}
    public void OnMenu()
    {
		PlayClip ("button");
		// Set before hiding so that DeActivate sees the choice.
		exitToHome = true;
		ScreenManager.Hide (gameObject);
        if (OnMenuStart != null)
            OnMenuStart();
    }

    public void OnResume()
    {
        PlayClip("button");
		exitToHome = false;
		ScreenManager.Hide (gameObject);
        if(OnResumeStart != null)
            OnResumeStart();
    }
}
