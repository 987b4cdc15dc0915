/*
 * Shows the result of a level. SetResult must store the outcome before WillActivate, which counts
 * the showing and calls ShowResult. A win picks a message from the remaining time, may award and
 * save a bonus power, and schedules a move to the level or home screen. A loss shows the wrong
 * image, schedules the home screen and may open the rating dialog. Init records the result image's
 * original size and position so results without a bonus can restore them after a bonus enlarged
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : BaseScreen {

    public Sprite rightImage;
    public Sprite wrongImage;
	public Sprite freezeTime;
	public Sprite moreTime;
    public Sprite skipLevel;
    public Sprite clearHalf;

    Transform bonusImgTransform;
    Vector2 prevRectTransformDelta;
    Vector2 prevRectTransformPosition;

    /// <summary>
    /// Static, so it counts every showing of this screen, wins and losses alike, and drives both
    /// the ad and the rating-dialog intervals.
    /// </summary>
    public static int count;

    private string[] messages = { "awesome", "amazing", "fabulous", "fantastic", "excellent", "great", "incredible", "outstanding", "superb", "terrific" };

    public override void Init ()
    {
        bonusImgTransform = transform.Find("Result Image");
        prevRectTransformDelta = bonusImgTransform.GetComponent<RectTransform>().sizeDelta;
        prevRectTransformPosition = bonusImgTransform.GetComponent<RectTransform>().localPosition;
        base.Init();
    }

	public override void WillActivate ()
	{
        base.WillActivate();
        // Incremented before ShowResult, so the first showing is seen as count 1.
        count++;

		ShowResult();

		
	}

	public override void Activate ()
	{
        Debug.Log("Activate COUNTER: " + count);
        base.Activate ();
	}

	public override void DeActivate ()
	{
	    base.DeActivate ();
		
	}

	private bool result;
	private int timeLeft;
	private GamePlayScreen.Bonus bonus;

	public void SetResult(bool result, int timeLeft,GamePlayScreen.Bonus bonus)
	{
		this.result = result;
		this.timeLeft = timeLeft;
		this.bonus = bonus;
	}

	public void ShowResult()
	{
        GameConfiguration config = GameUtility.GetGameConfiguration();

		if (result)
        {
            PlayClip("doneit");

            // The factor is a tenth of the time left, for example 650 gives 65 and "very good". A
            // negative value matches no branch and leaves the message empty.
            float factor = 0.1f * timeLeft;
            string message = string.Empty;
            if (factor >= 90)
            {
                message = messages[Random.Range(0, messages.Length)]; 
            }
            else if (factor >= 80)
            {
                message = messages[Random.Range(0, messages.Length)]; 
            }
            else if (factor >= 70)
            {
                message = messages[Random.Range(0, messages.Length)];
            }
            else if (factor >= 60)
            {
                message = "very good";
            }
            else if (factor >= 50)
            {
                message = "good";
            }
            else if (factor >= 40)
            {
                message = "good";
            }
            else if (factor >= 30)
            {
                message = "good";
            }
            else if (factor >= 20)
            {
                message = "oooooh! that was close";
            }
            else if (factor >= 10)
            {
                message = "oooooh! that was close";
            }
            else if (factor >= 0)
            {
                message = "oooooh! that was close";
            }
			
			// Seconds before the level screen opens; a bonus raises it to 5 so there is time to
			// read the award.
			float timeToNavigate = 2;
			//display different if bonus is obtained
			if (bonus != GamePlayScreen.Bonus.NONE)
			{
				GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration();
				RectTransform rec = bonusImgTransform.GetComponent<RectTransform>();
				// Bonus layout enlarges the image; the else branch undoes this on later showings.
				rec.sizeDelta = new Vector2(265,176);
                rec.localPosition = new Vector2(0,21);
				if (bonus == GamePlayScreen.Bonus.CLEAR_HALF)
				{
					gameConfiguration.clearHalf++;
					bonusImgTransform.GetComponent<Image>().sprite = clearHalf;
					message = "you've earned a clear half!";
				}
				else if(bonus == GamePlayScreen.Bonus.FREEZE_TIME)
				{
					gameConfiguration.freezeTime++;
					bonusImgTransform.GetComponent<Image>().sprite = freezeTime;
					message = "you've earned a freeze time!";
				}
				else if(bonus == GamePlayScreen.Bonus.MORE_TIME)
				{
					gameConfiguration.moreTime++;
					bonusImgTransform.GetComponent<Image>().sprite = moreTime;
					message = "you've earned a more time!";
				}
					
				GameUtility.Save(gameConfiguration);
				timeToNavigate = 5;

                 transform.Find("title").gameObject.SetActive(true);
                transform.Find("title").GetComponent<Text>().text = "free power";

			}
			else
			{
                transform.Find("title").gameObject.SetActive(false);
				bonusImgTransform.GetComponent<Image>().sprite = rightImage;
				bonusImgTransform.GetComponent<RectTransform>().sizeDelta = prevRectTransformDelta;
                bonusImgTransform.GetComponent<RectTransform>().localPosition = prevRectTransformPosition;
			}


			transform.Find("Text").GetComponent<Text>().text = message;

            // When all levels are done the home screen opens after 2 seconds, even if a bonus was
            // awarded.
            if (config.completedAllLevels)
            {
                // Invoke finds the target by its method name, so renaming ToHomeScreen or
                // ToLevelScreen breaks navigation with no compile error.
                Invoke("ToHomeScreen", 2f);
            }
            else {
                Invoke("ToLevelScreen", timeToNavigate);
            }
        }
		else
        {
            transform.Find("title").gameObject.SetActive(false);
            bonusImgTransform.GetComponent<Image>().sprite = wrongImage;
            bonusImgTransform.GetComponent<RectTransform>().sizeDelta = prevRectTransformDelta;
            bonusImgTransform.GetComponent<RectTransform>().localPosition = prevRectTransformPosition;
            transform.Find("Text").GetComponent<Text>().text = "LOOSER";
            Invoke("ToHomeScreen",2f);

            AppRater rater = config.appRater;
            // A gameovercount of zero turns the prompt off and also avoids the modulo by zero. For
            // example, with 3 the dialog shows at counts 3, 6 and 9 if the app is not yet rated.
            if (!rater.rated && rater.gameovercount != 0 && (count % rater.gameovercount) == 0)
            {
                ScreenManager.ShowDialog("AppRater");
            }
		}

        // An ad is tried on every fourth showing (4, 8, 12). If no video is ready, a static
        // interstitial is tried instead.
        if(count != 0 && ((count) % 4) == 0)
        {
            bool lastcheck = AdsService.SharedInstance().PlayVideoWithBackup(AdsService.NON_REWARD_VIDEO, false); 


            if (!lastcheck)
            {
                AdsService.SharedInstance().ShowInterstitialWithBackup(AdsService.NON_REWARD_STATIC);
            }

        }

	}

    private void ToHomeScreen()
    {
        HomeScreen homeScreen = (HomeScreen)ScreenManager.ScreenByName("Home");
		ScreenManager.Switch(gameObject, homeScreen.gameObject);
    }

    private void ToLevelScreen()
    {
        LevelScreen levelScreen = (LevelScreen)ScreenManager.ScreenByName("Level");
        ScreenManager.Switch(gameObject, levelScreen.gameObject);
    }

    void OnEnable() {
       
    }

    void OnDisable() {
       
    }

   

}
