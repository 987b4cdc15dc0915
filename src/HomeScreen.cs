/*
 * Runs the home menu. It finds its controls by child name, mirrors the saved audio flag into an
 * animator, and routes clicks to the level screen, the store, the rating page and the Play Games
 * UIs. Audio toggles are persisted through GameUtility.Save.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeScreen : BaseScreen {
	private Button audioButton;
	private Animator audioAnimator;
    private Button playButton;

	// Use this for initialization
	private void Start ()
    {

    }

	public override void Init(){
		base.Init ();

		// These child names must match the scene hierarchy. Init must run before WillActivate,
		// because RefreshAudioUI needs audioAnimator.
		playButton = transform.Find("play_button").GetComponent<Button>();
		audioButton = transform.Find("audio_button").GetComponent<Button>();
		audioAnimator = audioButton.transform.Find("Anim").GetComponent<Animator>();

		RefreshAudioUI();
	}

	public override void WillActivate(){
		base.WillActivate ();
		RefreshAudioUI ();
	}

	public override void Activate(){
		base.Activate ();

		GameConfiguration config = GameUtility.GetGameConfiguration ();
		// Once every level is done, the completion dialog is shown instead of play; OnPlayClicked
		// makes the same check.
		if (config.completedAllLevels) {
			ScreenManager.ShowDialog ("Completed");
		}
	}

	public override void DeActivate(){
		base.DeActivate ();
	}

	public void OnPlayClicked(){
		GameConfiguration config = GameUtility.GetGameConfiguration ();
		if (config.completedAllLevels) {
			ScreenManager.ShowDialog ("Completed");
		} else {
			LevelScreen nextScreen = (LevelScreen)ScreenManager.ScreenByName ("Level");
			ScreenManager.Switch (this.gameObject, nextScreen.gameObject);
			PlayClip ("button");
		}
	}

	public void OnStoreClicked(){
		PlayClip ("button");
		ScreenManager.Show ("Store");
	}

	public void OnRateClick (){
        Application.OpenURL ("market://details?id="+Application.identifier);
	}

	public void OnAudioClick(){
		GameConfiguration config = GameUtility.GetGameConfiguration ();
		// Flips the flag on the shared config object itself, then persists it.
		config.audioOn = !config.audioOn;

		if (config.audioOn) {
			AudioListener.pause = false;
			AudioListener.volume = 1.0f;
		}else{
			AudioListener.pause = true;
			AudioListener.volume = 0.0f;
		}
		GameUtility.Save (config);
		RefreshAudioUI ();
	}

	private void RefreshAudioUI(){
		GameConfiguration config = GameUtility.GetGameConfiguration ();
		if (config.audioOn) {
			audioAnimator.SetBool ("Audio", true);
		}else{
			audioAnimator.SetBool ("Audio", false);
		}
	}

	public void OnLeaderboardClick ()
	{
		PlayStore.ShowLeaderboardUI ();
	}

	public void OnAchievementsClick ()
	{
		PlayStore.ShowAchievementUI ();
	}
}
