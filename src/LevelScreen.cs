/*
 * Shows the track before each level. The current level is placed within its block of five, the
 * train is tweened to that slot while the level's two images load, and a tap afterwards switches
 * to gameplay. OnStart, called from WillActivate, computes the block labels and the train target.
 * Activate queues the image loads and the animation on GameUtility's coroutine queue, and
 * DeActivate stops that queue and resets the train. canTap stays false until the train arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LevelScreen : BaseScreen {
    private bool     moving;
	private int      startLevelIndex;
	private int      endLevelIndex;
	private float    trackMinLimit;
	private float    trackMaxLimit;
	private float    offset;
	private float    totalDistance;
	public Transform train;
	public Text      startText;
	public Text      endText;
	private Vector3  targetPosition;
	private bool     canTap;
	private Level    currentLevel;
	private Vector3  defaultPosition;
	private float    speed;
    private GameObject wheel1;
    private GameObject wheel2;

	private void OnEnable ()
	{

	}

	private void OnDisable ()
	{
	}

	public override void RefreshValues()
	{
		base.RefreshValues ();
	}

	public void OnStart ()
	{
        GameUtility.coroutineQueue.StartQueue();
		LevelManager manager = LevelManager.SharedInstance ();
		currentLevel = manager.currentLevel;
		// (id - 1) / 5 is integer division. For id 7: 6 / 5 = 1, and 1 * 5 + 1 gives start 6 and
		// end 10, so ids 6–10 share one block.
		startLevelIndex = (int)(Mathf.Floor ((currentLevel.id - 1) / 5) * 5) + 1;
		endLevelIndex = startLevelIndex + 4;
		startText.text = startLevelIndex.ToString ();
		endText.text = endLevelIndex.ToString ();
		trackMinLimit = startText.transform.localPosition.x;
		trackMaxLimit = endText.transform.localPosition.x;
		totalDistance = trackMaxLimit - trackMinLimit;
		// The span between the two labels is split into five equal steps.
		offset = totalDistance / 5;
		train.Find ("Text").GetComponent<Text> ().text = currentLevel.id.ToString ();
        speed = ((currentLevel.id - startLevelIndex + 1) * offset) / offset;
		// The target x is the current x plus (id - start + 1) steps; id 7 in block 6 moves 2 *
		// offset.
		targetPosition = new Vector3 (train.localPosition.x + (currentLevel.id - startLevelIndex + 1) * offset, train.localPosition.y, train.localPosition.z);
		transform.Find ("Coins").GetComponentInChildren<Text> ().text = GameUtility.GetGameConfiguration ().coins.ToString ();

	}

	public override void Init ()
	{
		//default values after intialization
		LevelManager levelManager = LevelManager.SharedInstance ();
		// The level list is loaded here, before OnStart looks up currentLevel.
		levelManager.Load ();
		// Remembered so DeActivate can put the train back after each ride.
		defaultPosition = train.transform.localPosition;

        wheel1 = train.transform.Find("TrainCoach/wheel1").gameObject;
        wheel2 = train.transform.Find("TrainCoach/wheel2").gameObject;
        
        base.Init();
	}

	public override void WillActivate ()
	{
		OnStart ();
		base.WillActivate ();
	}

	public override void Activate ()
	{
		base.Activate ();
		Level level = LevelManager.SharedInstance().currentLevel;

		if (level != null)
		{
			// The folder number is the block index: id 7 gives 6 / 5 + 1 = 2, so images come from
			// game_images/2/. The two loads are queued, then OnLoadComplete.
			GameUtility.coroutineQueue.EnqueueAction (LevelManager.SharedInstance().LoadTexture("game_images/"+ Mathf.Floor((level.id - 1)/5+1)+"/"+level.correctimage, OnCorrectImageLoaded));
            GameUtility.coroutineQueue.EnqueueAction (LevelManager.SharedInstance().LoadTexture("game_images/"+ Mathf.Floor((level.id - 1)/5+1)+"/"+level.wrongimage, OnWrongImageLoaded));
            GameUtility.coroutineQueue.EnqueueAction (OnLoadComplete ());
        }
    }

    private IEnumerator OnLoadComplete(){
        yield return null;
        // The 3-second move ends by cancelling the wheel tweens, enabling taps and showing the
        // prompt text, which DeActivate hides again.
        LeanTween.moveLocal(train.gameObject, targetPosition, 3.0f).setEase(LeanTweenType.easeInOutCirc).setOnComplete(() =>{

            LeanTween.cancel(wheel1.GetComponent<RectTransform>());
            LeanTween.cancel(wheel2.GetComponent<RectTransform>());
            canTap = true;
            this.transform.Find("Text").gameObject.SetActive(true);
        });

        // Each wheel repeats a 0.3-second rotation indefinitely; the value tweens below run for
        // the same 3 seconds as the move and pass each value to the rotation's setTo.
        LTDescr wheel1Rotation = LeanTween.rotate(wheel1.GetComponent<RectTransform>(), -360, 0.3f).setRepeat(-1);
        LTDescr wheel2Rotation = LeanTween.rotate(wheel2.GetComponent<RectTransform>(), -360, 0.3f).setRepeat(-1);

        LeanTween.value(wheel1, -360f, 0f, 3.0f).setOnUpdate((float val) => {
            wheel1Rotation.setTo(Vector3.one * val);
        });

        LeanTween.value(wheel2, -360f, 0f, 3.0f).setOnUpdate((float val) => {
            wheel2Rotation.setTo(Vector3.one * val);
        });
    }

    private void OnCorrectImageLoaded(Texture2D correctImage){
        // Looks the level up again from the saved current id and stores a full-image sprite with a
        // centred pivot on it.
        Level level = LevelManager.SharedInstance().currentLevel;
        level.correctSprite = Sprite.Create (correctImage, new Rect (0, 0, correctImage.width, correctImage.height), new Vector2 (0.5f, 0.5f));
    }

    private void OnWrongImageLoaded(Texture2D wrongImage){
        Level level = LevelManager.SharedInstance().currentLevel;
        level.wrongSprite = Sprite.Create (wrongImage, new Rect (0, 0, wrongImage.width, wrongImage.height), new Vector2 (0.5f, 0.5f));
    }

	public override void DeActivate ()
	{
		train.transform.localPosition = defaultPosition;
		canTap = false;
		transform.Find ("Text").gameObject.SetActive (false);
        GameUtility.coroutineQueue.StopQueue();
		base.DeActivate ();
	}

	// Update is called once per frame
	private void Update ()
	{
		// Touch and mouse are handled separately; either one, once canTap is set and no UI element
		// is selected, switches to gameplay.
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began){
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				RaycastHit hit;
				moving = Physics.Raycast (ray, out hit);
			}

			if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled){
				moving = false;
				if (EventSystem.current.currentSelectedGameObject == null && canTap)
				{
					// Disabling this component stops Update from firing the switch again on later
					// frames.
					enabled = false;
					GamePlayScreen nextScreen = (GamePlayScreen)ScreenManager.ScreenByName ("Game Play");
					ScreenManager.Switch (this.gameObject, nextScreen.gameObject);
				}
			}
		}

		if (Input.GetMouseButtonDown (0) && EventSystem.current.currentSelectedGameObject == null && canTap){
			enabled = false;
			GamePlayScreen nextScreen = (GamePlayScreen)ScreenManager.ScreenByName ("Game Play");
			ScreenManager.Switch (this.gameObject, nextScreen.gameObject);
		}
	}

	public void OnStoreClicked(){
		PlayClip ("button");
		ScreenManager.Show ("Store");
	}
}
