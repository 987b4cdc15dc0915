/*
 * Checks the rules behind the jobs: level blocks and bonuses, when the video and the app rater are
 * offered, how saved data meets the scene's defaults, and the power-up limits. It also covers the
 * ad queues' fallbacks across Vungle, Admob, Chartboost and the audience network, and the error
 * paths for the server and bundles. Networks are made to have no ads by adding their names to
 * AdStandIn.NoAds inside Boot's callback, so the set is in place before the first frame. A wait of
 * about 2.5 seconds then lets the others finish loading.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    private static AdsService Ads { get { return AdsService.SharedInstance(); } }

    [Fact]
    public void LevelsComeInBlocksOfFiveAndATimeOutGoesBackToTheBlocksFirst()
    {
        // Winning level 25 sets completedAllLevels, which would send play to the Completed dialog,
        // so the flag is cleared before starting level 13.
        StartLevel(25);
        Host.Click(Photo(true));
        Host.Wait(8.4f);
        Save(config => config.completedAllLevels = false);
        StartLevel(13);
        // Level 13 lies in the block 11 to 15 and draws image set 3.
        Assert.Equal("11", TextOf("Level/Start"));
        Assert.Equal("15", TextOf("Level/End"));
        Assert.Equal("correct_3", LevelManager.SharedInstance().currentLevel.correctSprite.name);
        LoseByWrongPicks(2);
        Host.Click("WatchVideo/close_button");
        Host.Wait(3.3f);
        Assert.Equal("LOOSER", TextOf("Game Over/Text"));
        Assert.False(Shown("Game Over/title"));
        // After declining the video, the loss shows "LOOSER" with no title, and the saved level
        // falls back to 11, the first of the block.
        Assert.Equal(11, Config.currentLevel);
        Host.Wait(2.1f);
        Assert.True(Shown("Home"));
    }

    [Theory]
    [InlineData(5, "you've earned a more time!")]
    [InlineData(10, "you've earned a freeze time!")]
    [InlineData(25, "you've earned a clear half!")]
    public void EveryFifthTenthAndTwentyFifthLevelGivesItsBonus(int level, string message)
    {
        StartLevel(level);
        Host.Click(Photo(true));
        Host.Wait(3.3f);
        Assert.Equal(message, TextOf("Game Over/Text"));
        Assert.Equal("free power", TextOf("Game Over/title"));
        // Only the matching power-up rises from 0 to 1. Only level 25 also marks all levels
        // completed, and so goes Home instead of to the level screen.
        Assert.Equal(level == 5 ? 1 : 0, Config.moreTime);
        Assert.Equal(level == 10 ? 1 : 0, Config.freezeTime);
        Assert.Equal(level == 25 ? 1 : 0, Config.clearHalf);
        Assert.Equal(level == 25, Config.completedAllLevels);
        Host.Wait(5.1f);
        Assert.True(Shown(level == 25 ? "Home" : "Level"));
    }

    [Fact]
    public void TheVideoIsOfferedOncePerLevelOnlyOnType1OrAnEvenCountAndTimeNeverGoesBelowZero()
    {
        StartLevel(1);
        LoseByWrongPicks(2);
        Assert.True(Shown("WatchVideo"));
        Host.Click("WatchVideo/close_button");
        // Each wait of 5.5 seconds lets the result screen finish before the next StartLevel.
        Host.Wait(5.5f);
        StartLevel(1);
        LoseByWrongPicks(2);
        // The same level lost a second time offers no video.
        Assert.False(Shown("WatchVideo"));
        Host.Wait(5.5f);

        // Boot is not called, so the count is set by hand. An odd count on level 2's grid gets no
        // offer.
        GameOverScreen.count = 1;
        StartLevel(2);
        LoseByWrongPicks(3);
        // Three wrong picks on level 2 cost 3 × 400 = 1200 in all, and the timer reads 0, not
        // less.
        Assert.Equal(0, TimeLeft);
        Assert.False(Shown("WatchVideo"));
        Assert.True(Shown("Game Play/TimedOut"));
    }

    [Fact]
    public void TheAppRaterShowsOnEveryNthLossUntilRated()
    {
        GameOverScreen.count = 1;
        StartLevel(1);
        Host.Click(Photo(true));
        Host.Wait(3.3f);
        // A win never brings the app rater, even on the count that brings it for a loss.
        Assert.False(Shown("AppRater"));

        // Boot resets GameOverScreen.count to 0, which is why the count is set again after it.
        Boot();
        GameOverScreen.count = 1;
        StartLevel(2);
        LoseByWrongPicks(3);
        Host.Wait(3.3f);
        Assert.True(Shown("AppRater"));
        Host.Click("AppRater/close_button");
        Host.Wait(2.1f);
        Assert.False(Shown("AppRater"));

        // Once rated is saved, a loss on a count that would otherwise qualify shows no rater.
        Save(config => config.appRater.rated = true);
        GameOverScreen.count = 3;
        StartLevel(2);
        LoseByWrongPicks(3);
        Host.Wait(3.3f);
        Assert.False(Shown("AppRater"));
    }

    [Fact]
    public void AStoredConfigurationWinsOverTheScenesDefaults()
    {
        Save(config => { config.coins = 42; config.audioOn = false; });
        // The stored coins and audio setting survive a Boot over the scene's defaults, and the
        // stale version "0.9" is rewritten to "1.0".
        PlayerPrefs.SetString("version", "0.9");
        PlayerPrefs.Save();
        Boot();
        Assert.Equal(42, Config.coins);
        Assert.True(AudioListener.pause);
        Assert.Equal("1.0", PlayerPrefs.GetString("version"));
    }

    [Fact]
    public void APackNeedsTheCoins()
    {
        // 50 coins are below the pack's price of 100, so neither the coins nor moreTime change.
        Save(config => config.coins = 50);
        Host.Click("Home/store_button");
        Host.Click("Store/sombero_button");
        Assert.Contains("ShowDialog(\"STORE\", \"Not enough coins!\", 0)", Log);
        Assert.Equal(50, Config.coins);
        Assert.Equal(0, Config.moreTime);
    }

    [Fact]
    public void TheVideoQueueFallsBackToTheNextNetworkAndReCachesTheOnesWithoutAnAd()
    {
        Boot(() => AdStandIn.NoAds.Add("Vungle"));
        Host.Wait(2.5f);
        // Vungle has no ad, so the video call succeeds through an Admob interstitial instead.
        // Chartboost has no interstitial at that location at first, and has one cached 2.5 seconds
        // after the fallback.
        Assert.True(Ads.PlayVideoWithBackup(AdsService.NON_REWARD_VIDEO, false));
        Host.Frame();
        Assert.Contains("[ad] Admob interstitial", Log);
        Assert.False(Chartboost.hasInterstitial(CBLocation.locationFromName(AdsService.NON_REWARD_VIDEO)));
        Host.Wait(2.5f);
        Assert.True(Chartboost.hasInterstitial(CBLocation.locationFromName(AdsService.NON_REWARD_VIDEO)));
    }

    [Fact]
    public void AnAudienceNetworkAdThatFailsToReloadFallsBack()
    {
        Boot(() => AdStandIn.NoAds.UnionWith(new[] { "Vungle", "Chartboost", "Admob" }));
        Host.Wait(2.5f);
        // Fan loaded before it joined NoAds. Its reload then fails, and with every other network
        // empty the show returns false without leaving the audio paused.
        AdStandIn.NoAds.Add("Fan");
        FBAudienceNetworkController.SharedInstance().CacheStaticInterstitial(AdsService.NON_REWARD_STATIC);
        Host.Wait(0.5f);
        Assert.False(Ads.ShowInterstitialWithBackup(AdsService.NON_REWARD_STATIC));
        Host.Frame();
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void WithNoVideoTheResultScreenShowsAStaticInterstitial()
    {
        Boot(() => AdStandIn.NoAds.UnionWith(new[] { "Vungle", "Admob", "Fan" }));
        // Only Chartboost can serve. Its static interstitial is cached by hand, and the fourth
        // result, which wants a video, shows that static ad instead.
        ChartboostController.SharedInstance().CacheStaticInterstitial(AdsService.NON_REWARD_STATIC);
        GameOverScreen.count = 3;
        StartLevel(1);
        Host.Click(Photo(true));
        Host.Wait(4.5f);
        Assert.DoesNotContain("video", Log);
        Assert.Contains("[ad] Chartboost interstitial at NON_REWARD_STATIC", Log);
    }

    [Fact]
    public void RemoveAdsStopsEveryAdButTheRewardedOnes()
    {
        // The flag is set without a Boot, so the service must read it at each call. The rewarded
        // EARN_MORE_TIME video still plays.
        PlayerPrefs.SetInt("removeads", 1);
        Host.Wait(3.5f);
        Assert.False(Ads.PlayVideoWithBackup(AdsService.NON_REWARD_VIDEO, false));
        Assert.False(Ads.ShowInterstitialWithBackup(AdsService.NON_REWARD_STATIC));
        Assert.True(Ads.PlayVideoWithBackup(AdsService.EARN_MORE_TIME, true));
    }

    [Fact]
    public void ComingBackFromTheBackgroundShowsAnInterstitialUnlessSkipped()
    {
        Host.Wait(2.5f);
        Host.Pause(true);
        Host.Pause(false);
        Assert.Contains("[ad] Admob interstitial", Log);
        Host.Wait(2.5f);

        // mark is taken before the flag so both later returns are checked. DontShowAds skips one
        // return and is reset to 0, and a video just started also keeps the interstitial away.
        int mark = Log.Length;
        PlayerPrefs.SetInt("DontShowAds", 1);
        Host.Pause(true);
        Host.Pause(false);
        Assert.Equal(0, PlayerPrefs.GetInt("DontShowAds", 0));

        Ads.PlayVideoWithBackup(AdsService.NON_REWARD_VIDEO, false);
        Host.Pause(true);
        Host.Pause(false);
        Assert.DoesNotContain("interstitial", Log.Substring(mark));
    }

    [Fact]
    public void RefreshedPrioritiesOrderTheNextQueue()
    {
        // The keys give the order and the names pick the networks. The queue built before the
        // refresh still plays Vungle first, so the new order shows only on the following call,
        // which goes to Admob.
        Ads.RefreshAdsPriorities(new Dictionary<int, string> { { 0, "Admob" }, { 1, "Fan" } });
        Assert.Equal(new[] { AdNetwork.ADMOB, AdNetwork.FBAUDIENCE_NETWORK }, Ads.adNetworkPriorityVideo);
        Host.Wait(2.5f);
        Ads.PlayVideoWithBackup(AdsService.NON_REWARD_VIDEO, false);
        Host.Wait(3);
        Assert.Contains("[ad] Vungle video", Log);
        Ads.PlayVideoWithBackup(AdsService.NON_REWARD_VIDEO, false);
        Host.Frame();
        Assert.Contains("[ad] Admob interstitial", Log);
    }

    [Fact]
    public void AnAdmobRewardReachesTheGameThroughTheDispatcher()
    {
        // With Vungle empty, the Power video falls back to Admob's rewarded video, and its
        // onRewarded still grants the 2 MoreTime.
        Boot(() => AdStandIn.NoAds.Add("Vungle"));
        Host.Wait(3.5f);
        Host.Click("Home/store_button");
        Host.Click("Store/power_button");
        Host.Click("Power/video_button");
        Host.Wait(2.5f);
        Assert.Contains("[ad] Admob rewarded video", Log);
        Assert.Equal(2, Config.moreTime);
    }

    [Fact]
    public void MoreTimeStopsAt1000()
    {
        Save(config => config.moreTime = 1);
        StartLevel(1);
        // At the start of level 1 the timer is already near the top, so MoreTime stops at exactly
        // 1000.
        Host.Click("Game Play/MoreTime");
        Assert.Equal(1000, TimeLeft);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ClearHalfHidesTheRowOrColumnsWithoutTheOddPhoto(int level)
    {
        Save(config => config.clearHalf = 1);
        StartLevel(level);
        PhotoContainer odd = Host.Find(Photo(true)).GetComponent<PhotoContainer>();
        Host.Click("Game Play/ClearHalf");
        List<Image> photos = Photos();
        // Level 1's 6 photos keep the odd photo's row, which is 3 photos. Level 2's 12 keep its
        // pair of columns: (column - 1) / 2 maps columns 3 and 4 both to 1, leaving 6. The button
        // is then disabled.
        Assert.Equal(level == 1 ? 3 : 6, photos.Count);
        foreach (Image photo in photos)
        {
            PhotoContainer shown = photo.GetComponent<PhotoContainer>();
            if (level == 1) Assert.Equal(odd.row, shown.row);
            else Assert.Equal((odd.column - 1) / 2, (shown.column - 1) / 2);
        }
        Assert.False(Host.Find("Game Play/ClearHalf").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ASkipIsSpentOnceWhenTheLevelEnds()
    {
        Save(config => config.skipLevel = 2);
        StartLevel(1);
        Button skip = Host.Find("Game Play/SkipLevel").GetComponent<Button>();
        // Two invokes in one frame spend nothing yet. The next frame spends a single skip (2 to 1)
        // and saves level 2.
        skip.onClick.Invoke();
        skip.onClick.Invoke();
        Assert.Equal(2, Config.skipLevel);
        Host.Frame();
        Assert.Equal(1, Config.skipLevel);
        Assert.Equal(2, Config.currentLevel);
    }

    [Fact]
    public void AServerErrorIsLoggedAndTheOldValuesStay()
    {
        Save(config => config.serverTime = 5);
        // The URL is changed inside Boot's callback, so the first frame's fetch fails. After one
        // more frame the error is logged, the saved serverTime of 5 stays, and Home still shows.
        Boot(() => RestAPI.SharedInstance().serverUrl = "/missing/settings.json");
        Host.Frame();
        Assert.Contains("RestAPI error", Log);
        Assert.Equal(5, Config.serverTime);
        Assert.True(Shown("Home"));
    }

    [Fact]
    public void OnlyAStageBoundaryLoadsABundleAndAMissingOneIsLogged()
    {
        AssetBundleLoader loader = Object.FindObjectOfType<AssetBundleLoader>();
        // Level 24 is not a stage boundary, so no loading dialog appears. At 50 the bundle cannot
        // be found: the failure is logged, the dialog is gone within 0.5 seconds, and a missing
        // streaming image returns null.
        loader.LoadNextStage(24);
        Assert.False(Shown("Loading"));
        loader.LoadNextStage(50);
        Host.Wait(0.5f);
        Assert.Contains("Failed to load AssetBundle!", Log);
        Assert.False(Shown("Loading"));
        Assert.Null(AssetBundleLoader.LoadStreamingAsset("game_images/1/missing.png"));
    }
}
