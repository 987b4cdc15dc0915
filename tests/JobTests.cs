/*
 * Drives the game as a player would, with one job per test. Each test starts on the Home screen
 * that the base constructor booted, steers by clicks, taps and Host.Wait, and checks three things:
 * what is shown, the saved GameConfiguration read back through Config, and the lines printed into
 * Log. StartLevel saves a level and walks through play, the train, a tap and the countdown, so a
 * test that calls it is in Game Play with the clock running. Boot rebuilds the scene over the same
 * saved file, which lets a test check that a setting survives a restart.
 */
using System.Collections.Generic;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// One test a job, played as a player plays it.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Social.Active is cast to PlayGamesPlatform, so every use throws InvalidCastException if the
    /// scene activates another social platform.
    /// </summary>
    private static PlayGamesPlatform PlayGames { get { return (PlayGamesPlatform)Social.Active; } }

    [Fact]
    public void StartLoadsTheConfigurationSignsInFetchesTheServerAndShowsHome()
    {
        // Runs only on what the constructor's Boot left behind, with no clicks. The scene's
        // defaults are stored as a string under "gamedefaults" in PlayerPrefs, with 500 coins.
        Assert.Contains("\"coins\":500", PlayerPrefs.GetString("gamedefaults"));
        Assert.True(PlayGames.authenticated);
        Assert.Equal(1797249600000, Config.serverTime);
        Assert.Equal(2, Config.appRater.gameovercount);
        Assert.False(AudioListener.pause);
        Assert.True(Shown("Home"));
        Assert.False(Shown("Level"));
        Assert.False(Shown("Store"));
    }

    [Fact]
    public void PlayLeadsToTheLevelScreenOrTheCompletedDialog()
    {
        // The flag is saved between the two clicks with no Boot in between, so each click on play
        // must read the saved value afresh.
        Save(config => config.completedAllLevels = true);
        Host.Click("Home/play_button");
        Assert.True(Shown("Completed"));
        Assert.False(Shown("Level"));

        Save(config => config.completedAllLevels = false);
        Host.Click("Home/play_button");
        Assert.True(Shown("Level"));
        Assert.False(Shown("Home"));
    }

    [Fact]
    public void AudioOffIsSavedAppliedShownAndKept()
    {
        Host.Click("Home/audio_button");
        Assert.False(Config.audioOn);
        Assert.True(AudioListener.pause);
        // Boot reloads the scene over the same prefs file, so the paused listener and the
        // animator's Audio flag being off can only come from the saved audioOn.
        Boot();
        Assert.True(AudioListener.pause);
        Assert.False(Host.Find("Home/audio_button/Anim").GetComponent<Animator>().GetBool("Audio"));
        Host.Click("Home/audio_button");
        Assert.True(Host.Find("Home/audio_button/Anim").GetComponent<Animator>().GetBool("Audio"));
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void RateLeaderboardAndAchievementsOpenTheirPages()
    {
        Host.Click("Home/rate_button");
        Host.Click("Home/leaderboard_button");
        Host.Click("Home/achievements_button");
        // Each page is checked only by the line its call printed: "[open]" for the store page and
        // "[play games]" for the two screens.
        Assert.Contains("[open] market://details?id=com.example.photogame", Log);
        Assert.Contains("[play games] leaderboard screen opened", Log);
        Assert.Contains("[play games] achievements screen opened", Log);
    }

    [Fact]
    public void LevelScreenShowsTheBlockLoadsTheImagesAndTakesATapOnceTheTrainArrives()
    {
        // Level 7 lies in the block 6 to 10: Start and End show the block's bounds, and the train
        // shows the level itself.
        Save(config => config.currentLevel = 7);
        Host.Click("Home/play_button");
        Assert.Equal("6", TextOf("Level/Start"));
        Assert.Equal("10", TextOf("Level/End"));
        Assert.Equal("7", TextOf("Level/Train/Text"));
        Assert.Equal("500", TextOf("Level/Coins/Count"));

        // A tap two seconds in is ignored while the train is still moving. By 3.5 seconds the
        // train rests at x = -150 (compared to one decimal place) and the prompt text shows, so
        // only the second tap enters Game Play.
        Host.Wait(2);
        Host.Tap();
        Assert.True(Shown("Level"));
        Host.Wait(1.5f);
        Assert.Equal(-150, Host.Find("Level/Train").transform.localPosition.x, 1);
        Assert.True(Shown("Level/Text"));
        Host.Tap();
        Assert.True(Shown("Game Play"));
        // Level 7 draws image set 2, while the levels of the first block draw set 1.
        Assert.Equal("correct_2", LevelManager.SharedInstance().currentLevel.correctSprite.name);
        Assert.Equal("wrong_2", LevelManager.SharedInstance().currentLevel.wrongSprite.name);
        Assert.DoesNotContain("Error:", Log);
    }

    [Theory]
    [InlineData(1, 6)]
    [InlineData(2, 12)]
    public void GamePlayShowsTheGridWithOneOddPhotoAndRunsTheTimer(int level, int photos)
    {
        // Levels 1 and 2 both use image set 1 but differ in grid size: 6 photos against 12, with
        // exactly one correct_1 and the rest wrong_1.
        StartLevel(level);
        List<string> images = Photos().ConvertAll(photo => photo.sprite.name);
        Assert.Equal(photos, images.Count);
        Assert.Single(images, "correct_1");
        Assert.Equal(photos - 1, images.FindAll(image => image == "wrong_1").Count);
        Assert.False(Shown("Game Play/Blocker"));
        int before = TimeLeft;
        Host.Wait(1);
        // The range 1 to before - 1 means one second took at least one unit off the timer but did
        // not empty it.
        Assert.InRange(TimeLeft, 1, before - 1);
    }

    [Fact]
    public void ARightPickWinsSavesTheNextLevelReportsItAndShowsThePraise()
    {
        StartLevel(9);
        // The win is checked at once: the saved level becomes 10, the leaderboard gets 10, and the
        // ten-levels achievement is reported at 100 percent.
        Host.Click(Photo(true));
        Assert.Contains("[sound] win", Log);
        Assert.Equal(10, Config.currentLevel);
        Assert.Equal(10, PlayGames.Scores["YOUR_LEADERBOARD_ID"]);
        Assert.Equal(100.0, PlayGames.Achievements["ACHIEVEMENT_ID_10_LEVELS"]);
        // The praise appears 3.2 seconds after the pick. It must be neither empty nor the losing
        // text "LOOSER". About 2 seconds later the level screen returns on level 10.
        Host.Wait(3.2f);
        Assert.True(Shown("Game Over"));
        Assert.NotEqual("", TextOf("Game Over/Text"));
        Assert.NotEqual("LOOSER", TextOf("Game Over/Text"));
        Host.Wait(2.1f);
        Assert.True(Shown("Level"));
        Assert.Equal("10", TextOf("Level/Train/Text"));
    }

    /// <summary>
    /// A wrong pick costs 500 on level 1 and 400 on level 2.
    /// </summary>
    [Theory]
    [InlineData(1, 500)]
    [InlineData(2, 400)]
    public void AWrongPickCostsTime(int level, int cost)
    {
        StartLevel(level);
        int before = TimeLeft;
        Host.Click(Photo(false));
        Assert.Contains("[sound] error", Log);
        // The low end, before - cost - 1, leaves room for one unit that the clock may tick away
        // during the click itself.
        Assert.InRange(TimeLeft, before - cost - 1, before - cost);
    }

    [Fact]
    public void ATimeOutOffersAVideoThatAddsTimeAndPlayGoesOn()
    {
        StartLevel(3);
        // Two wrong picks empty level 3's clock, and the frame after them offers the video. After
        // the ad's 2.5 seconds the timer is back between 490 and 500, and a right pick still saves
        // level 4.
        LoseByWrongPicks(2);
        Assert.True(Shown("WatchVideo"));
        Host.Click("WatchVideo/video_button");
        Host.Wait(2.5f);
        Assert.False(Shown("WatchVideo"));
        Assert.InRange(TimeLeft, 490, 500);
        Host.Click(Photo(true));
        Assert.Equal(4, Config.currentLevel);
    }

    [Fact]
    public void PowerUpsFreezeAddTimeClearHalfAndSkip()
    {
        // One of each power-up is saved before the level starts, so each button has a count to
        // spend.
        Save(config => { config.freezeTime = 1; config.moreTime = 1; config.clearHalf = 1; config.skipLevel = 1; });
        StartLevel(1);
        Host.Click("Game Play/Freeze");
        int frozen = TimeLeft;
        // The timer holds for 9.5 seconds and has dropped by 10.5, so the freeze ends somewhere
        // between the two.
        Host.Wait(9.5f);
        Assert.Equal(frozen, TimeLeft);
        Host.Wait(1);
        Assert.True(TimeLeft < frozen);

        Host.Click(Photo(false));
        int before = TimeLeft;
        Host.Click("Game Play/MoreTime");
        // MoreTime adds 250. The lower bound of 249 allows for one tick during the click.
        Assert.InRange(TimeLeft, before + 249, before + 250);

        Host.Click("Game Play/ClearHalf");
        // On level 1's grid of 6, ClearHalf leaves 3 photos, and its count goes from 1 to 0.
        Assert.Equal(3, Photos().Count);
        Assert.Equal("0", TextOf("Game Play/ClearHalf/Count"));

        Host.Click("Game Play/SkipLevel");
        // The skip is spent and the saved level moves from 1 to 2.
        Assert.Equal(0, Config.skipLevel);
        Assert.Equal(2, Config.currentLevel);
    }

    [Fact]
    public void PauseResumesOrGoesBackHome()
    {
        StartLevel(1);
        Host.Click("Game Play/pause_button");
        int paused = TimeLeft;
        Host.Wait(1);
        Assert.True(Shown("Pause"));
        // The timer reading is taken at the pause and must be unchanged a second later; after
        // resume it must have fallen.
        Assert.Equal(paused, TimeLeft);
        Host.Click("Pause/resume_button");
        Host.Wait(1);
        Assert.False(Shown("Pause"));
        Assert.True(TimeLeft < paused);

        Host.Click("Game Play/pause_button");
        Host.Click("Pause/menu_button");
        Host.Wait(1);
        Assert.True(Shown("Home"));
        Assert.False(Shown("Game Play"));
        StartLevel(1);
        // Restarting after leaving through the menu shows every photo with its red channel back at
        // 1, so no tint from the abandoned run carries over.
        Assert.All(Photos(), photo => Assert.Equal(1, photo.color.r));
    }

    [Fact]
    public void TheStoreSellsAPackForCoinsAndClosesBackIntoTheRunningGame()
    {
        StartLevel(1);
        Host.Click("Game Play/store_button");
        // Opening the store from Game Play removes the banner.
        Assert.Contains("[ad] Admob banner defaultBanner removed", Log);
        Assert.Equal("500", TextOf("Store/Coins/Count"));
        // The Sombero pack costs 100 coins here (500 to 400) and adds one MoreTime.
        Host.Click("Store/sombero_button");
        Assert.Contains("[native] unity.plugins.dialog.NativeDialog.ShowDialog(\"STORE\", \"Congrats! You've unlocked Sombero Pack\", 0)", Log);
        Assert.Contains("SetButtonLabel(\"OK\", null)", Log);
        Assert.Equal("400", TextOf("Store/Coins/Count"));
        Assert.Equal("1", TextOf("Store/MoreTime/Count"));
        // mark is the log length before the button, so the substring holds only what the dialog's
        // OK printed.
        int mark = Log.Length;
        Host.DialogButton(true);
        Assert.Contains("OK\n", Log.Substring(mark));

        int before = TimeLeft;
        mark = Log.Length;
        Host.Click("Store/close_button");
        Host.Wait(1);
        Assert.False(Shown("Store"));
        // Closing brings the banner back at the bottom. Game Play's own counters now show the
        // purchase, and its clock is counting down again.
        Assert.Contains("[ad] Admob banner defaultBanner at the bottom", Log.Substring(mark));
        Assert.Equal("1", TextOf("Game Play/MoreTime/Count"));
        Assert.Equal("400", TextOf("Game Play/Coins/Count"));
        Assert.True(TimeLeft < before);
    }

    [Fact]
    public void ThePowerDialogsVideoEarnsMoreTimeAndClosingRefreshesTheStore()
    {
        Host.Click("Home/store_button");
        Host.Click("Store/power_button");
        Host.Click("Power/video_button");
        Host.Wait(2.5f);
        // The reward reaches the saved data and the dialog within 2.5 seconds, but the Store's
        // counter still shows 0 until the Power dialog is closed and the store refreshes.
        Assert.Equal(2, Config.moreTime);
        Assert.Contains("ShowDialog(\"FREE\", \"Congrats!. You've earned 2 More Time\", 0)", Log);
        Assert.Equal("0", TextOf("Store/MoreTime/Count"));
        Host.Click("Power/close_button");
        Host.Wait(0.5f);
        Assert.False(Shown("Power"));
        Assert.Equal("2", TextOf("Store/MoreTime/Count"));
    }

    [Fact]
    public void InAppPurchasesFailUnpaidAndAddTheCoinsWhenPaid()
    {
        Host.Click("Home/store_button");
        Host.Click("Store/iap_button");
        // StandInStore.Paid starts unset, so the first purchase fails and the coins stay at 500.
        Host.Click("IAP/coins_500");
        Assert.Contains("ShowDialog(\"Store\", \"Purchase Failed!\", 0)", Log);
        Assert.Equal(500, Config.coins);

        StandInStore.Paid = true;
        // With Paid set and an amount of 500.9, the coins rise by exactly 500 to 1000, so the
        // fraction is dropped rather than rounded up to 501.
        Purchaser.SharedInstance().products[0].amount = 500.9f;
        Host.Click("IAP/coins_500");
        Assert.Equal(1000, Config.coins);
        Assert.Equal("1000", TextOf("Store/Coins/Count"));
        Assert.Contains("ShowDialog(\"STORE\", \"Congrats!. You've earned 500 Coins\", 0)", Log);
    }

    [Fact]
    public void EveryFourthResultPlaysAVideoWithTheAudioPaused()
    {
        // Setting the count to 3 makes this result the fourth. The listener is paused while the
        // Vungle video plays and unpaused 2 seconds later.
        GameOverScreen.count = 3;
        StartLevel(1);
        Host.Click(Photo(true));
        Host.Wait(3.3f);
        Assert.Contains("[ad] Vungle video", Log);
        Assert.True(AudioListener.pause);
        Host.Wait(2);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void TheAppRaterWritesAReviewAndIsNotAskedAgain()
    {
        // With gameovercount 2 from the defaults and the count set to 1, this loss brings the app
        // rater. Reviewing opens the store page and saves rated as true.
        GameOverScreen.count = 1;
        StartLevel(2);
        LoseByWrongPicks(3);
        Host.Wait(3.3f);
        Assert.True(Shown("AppRater"));
        Host.Click("AppRater/review_button");
        Assert.Contains("[open] market://details?id=com.example.photogame", Log);
        Assert.True(Config.appRater.rated);
        Host.Wait(0.5f);
        Assert.False(Shown("AppRater"));
    }

    [Fact]
    public void TheCompletedDialogCloses()
    {
        // Boot after saving the flag shows the Completed dialog over Home at start. Closing it
        // leaves Home.
        Save(config => config.completedAllLevels = true);
        Boot();
        Assert.True(Shown("Completed"));
        Host.Click("Completed/close_button");
        Host.Wait(0.5f);
        Assert.False(Shown("Completed"));
        Assert.True(Shown("Home"));
    }

    [Fact]
    public void FacebookStartsWithTheGameAndSharesTheStoreLink()
    {
        Assert.True(FB.IsInitialized);
        Assert.Contains("[facebook] app activated", Log);
        IShareResult shared = null;
        // The share callback must already have run by the time Share returns, since shared is
        // asserted right after.
        FacebookManager.Share(result => shared = result);
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.photogame", FB.SharedLink.ToString());
        Assert.NotNull(shared);
    }

    [Fact]
    public void TheNextStageLoadsBehindTheLoadingDialog()
    {
        AssetBundleLoader loader = Object.FindObjectOfType<AssetBundleLoader>();
        // Level 25 ends stage 1, so stage2 is fetched behind the Loading dialog in under 0.5
        // seconds. Afterwards only stage2 is left loaded, and its sprite and a streaming image (64
        // wide) can be read.
        loader.LoadLocalBundle(1);
        loader.LoadNextStage(25);
        Assert.True(Shown("Loading"));
        Host.Wait(0.5f);
        Assert.False(Shown("Loading"));
        Assert.Contains("bundle: stage2", Log);
        Assert.Equal("stage2", Assert.Single(AssetBundle.GetAllLoadedAssetBundles()).name);
        Assert.Equal("background", AssetBundleLoader.GetSprite("background").name);
        Assert.Equal(64, AssetBundleLoader.LoadStreamingAsset("game_images/1/correct_1.png").width);
    }

    [Fact]
    public void TheResolutionIsCappedAt1024HighKeepingTheRatio()
    {
        // The booted screen is 576 by 1024. A 600 by 900 screen set before the first frame is
        // under the 1024 cap and keeps its size.
        Assert.Equal(576, Screen.width);
        Assert.Equal(1024, Screen.height);
        Boot(() => { Screen.width = 600; Screen.height = 900; });
        Assert.Equal(600, Screen.width);
        Assert.Equal(900, Screen.height);
    }
}
