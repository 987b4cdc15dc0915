/*
 * Runs one round of a spot-the-correct-photo game: a countdown and a shot animation reveal a grid
 * of 6 or 12 photo buttons, one of which carries the level's correct sprite, while a timer
 * starting at 1000 counts down in Update. Clicks go through ButtonClickHandler, which either sets
 * spotted or takes time away, and Update then settles the round as a win (spotted or skipped) or a
 * timeout, which may first offer a video continue. After 3.1 seconds WaitUntilInterval passes the
 * result to the game-over screen. The handlers share the paused and gameOver flags, timeLeft and
 * the right answer's index, column and row; the pause and store screens clear paused through
 * static events. Init must run first because it fills the button arrays, then WillActivate resets
 * the round before Activate starts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;

public class GamePlayScreen : BaseScreen
{
	/// <summary>
	/// UpdateBullets shows one left bullet per 100 units of timeLeft; the right bullets are only
	/// switched on in ReInitialize.
	/// </summary>
	public SpriteRenderer[] leftBullets, rightBullets;
	public Sprite[] countDownImgs;
	/// <summary>
	/// Sprites captured from each button's Image in Init, so ResetPhotoButtons can restore the look
	/// a button has before a level's photos are applied.
	/// </summary>
	private Sprite[] type1DefaultPlaceHolder, type2DefaultPlaceHolder;
	public GameObject starEmission;
	/// <summary>
	/// Loaded in Init and given to the "result" object's Animator for the wrong-click effect.
	/// </summary>
	RuntimeAnimatorController starAnimator;
	/// <summary>
	/// Set to 1000 by ReInitialize and lowered by one per timeOffset seconds. OnMoreTime caps it at
	/// 1000; ContinueByVideo adds 500 with no cap.
	/// </summary>
	private	int timeLeft;
	private Text timerText;
	public bool paused { get; set; }
	public bool gameOver { get; set; }
	/// <summary>
	/// Set only by a correct click while the round is still running; Update reads it to settle the
	/// win.
	/// </summary>
	private bool spotted { get; set; }
	private int watchVideoCount;
	/// <summary>
	/// Seconds of play per timer tick. Type 1 levels use 0.12 and others 0.06. At 60 fps the
	/// accumulator first reaches 0.06 on the fourth frame (0.0667 s), so 1000 ticks take about 67
	/// seconds.
	/// </summary>
	private float timeOffset = 0.06f;
	/// <summary>
	/// One-based, matching the "PhotoN" child names and the numbers the click listeners pass.
	/// </summary>
	private int rightAnswerIndex;
	/// <summary>
	/// Column and row come from the right button's PhotoContainer in OpenPhotos; clear half and
	/// DropWrongPhotos compare against them.
	/// </summary>
	private int rightAnswerColumn;
	private int rightAnswerRow;
	private Button[] type1PhotoButtons;
	private Button[] type2PhotoButtons;
	/// <summary>
	/// Points at the type 1 or type 2 array, chosen in ReInitialize from the current level's type.
	/// </summary>
	private Button[] currentTypePhotoButtons;
	private Vector3[] type1DefaultPos;
	private Vector3[] type2DefaultPos;
	public Sprite wrongTick;
	public GameObject star;
	private float cumulativeTime;

	private Button freezeTime,moreTime,clearHalf,skipLevel;
	private GameObject freezeImage;
	/// <summary>
	/// Each freeze press starts its own 10-second coroutine, and whichever coroutine finishes first
	/// clears this flag.
	/// </summary>
	private bool timeFrozen;
	/// <summary>
	/// OnSkipLevel only raises this flag; the saved skip count is decremented when Update settles
	/// the win.
	/// </summary>
	private bool levelSkipped;

	private GameObject watchVideoDialog;
	public GameObject storeWheel;

	/// <summary>
	/// Chosen from the level id when a round is won and passed to GameOverScreen.SetResult.
	/// </summary>
	public enum Bonus
	{
		MORE_TIME,
		FREEZE_TIME,
		CLEAR_HALF,
		NONE
	}

	void Awake()
	{
	
	}

	void Start()
	{

	}

	/// <summary>
	/// The store and pause screens fire static events, so handlers are added here and removed in
	/// OnDisable. OnDisable also sets paused, which stops Update from running the timer.
	/// </summary>
	void OnEnable()
	{
		StoreScreen.OnStoreClosedComplete += OnStoreClosedComplete;
		StoreScreen.OnStoreClosedStart += OnStoreClosedStart;
		PauseScreen.OnResumeStart += OnResumeStart;
		PauseScreen.OnResumeComplete += OnResumeComplete;
		PauseScreen.OnMenuStart += OnMenuStart;
	}

	void OnDisable()
	{
		StoreScreen.OnStoreClosedComplete -= OnStoreClosedComplete;
		StoreScreen.OnStoreClosedStart -= OnStoreClosedStart;
		PauseScreen.OnResumeStart -= OnResumeStart;
		PauseScreen.OnResumeComplete -= OnResumeComplete;
		PauseScreen.OnMenuStart -= OnMenuStart;
		paused = true;
	}

	/// <summary>
	/// Finds every child by its hierarchy name, so renaming objects in the scene breaks these
	/// lookups. It records each photo's starting sprite and localPosition so they can be restored
	/// after DropWrongPhotos rotates the photos and moves them off screen.
	/// </summary>
	public override void Init()
	{

		freezeTime = transform.Find("Freeze").gameObject.GetComponent<Button>();
		moreTime = transform.Find("MoreTime").gameObject.GetComponent<Button>();
		clearHalf = transform.Find("ClearHalf").gameObject.GetComponent<Button>();
		skipLevel = transform.Find("SkipLevel").gameObject.GetComponent<Button>();

		star = transform.Find("star").gameObject;
		freezeImage=transform.Find ("Freeze Image").gameObject;

		freezeTime.onClick.AddListener (()=>{this.OnFreezeTime();});
		moreTime.onClick.AddListener (()=>{this.OnMoreTime();});
		clearHalf.onClick.AddListener (()=>{this.OnClearHalf();});
		skipLevel.onClick.AddListener (()=>{this.OnSkipLevel();});

		starAnimator = Resources.Load("Animation/StarAnimController", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;

		paused = true;
		timerText = gameObject.transform.Find("Timer").GetComponent<Text>();

		GameObject photoHolder = transform.Find("Photo Holder").gameObject;
		type1PhotoButtons = new Button[6];
		type2PhotoButtons = new Button[12];
		type1DefaultPos = new Vector3[type1PhotoButtons.Length];
		type2DefaultPos = new Vector3[type2PhotoButtons.Length];

		// type2
		Button type2Button1 = photoHolder.transform.Find("Type2/Photo1").GetComponent<Button>();
		Button type2Button2 = photoHolder.transform.Find("Type2/Photo2").GetComponent<Button>();
		Button type2Button3 = photoHolder.transform.Find("Type2/Photo3").GetComponent<Button>();
		Button type2Button4 = photoHolder.transform.Find("Type2/Photo4").GetComponent<Button>();

		Button type2Button5 = photoHolder.transform.Find("Type2/Photo5").GetComponent<Button>();
		Button type2Button6 = photoHolder.transform.Find("Type2/Photo6").GetComponent<Button>();
		Button type2Button7 = photoHolder.transform.Find("Type2/Photo7").GetComponent<Button>();
		Button type2Button8 = photoHolder.transform.Find("Type2/Photo8").GetComponent<Button>();

		Button type2Button9 = photoHolder.transform.Find("Type2/Photo9").GetComponent<Button>();
		Button type2Button10 = photoHolder.transform.Find("Type2/Photo10").GetComponent<Button>();
		Button type2Button11 = photoHolder.transform.Find("Type2/Photo11").GetComponent<Button>();
		Button type2Button12 = photoHolder.transform.Find("Type2/Photo12").GetComponent<Button>();

		// Each listener passes the one-based number in the button's name; ButtonClickHandler finds
		// the button again from that number and the level type.
		type2Button1.onClick.AddListener (()=>{ButtonClickHandler(1);});
		type2Button2.onClick.AddListener (()=>{ButtonClickHandler(2);});
		type2Button3.onClick.AddListener (()=>{ButtonClickHandler(3);});
		type2Button4.onClick.AddListener (()=>{ButtonClickHandler(4);});

		type2Button5.onClick.AddListener (()=>{ButtonClickHandler(5);});
		type2Button6.onClick.AddListener (()=>{ButtonClickHandler(6);});
		type2Button7.onClick.AddListener (()=>{ButtonClickHandler(7);});
		type2Button8.onClick.AddListener (()=>{ButtonClickHandler(8);});

		type2Button9.onClick.AddListener (()=>{ButtonClickHandler(9);});
		type2Button10.onClick.AddListener (()=>{ButtonClickHandler(10);});
		type2Button11.onClick.AddListener (()=>{ButtonClickHandler(11);});
		type2Button12.onClick.AddListener (()=>{ButtonClickHandler(12);});

		type2PhotoButtons[0] = type2Button1;
		type2PhotoButtons[1] = type2Button2;
		type2PhotoButtons[2] = type2Button3;
		type2PhotoButtons[3] = type2Button4;
		type2PhotoButtons[4] = type2Button5;
		type2PhotoButtons[5] = type2Button6;
		type2PhotoButtons[6] = type2Button7;
		type2PhotoButtons[7] = type2Button8;
		type2PhotoButtons[8] = type2Button9;
		type2PhotoButtons[9] = type2Button10;
		type2PhotoButtons[10] = type2Button11;
		type2PhotoButtons[11] = type2Button12;

		type2DefaultPlaceHolder = new Sprite[type2PhotoButtons.Length];
		for (int i = 0; i < type2PhotoButtons.Length; i++) {
			type2DefaultPlaceHolder [i] = type2PhotoButtons [i].GetComponent<Image> ().sprite;
			type2DefaultPos [i] = type2PhotoButtons [i].transform.localPosition;
		}

		// type1
		Button type1Button1 = photoHolder.transform.Find("Type1/Photo1").GetComponent<Button>();
		Button type1Button2 = photoHolder.transform.Find("Type1/Photo2").GetComponent<Button>();
		Button type1Button3 = photoHolder.transform.Find("Type1/Photo3").GetComponent<Button>();
		Button type1Button4 = photoHolder.transform.Find("Type1/Photo4").GetComponent<Button>();
		Button type1Button5 = photoHolder.transform.Find("Type1/Photo5").GetComponent<Button>();
		Button type1Button6 = photoHolder.transform.Find("Type1/Photo6").GetComponent<Button>();

		// These numbers overlap the type 2 numbers; ButtonClickHandler tells the two groups apart
		// by the current level's type.
		type1Button1.onClick.AddListener (()=>{ButtonClickHandler(1);});
		type1Button2.onClick.AddListener (()=>{ButtonClickHandler(2);});
		type1Button3.onClick.AddListener (()=>{ButtonClickHandler(3);});
		type1Button4.onClick.AddListener (()=>{ButtonClickHandler(4);});
		type1Button5.onClick.AddListener (()=>{ButtonClickHandler(5);});
		type1Button6.onClick.AddListener (()=>{ButtonClickHandler(6);});

		type1PhotoButtons = new Button[6];
		type1PhotoButtons [0] = type1Button1;
		type1PhotoButtons [1] = type1Button2;
		type1PhotoButtons [2] = type1Button3;
		type1PhotoButtons [3] = type1Button4;
		type1PhotoButtons [4] = type1Button5;
		type1PhotoButtons [5] = type1Button6;

		type1DefaultPlaceHolder = new Sprite[type1PhotoButtons.Length];
		for (int i = 0; i < type1DefaultPlaceHolder.Length; i++) {
			type1DefaultPlaceHolder [i] = type1PhotoButtons [i].GetComponent<Image> ().sprite;
			type1DefaultPos [i] = type1PhotoButtons [i].transform.localPosition;
		}
		base.Init ();
	}

	/// <summary>
	/// Builds the same listeners in a loop. The copy into index gives each lambda its own value,
	/// because a C# for-loop variable is shared by every iteration.
	/// </summary>
	void InitPhotoButtons(int type, Button[] photoButtons)
	{
		GameObject photoHolder = transform.Find("Photo Holder").gameObject;

		for (int i = 1; i <= photoButtons.Length; i++) {
			Button newButton = photoHolder.transform.Find ("Type" + type + "/Photo" + i).GetComponent<Button> ();
			int index = i;
			newButton.onClick.AddListener (() => {
				ButtonClickHandler (index);
			});
			photoButtons [i - 1] = newButton;
		}
	}

	/// <summary>
	/// Undoes what a round did to the photos: the sprite from OpenPhotos, the rotation and position
	/// from DropWrongPhotos, and the hiding by clear half.
	/// </summary>
	void ResetPhotoButtons(Button[] photoButtons, int type)
	{
		Sprite[] defaultPlaceHolderList = (type == 1) ? type1DefaultPlaceHolder : type2DefaultPlaceHolder;

		for (int i = 0; i < photoButtons.Length; i++) {
			Button button = photoButtons [i];
			Image image = button.GetComponent<Image>();
			image.sprite = defaultPlaceHolderList [i];
			button.transform.localRotation = Quaternion.identity;
			button.transform.localPosition = (type == 1) ? type1DefaultPos[i] : type2DefaultPos[i];
			button.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Leaves the button at the right answer's column and row in place. Each other button turns 180
	/// degrees and falls to y = -Screen.height over 0.5 s, and each start is 0.05 s after the
	/// previous one.
	/// </summary>
	IEnumerator DropWrongPhotos(Button[] photoButtons)
	{
		for (int i = 0; i < photoButtons.Length; i++) {
			Button button = photoButtons [i];
			PhotoContainer buttonPhotoContainer = button.GetComponent<PhotoContainer> ();
			if (buttonPhotoContainer.column == rightAnswerColumn && buttonPhotoContainer.row == rightAnswerRow) {
				continue;
			}
			LeanTween.rotateAround (photoButtons[i].GetComponent<RectTransform>(), Vector3.forward, 180, 0.5f);
			LeanTween.move(photoButtons[i].GetComponent<RectTransform>(), new Vector2(photoButtons[i].GetComponent<RectTransform>().localPosition.x, -Screen.height), 0.5f);
			yield return new WaitForSeconds (0.05f);
		}
	}

	/// <summary>
	/// Only tints the photos, dark when a pause or store screen opens and back to white over 0.8 s;
	/// the buttons stay clickable.
	/// </summary>
	void EnablePhotoButtons(Button[] photoButtons, bool enable)
	{
		for (int i = 0; i < photoButtons.Length; i++) {
			Button button = photoButtons [i];
			if (enable) {
				LeanTween.color (button.GetComponent<RectTransform> (), Color.white, 0.8f).setEase(LeanTweenType.easeInQuad);
			} else {
				LeanTween.color (button.GetComponent<RectTransform> (), Color.black, 0.8f);
			}
		}
	}

	public override void Activate ()
	{
		StartGame ();
		base.Activate();
	}

	public override void WillActivate()
	{
		ReInitialize();
		base.WillActivate();
	}

	/// <summary>
	/// Scales each step to 1 over 0.5 s, starting with count 2. ReInitialize sets countDownImgs[2],
	/// the callbacks show [1] and then [0], and when count reaches -1 Shoot runs.
	/// </summary>
	public void StartGame()
	{
		GameObject countDown = transform.Find("CountDown").gameObject;
		CountDown(1f, 0.5f, countDown, 2);
	}

	/// <summary>
	/// Pausing stops Update from ticking the timer; the Pause screen's resume events later restore
	/// the tint and clear paused.
	/// </summary>
	public void OnPauseClicked()
	{
		PlayClip ("button");
		paused = true;
		EnablePhotoButtons (currentTypePhotoButtons, false);
		ScreenManager.Show("Pause");
	}

	public void OnStoreClicked()
	{
		PlayClip ("button");
		paused = true;
		EnablePhotoButtons (currentTypePhotoButtons, false);
		ScreenManager.Show("Store");
	}

	public void OnStoreClosedStart ()
	{
		EnablePhotoButtons (currentTypePhotoButtons, true);
	}

	/// <summary>
	/// Updates the count labels from the saved configuration before play continues.
	/// </summary>
	public void OnStoreClosedComplete()
	{
		RefreshValues ();
		paused = false;
	}

	public void OnResumeStart ()
	{
		EnablePhotoButtons (currentTypePhotoButtons, true);
	}

	public void OnResumeComplete()
	{
		paused = false;
	}

	/// <summary>
	/// Only restores the tint; paused stays true.
	/// </summary>
	public void OnMenuStart()
	{
		EnablePhotoButtons (currentTypePhotoButtons, true);
	}

	/// <summary>
	/// Nothing is spent or frozen when the saved count is zero. The decrement is saved before the
	/// freeze starts.
	/// </summary>
	private void OnFreezeTime()
	{
		PlayClip ("button");
		GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration ();
		if (gameConfiguration.freezeTime > 0) {
			gameConfiguration.freezeTime--;
			GameUtility.Save (gameConfiguration);
			RefreshValues ();
			StartCoroutine (StartFreezingTime ());
		}
	}

	private void OnMoreTime()
	{
		PlayClip ("button");
		GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration ();
		if (gameConfiguration.moreTime > 0) {
			gameConfiguration.moreTime--;
			GameUtility.Save (gameConfiguration);
			RefreshValues ();

			// Adds 250 up to 1000; for example 600 becomes 850, while 850 becomes 1000 instead of
			// 1100.
			int val = 250;
			if (timeLeft + val > 1000) {
				timeLeft = 1000;
			} else {
				timeLeft += val;
			}
			PlayClip ("moretime");
		}
	}

	private void OnClearHalf()
	{
		PlayClip ("button");
		GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration ();
		if (gameConfiguration.clearHalf > 0) {
			gameConfiguration.clearHalf--;
			GameUtility.Save (gameConfiguration);
			RefreshValues ();
			Level level = LevelManager.SharedInstance ().currentLevel;

			int[] columns = new int[2];
			int row = 0;
			// Type 2 grids use columns 1 to 4 and hide the two columns on the other side from the
			// answer: an answer in column 2 hides columns 3 and 4. Type 1 grids use rows 1 and 2
			// and hide the row that does not hold the answer.
			if (level.type == 2) {
				if (rightAnswerColumn == 3 || rightAnswerColumn == 4) {
					columns [0] = 1;
					columns [1] = 2;
				} else {
					columns [0] = 3;
					columns [1] = 4;
				}
			} else {
				if (rightAnswerRow == 1) {
					row = 2;
				} else {
					row = 1;
				}
			}

			for (int i = 0; i < currentTypePhotoButtons.Length; i++) {
				PhotoContainer photoContainer = currentTypePhotoButtons [i].GetComponent<PhotoContainer> ();
				if (level.type == 2) {
					foreach (int column in columns) {
						if (column == photoContainer.column) {
							currentTypePhotoButtons [i].gameObject.SetActive (false);
							break;
						}
					}
				} else {
					if (row == photoContainer.row) {
						currentTypePhotoButtons [i].gameObject.SetActive (false);
					}
				}
			}
			// Allowed once per round; ReInitialize makes the button clickable again.
			clearHalf.interactable = false;

		}
	}

	/// <summary>
	/// Only raises the flag when a skip is owned. The next Update settles the level as won and
	/// spends the skip there.
	/// </summary>
	private void OnSkipLevel()
	{
		PlayClip ("button");
		GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration ();
		if (gameConfiguration.skipLevel > 0) {
			levelSkipped = true;
		}
	}

	IEnumerator StartFreezingTime()
	{
		timeFrozen = true;
		PlayClip ("freeze");
		yield return new WaitForSeconds (10f);
		timeFrozen = false;
	}

	/// <summary>
	/// Reads the saved configuration each time, so the labels show whatever was last saved.
	/// </summary>
	public override void RefreshValues()
	{
		GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration();
		transform.Find("Coins").GetComponentInChildren<Text>().text = gameConfiguration.coins.ToString();
		freezeTime.GetComponentInChildren<Text> ().text = gameConfiguration.freezeTime.ToString ();
		moreTime.GetComponentInChildren<Text> ().text = gameConfiguration.moreTime.ToString ();
		clearHalf.GetComponentInChildren<Text> ().text = gameConfiguration.clearHalf.ToString ();
		skipLevel.GetComponentInChildren<Text> ().text = gameConfiguration.skipLevel.ToString ();
	}

	void Update()
	{
		// While paused or after the round ends, nothing below runs: the timer, bullets and wheel
		// all stop.
		if (paused || gameOver)
			return;

		// Turns the store wheel 80 degrees per second; the negative z rotates it clockwise.
		storeWheel.transform.Rotate (0, 0, -80*Time.deltaTime);
		timerText.text = timeLeft.ToString();

		UpdateBullets ();

		// The timeout is checked before the win, so a round whose time has reached 0 ends as a
		// loss even if a correct click came in that frame.
		if (timeLeft <= 0)
		{
			GameConfiguration config = GameUtility.GetGameConfiguration ();
		
			Level level = LevelManager.SharedInstance().currentLevel;
			// The video offer comes up on every type 1 level, and on other levels when
			// GameOverScreen.count is even. level.watchVideo limits it to once per level. The
			// early return leaves gameOver false; after the dialog unpauses, a timer still at 0
			// skips the offer and reaches the timeout below.
			if (GameOverScreen.count % 2 == 0 || level.type == 1) {
				if (!level.watchVideo) {
					level.watchVideo = true;
					paused = true;
					watchVideoDialog = ScreenManager.ShowDialog ("WatchVideo");
					return;
				}
			}
				
			transform.Find ("Blocker").gameObject.SetActive (true);
			PlayClip ("timeout");
			transform.Find ("TimedOut").gameObject.SetActive (true);

			// gameOver is set in the same frame, so Update stops while the coroutine waits.
			StartCoroutine(WaitUntilInterval(false, Bonus.NONE));
			gameOver = true;

			// Sends progress back to the first level of the current block of five. Level 13 gives
			// (12/5)*5+1 = 11 and level 5 gives 1, because the division is on integers.
			int completedLevel = (Mathf.FloorToInt((level.id-1)/5))*5+1;
			config.currentLevel = completedLevel;
			GameUtility.Save (config);
		}

		else if (levelSkipped||spotted)
		{
			transform.Find ("Blocker").gameObject.SetActive (true);
			PlayClip ("win");

			Level level = LevelManager.SharedInstance().currentLevel;
			GameObject photoHolder = transform.Find("Photo Holder").gameObject;
			// The right button is found by name from the level type and rightAnswerIndex.
			Button rightButton = photoHolder.transform.Find("Type" + level.type + "/Photo" + rightAnswerIndex).GetComponent<Button>();

			Bonus tempBonus = Bonus.NONE;
			// The test for 25 comes first, so level 50 gets CLEAR_HALF and not FREEZE_TIME; 20
			// gets FREEZE_TIME, 15 gets MORE_TIME and 7 gets NONE.
			if (level.id % 25 == 0) {
				tempBonus = Bonus.CLEAR_HALF;
			} else if (level.id % 10 == 0) {
				tempBonus = Bonus.FREEZE_TIME;
			} else if (level.id % 5 == 0) {
				tempBonus = Bonus.MORE_TIME;
			}

			// When there is no next level, the completedAllLevels flag is saved. Otherwise the
			// next level's id is reported as the score and the achievement.
			Level nextLevel = LevelManager.SharedInstance().NextLevel(LevelManager.SharedInstance().currentLevel);
			if (nextLevel == null) {
				GameConfiguration cfg = GameUtility.GetGameConfiguration ();
				cfg.completedAllLevels = true;
				GameUtility.Save (cfg);
			} else {
				PlayStore.ReportScore (nextLevel.id, "YOUR_LEADERBOARD_ID");
				PlayStore.ReportAchievement (nextLevel.id);
			}

			LevelManager.SharedInstance().Save(nextLevel);

			// Keeps the particle system's own z and moves only its x and y onto the right photo.
			starEmission.transform.position = new Vector3(rightButton.transform.position.x, rightButton.transform.position.y, starEmission.transform.position.z);
			starEmission.GetComponent<ParticleSystem> ().Play ();

			RectTransform rightButtonRect = rightButton.GetComponent<RectTransform> ();
			star.transform.position = rightButton.transform.position;
			// The localPosition set here replaces the world position just assigned: half a width
			// left of the photo's centre and a quarter height above it.
			star.transform.localPosition = new Vector2(rightButton.transform.localPosition.x-rightButtonRect.rect.width/2, rightButton.transform.localPosition.y+rightButtonRect.rect.height/4);

			star.SetActive (true);

			StartCoroutine (DropWrongPhotos (currentTypePhotoButtons));

			if (levelSkipped) {
				GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration ();
				gameConfiguration.skipLevel--;
				GameUtility.Save (gameConfiguration);
				RefreshValues ();
			}

		
			gameOver = true;

			// gameOver is true at this point, so the result is always passed as a success.
			StartCoroutine(WaitUntilInterval(gameOver, tempBonus));
		}

		else
		{
			// While frozen the accumulator does not grow, so the timer resumes from the same point
			// when the freeze ends.
			if (timeFrozen) {
				freezeImage.transform.Rotate (0f, 0f, 100 * Time.deltaTime);
			} else {
				cumulativeTime += Time.deltaTime;
				if (cumulativeTime >= timeOffset) {
					// Resetting to 0 throws away the overshoot past timeOffset, which makes each
					// tick take slightly longer than timeOffset.
					cumulativeTime = 0;
					timeLeft--;
				}
			}
		}
	}

	/// <summary>
	/// Adds 500 with no cap, so a timer at 0 goes to 500 and play resumes.
	/// </summary>
	public void ContinueByVideo()
	{
		ScreenManager.HideDialog (watchVideoDialog);
		timeLeft = timeLeft + 500;
		paused = false;
	}

	/// <summary>
	/// Correct clicks after the round has ended are ignored. A wrong click costs 400, or 500 on
	/// type 1 levels, and never goes below 0: at 300 the timer drops to 0 and the next Update times
	/// out.
	/// </summary>
	private void ButtonClickHandler(int index)
	{
		Level level = LevelManager.SharedInstance ().currentLevel;
		GameObject photoHolder = transform.Find ("Photo Holder").gameObject;
		Button button = photoHolder.transform.Find ("Type" + level.type + "/Photo" + index).GetComponent<Button> ();
		if (index == rightAnswerIndex) {
			if (!gameOver) {
				spotted = true;
			}
		}
		else
		{
			PlayClip ("error");
			int subtractValue = 400;
			if (level.type == 1) {
				subtractValue = 500;
			}
			timeLeft = timeLeft - subtractValue < 0 ? 0 : timeLeft - subtractValue;
			// Moves the shared "result" image onto the clicked photo and plays its "Wrong" trigger
			// with starAnimator.
			GameObject result = transform.Find("result").gameObject;
			result.transform.position = button.transform.position;
			result.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(85, 100);
			result.GetComponent<Image>().transform.localScale = new Vector3(1, 1, 1);
			result.GetComponent<Image>().sprite = wrongTick;


			Animator tempAnimator = result.GetComponent<Animator>();
			tempAnimator.runtimeAnimatorController = starAnimator;
			result.SetActive (true);
			tempAnimator.SetTrigger ("Wrong");

			// Cancels any running tween on the photo first, so a repeated wrong click restarts the
			// shake instead of stacking tweens.
			LeanTween.cancel (button.gameObject);
			LeanTween.rotateAroundLocal(button.gameObject,Vector3.forward,20,0.2f).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(2);
		}
	}

	/// <summary>
	/// The 3.1 s wait lets the win or timeout animations play. The time passed on is timeLeft as it
	/// stands when the wait ends.
	/// </summary>
	IEnumerator WaitUntilInterval (bool success, Bonus bonus)
	{
		yield return new WaitForSeconds (3.1f);
		GameOverScreen gameOverScreen = (GameOverScreen)ScreenManager.ScreenByName("Game Over");
		gameOverScreen.SetResult(success, timeLeft, bonus);
		ScreenManager.Switch(GameObject.Find("Game Play"), gameOverScreen.gameObject);
	}

	/// <summary>
	/// Returns the first clip with an exactly matching name, or null if there is none.
	/// </summary>
	AnimationClip GetAnimationClip (RuntimeAnimatorController animator, string clipName)
	{
		foreach (AnimationClip clip in animator.animationClips) {
			if (clip.name == clipName) {
				return clip;
			}
		}
		return null;
	}

	void LoadLevel()
	{
		Level level = LevelManager.SharedInstance().currentLevel;

		// With no current level the photos keep their default sprites and no right answer is
		// picked.
		if(level != null)
		{
			int type = level.type;

			if (type == 1)
			{
				timeOffset = 0.12f;
			} else
			{
				timeOffset = 0.06f;
			}
			// Random.Range with integers excludes its maximum, so this gives 1 to the button
			// count: 1 to 6 or 1 to 12.
			rightAnswerIndex = Random.Range(1, currentTypePhotoButtons.Length + 1);
			StartCoroutine(OpenPhotos(level));
		}
	}

	/// <summary>
	/// Waiting zero seconds still yields one frame, so the photos pop in one per frame, each
	/// scaling from 0.1 to 1 with a bounce.
	/// </summary>
	IEnumerator OpenPhotos(Level level)
	{
		for (int i = 0; i < currentTypePhotoButtons.Length; i++) {
			if (rightAnswerIndex == i + 1) {
				rightAnswerColumn = currentTypePhotoButtons [i].GetComponent<PhotoContainer> ().column;
				rightAnswerRow = currentTypePhotoButtons [i].GetComponent<PhotoContainer> ().row;

				currentTypePhotoButtons [i].GetComponent<Image> ().sprite = level.correctSprite;
			} else {
				currentTypePhotoButtons [i].GetComponent<Image> ().sprite = level.wrongSprite;
			}
			currentTypePhotoButtons [i].GetComponent<RectTransform> ().localScale = new Vector2 (0.1f, 0.1f);
			LeanTween.scale (currentTypePhotoButtons [i].GetComponent<RectTransform> (), new Vector2 (1f, 1f), 0.5f).setEase(LeanTweenType.easeOutBounce);
			yield return new WaitForSeconds (0f);
		}
	}

	void UpdateBullets()
	{
		// i is the number of bullets to show: 1000 and 901 give 10, 900 gives 9, 1 gives 1 and 0
		// gives 0.
		int  i = Mathf.CeilToInt(timeLeft / 100f);
		// At i = leftBullets.Length or more, every bullet is reloaded. Below that, the last i
		// elements of the array stay opaque and the rest fade out, so the array empties from its
		// front.
		if (i < leftBullets.Length) {
			for (int j = 0; j < leftBullets.Length; j++) {
				SpriteRenderer sprite = leftBullets [leftBullets.Length - 1 - j];
				if (j < i) {
					sprite.color = new Color (sprite.material.color.r, sprite.material.color.g, sprite.material.color.b, 1f);
				} else {
					// Runs every frame, so the old fade is cancelled before a new one starts.
					LeanTween.cancel (sprite.gameObject);
					LeanTween.alpha (sprite.gameObject, 0f, 0.3f);
				}
			}
		} else {
			ReloadBullets ();
		}
	}

	void ReloadBullets()
	{
		for (int i = 0; i < leftBullets.Length; i++) {
			SpriteRenderer sprite = leftBullets [i];
			// A duration of 0 sets full opacity at once.
			LeanTween.alpha (sprite.gameObject, 1f, 0);
		}
	}

	/// <summary>
	/// The timer only starts here: when the shot fades out, its callback loads the level, hides the
	/// Blocker and clears paused.
	/// </summary>
	void Shoot(float aValue, float aTime, GameObject go)
	{
		PlayClip ("shoot");
		LeanTween.alpha (go.GetComponent<RectTransform>(), 1, 0f);
		LeanTween.scale (go, new Vector3 (1.3f, 1.3f, 1.3f), 0.8f).setEase (LeanTweenType.easeOutQuad);
		LeanTween.alpha (go.GetComponent<RectTransform>(), 0f, 0.8f).setOnComplete(() =>
			{
				go.SetActive(false);
				this.LoadLevel();
				this.transform.Find("Blocker").gameObject.SetActive(false);
				paused = false;
			}).setEase(LeanTweenType.easeInQuad);
	}
	/// <summary>
	/// Calls itself from each scale tween's callback, lowering count until it goes below zero.
	/// </summary>
	void CountDown(float aValue, float aTime, GameObject go, int count)
	{
		LeanTween.alpha(go.GetComponent<RectTransform>(), 1, 0);
		LeanTween.alpha(go.GetComponent<RectTransform>(), 0, aTime).setEase(LeanTweenType.easeInExpo);
		LeanTween.scale(go, new Vector3(aValue, aValue, aValue), aTime).setOnComplete(() =>
		{
			count--;
			if (count >= 0){
				go.transform.localScale = new Vector3(0, 0, 0);
				go.GetComponent<Image>().sprite = countDownImgs[count];
				this.CountDown(aValue, aTime, go, count);
			}
			else{
				go.SetActive(false);
				this.Shoot(1, 0.5f, transform.Find("Shoot").gameObject);
			}
		}).setEase(LeanTweenType.easeOutQuad);
	}

	/// <summary>
	/// Removes the video-dialog handler that ReInitialize adds, so handlers do not pile up across
	/// rounds.
	/// </summary>
	public override void DeActivate()
	{
		WatchVideoScreen.OnDialogClosed -= OnWatchVideoDialogClosed;
		base.DeActivate ();
	}

	/// <summary>
	/// Resets all round state before the countdown. The Blocker is moved to the last sibling and
	/// shown, so it covers the photos and catches input until Shoot hides it.
	/// </summary>
	private void ReInitialize()
	{
		star.SetActive (false);

		WatchVideoScreen.OnDialogClosed += OnWatchVideoDialogClosed;

		base.transform.Find ("Blocker").SetAsLastSibling ();
		gameOver = false;
		spotted = false;
		timeFrozen = false;
		levelSkipped = false;
		timeLeft = 1000;
		timerText.text = timeLeft.ToString();
		transform.Find ("Blocker").gameObject.SetActive (true);
		transform.Find ("TimedOut").gameObject.SetActive (false);

		GameObject countDown = transform.Find("CountDown").gameObject;
		GameObject shoot = transform.Find("Shoot").gameObject;
		countDown.SetActive(true);
		// The countdown and shot start at zero scale; the tweens in CountDown and Shoot grow them.
		countDown.transform.localScale = new Vector3(0, 0, 0);
		countDown.GetComponent<Image>().sprite = countDownImgs[2];
		shoot.SetActive(true);
		shoot.transform.localScale = new Vector3(0, 0, 0);

		foreach (SpriteRenderer sprite in leftBullets) {
			sprite.gameObject.SetActive (true);
		}

		foreach (SpriteRenderer sprite in rightBullets) {
			sprite.gameObject.SetActive (true);
		}

		GameObject photoHolder = transform.Find ("Photo Holder").gameObject;
		GameObject type1 = photoHolder.transform.Find ("Type1").gameObject;
		GameObject type2 = photoHolder.transform.Find ("Type2").gameObject;

		Level level = LevelManager.SharedInstance ().currentLevel;
		// currentLevel is read without a null check here, so it must be set before the screen
		// activates.
		transform.Find ("Level_txt").GetComponent<Text> ().text = "level " + level.id.ToString ();

		if (level.type == 1) {
			currentTypePhotoButtons = type1PhotoButtons;
			type1.SetActive (true);
			type2.SetActive (false);
			ResetPhotoButtons (type1PhotoButtons, 1);
		} else {
			currentTypePhotoButtons = type2PhotoButtons;
			type1.SetActive (false);
			type2.SetActive (true);
			ResetPhotoButtons (type2PhotoButtons, 2);
		}

		// Re-enables clear half, which OnClearHalf turns off for the rest of a round.
		clearHalf.interactable = true;
		RefreshValues ();
		UpdateBullets();
	}

	/// <summary>
	/// Closing the video dialog resumes the timer.
	/// </summary>
	void OnWatchVideoDialogClosed()
	{
		paused = false;
	}

}
