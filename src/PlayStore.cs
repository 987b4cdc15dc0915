/*
 * Routes Unity's Social API to Google Play Games. Start initializes and activates the platform
 * with a default configuration. The static methods sign in, open the native achievement and
 * leaderboard screens, and report scores, with callbacks that ignore their results.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class PlayStore : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ()
			.Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
	}

	public static void Authenticate(){
		Social.localUser.Authenticate((bool success) => {
		});
	}

	public static void ShowAchievementUI(){
		Social.ShowAchievementsUI ();
	}

	public static void ShowLeaderboardUI(){
		Social.ShowLeaderboardUI ();
	}

	public static void ReportScore(int level, string leaderboardId){
		Social.ReportScore (level, leaderboardId, (bool success) => {
		});
	}

	public static void ReportAchievement(int levels){
		// Only the exact counts 10, 25, 50, 125 and 275 report an achievement, each at 100%
		// progress; any other value reports nothing.
		switch (levels) {
			case 10:
				Social.ReportProgress ("ACHIEVEMENT_ID_10_LEVELS", 100.0, (bool result) => {});
				break;
			case 25:
				Social.ReportProgress ("ACHIEVEMENT_ID_25_LEVELS", 100.0, (bool result) => {});
				break;
			case 50:
				Social.ReportProgress ("ACHIEVEMENT_ID_50_LEVELS", 100.0, (bool result) => {});
				break;
			case 125:
				Social.ReportProgress ("ACHIEVEMENT_ID_125_LEVELS", 100.0, (bool result) => {});
				break;
			case 275:
				Social.ReportProgress ("ACHIEVEMENT_ID_275_LEVELS", 100.0, (bool result) => {});
				break;
		} 
	}
}
