using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The server's answer: its time and the app-rater settings.
/// </summary>
[Serializable]
public class ServerSettings
{
	public long serverTime;
	public AppRater appRater;
}

/// <summary>
/// Fetches the game server's settings. The server's address is a setting, given by whoever starts
/// the game.
/// </summary>
public class RestAPI
{
	public delegate void AppRaterReceived(AppRater appRater);
	public delegate void ServerTimeReceived(long serverTime);

	private static RestAPI restAPI = new RestAPI();

	public string serverUrl;

	public static RestAPI SharedInstance()
	{
		return restAPI;
	}

	public void Init(MonoBehaviour owner, AppRaterReceived onAppRater, ServerTimeReceived onServerTime)
	{
		owner.StartCoroutine(FetchSettings(onAppRater, onServerTime));
	}

	/// <summary>
	/// On an error it only logs, so neither callback is called.
	/// </summary>
	private IEnumerator FetchSettings(AppRaterReceived onAppRater, ServerTimeReceived onServerTime)
	{
		WWW www = new WWW(serverUrl);
		while (!www.isDone)
		{
			yield return null;
		}

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("RestAPI error: " + www.error);
			yield break;
		}
		ServerSettings settings = JsonUtility.FromJson<ServerSettings>(www.text);
		onServerTime(settings.serverTime);
		onAppRater(settings.appRater);
	}
}
