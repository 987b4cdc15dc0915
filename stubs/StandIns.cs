// Helpers of the stand-ins, not an outside product: a hidden scene object whose coroutines carry their delayed work, and the ad SDK stand-ins' timing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StandInRunner : MonoBehaviour
{
    private static StandInRunner runner;

    public static Coroutine Run(IEnumerator routine)
    {
        if (runner == null) runner = new GameObject("StandInRunner").AddComponent<StandInRunner>();
        return runner.StartCoroutine(routine);
    }

    /// <summary>Runs the action after the given seconds of game time, at the earliest in the next frame.</summary>
    public static void After(float seconds, Action action)
    {
        Run(Delay(seconds, action));
    }

    private static IEnumerator Delay(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}

/// <summary>
/// An ad is ready a frame after its load; a shown ad opens in the next frame and closes after it has played
/// PlaySeconds of game time. A network named in NoAds never gets an ad.
/// </summary>
public static class AdStandIn
{
    public const float PlaySeconds = 2f;
    public static readonly HashSet<string> NoAds = new HashSet<string>();

    static AdStandIn()
    {
        EnginePlayer.SceneEnded += () => NoAds.Clear();
    }

    public static void Load(string network, Action loaded, Action failed = null)
    {
        StandInRunner.After(0, () =>
        {
            if (!NoAds.Contains(network)) loaded();
            else if (failed != null) failed();
        });
    }

    public static void Show(string network, string ad, Action opened, Action rewarded, Action closed)
    {
        Debug.Log("[ad] " + network + " " + ad);
        StandInRunner.Run(Play(opened, rewarded, closed));
    }

    private static IEnumerator Play(Action opened, Action rewarded, Action closed)
    {
        yield return null;
        if (opened != null) opened();
        yield return new WaitForSeconds(PlaySeconds);
        if (rewarded != null) rewarded();
        closed();
    }
}
