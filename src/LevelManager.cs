/*
 * Holds the level list for the session. Load parses the "imagedata" text resource into Level
 * objects, lookups scan the list by id, and the current level is read from and saved to
 * GameConfiguration. LoadTexture is a coroutine that fetches an image from StreamingAssets and
 * hands it to a callback. Load must run before any lookup, because levels is null until then.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public static LevelManager levelManager;
	private void Start ()
	{
	}

	public static LevelManager SharedInstance ()
	{
		return levelManager;
	}

	public Level[] levels { get; set; }
	private void Awake ()
	{
		if (levelManager == null)
		{
			levelManager = this;
			DontDestroyOnLoad (levelManager);
		} else if (levelManager != this)
		{
			Destroy (gameObject);
			return;
		}
	}

	public void Load ()
	{
		TextAsset imageData = Resources.Load<TextAsset> ("imagedata");
		levels = JsonHelper.getJsonArray<Level> (imageData.text);
	}

	public Level LevelById (int levelId)
	{
		foreach (Level level in levels)
		{
			if (level.id == levelId)
			{
				return level;
			}
		}
		return null;
	}

	/// <summary>
	/// Matches on id + 1 rather than array position: after id 9, a missing id 10 returns null.
	/// </summary>
	public Level NextLevel (Level level)
	{
		int levelId = level.id + 1;
		foreach (Level nextLevel in levels)
		{
			if (nextLevel.id == levelId)
			{
				return nextLevel;
			}
		}
		return null;
	}

	public Level currentLevel {
		get {
			return LevelById (GameUtility.GetGameConfiguration ().currentLevel);
		}
	}

	public void Save (Level level)
	{
		// A null level is ignored, so the stored current level stays unchanged.
		if (level != null)
		{
			GameConfiguration config = GameUtility.GetGameConfiguration ();
			config.currentLevel = level.id;
			GameUtility.Save (config);
		}
	}

	public IEnumerator LoadTexture (string assetPath, System.Action<Texture2D> action)
	{
		WWW www = new WWW (Path.Combine (Application.streamingAssetsPath, assetPath));

		while (!www.isDone)
		{
			yield return null;
		}

		// check for errors
		if (!string.IsNullOrEmpty (www.error))
		{
			Debug.Log ("Error: " + www.error);
			yield return null;
		}
		else if (www.texture is Texture2D texture && action != null)
		{
			action.Invoke (texture);
		}
		www.Dispose ();
	}
}
