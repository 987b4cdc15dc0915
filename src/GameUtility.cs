/*
 * Keeps the game's saved settings in one long-lived object. At start it reads a JSON copy from
 * PlayerPrefs, or seeds that copy from the inspector-set configuration, then applies the saved
 * audio state and starts Play Games sign-in. Other code fetches the shared GameConfiguration,
 * changes it and passes it to Save, which rewrites the JSON and replaces the in-memory reference.
 * The configuration loaded from PlayerPrefs and the coroutine queue are only set once Start has
 * run.
 */
using System.Diagnostics;

using UnityEngine;

[System.Serializable]
public class GameConfiguration{
    public long serverTime = -1;
    public long lastFbShareTime = -1;
    public long lastTwitterShareTime = -1;
    public int freezeTime;
    public int moreTime;
    public int clearHalf;
    public int skipLevel;
    public int currentLevel;
    public int coins;
    public bool audioOn;
    public StorePack somberoPack;
    public StorePack cowBoyPack;
    public StorePack rangerPack;
    public StorePack sherifPack;
    public StorePack marshalPack;
    public int maxWatchVideoCount;
    public bool completedAllLevels;
    public AppRater appRater;
    public AddSettings addSettings;
}

[System.Serializable]
public class StorePack{

	public int price;
    public int moreTime;
    public int freezeTime;
    public int clearHalf;
    public int skipLevel;
    public string name;
}

[System.Serializable]
public class AppRater{
	public int bootupcount;
	public int gameovercount;
	public bool active;
	public bool rated;
}

[System.Serializable]
public class AddSettings{
}

public class GameUtility : MonoBehaviour {
	private static GameUtility gameUtility;
	public GameConfiguration gameConfiguration;
    //stop watch
    public static Stopwatch stopWatch;
    public static CoroutineQueue coroutineQueue { get; private set; }
	private void Start () {
        stopWatch = new Stopwatch();
        Load ();
        coroutineQueue = new CoroutineQueue( this );
	}

    public static GameUtility SharedInstance()
    {
        return gameUtility;
    }

	private void Awake()
	{
		// The first instance takes the static slot and survives scene loads; a later copy destroys
		// its own GameObject, so every static accessor reads the first instance.
		if (gameUtility == null)
		{
			gameUtility = this;
			DontDestroyOnLoad(gameUtility);
		}
		else if (gameUtility != this)
		{
			Destroy(gameObject);
			return;
		}
	}

	public static GameConfiguration GetGameConfiguration(){
		return gameUtility.gameConfiguration;
	}

	/// <summary>
	/// Writes the whole object under "gamedefaults" and flushes, then makes the passed object the
	/// shared one. If a caller saves a different instance, later GetGameConfiguration calls return
	/// that instance.
	/// </summary>
	public static void Save(GameConfiguration gameConfiguration){
		string gameDefaults = JsonUtility.ToJson (gameConfiguration);
		PlayerPrefs.SetString ("gamedefaults", gameDefaults);
		PlayerPrefs.Save ();
		RefreshGameConfiguration (gameConfiguration);
	}

	private static void RefreshGameConfiguration(GameConfiguration gameConfiguration){
		gameUtility.gameConfiguration = gameConfiguration;
	}

	private void Load(){
		string currentVersion = PlayerPrefs.GetString ("version");
		string appVersion = Application.version;
		// A null default makes a missing key come back as null; a blank stored string is also
		// treated as absent.
		string gameDefaults = PlayerPrefs.GetString ("gamedefaults", null);
		if (gameDefaults == null || gameDefaults.Trim().Length == 0){
			// On first run the inspector-assigned values become the stored defaults and are read
			// back, so both branches below parse the same JSON.
			gameDefaults = JsonUtility.ToJson (gameConfiguration);
			PlayerPrefs.SetString ("gamedefaults", gameDefaults);
			PlayerPrefs.Save ();
			gameDefaults = PlayerPrefs.GetString ("gamedefaults");
		}

		// Both branches parse the stored JSON; when the app version differs from the recorded one,
		// the new version is also stored.
		if(!appVersion.Equals(currentVersion)){
			gameConfiguration = JsonUtility.FromJson<GameConfiguration> (gameDefaults);
			PlayerPrefs.SetString ("version", appVersion);
			PlayerPrefs.Save ();
		}else{
			gameConfiguration = JsonUtility.FromJson<GameConfiguration>(gameDefaults);
		}

		if (gameConfiguration.audioOn) {
			AudioListener.pause = false;
			AudioListener.volume = 1.0f;
		} else {
			AudioListener.pause = true;
			AudioListener.volume = 0.0f;
		}
		PlayStore.Authenticate();
	}

	private void OnDestroy () {
	}
}
