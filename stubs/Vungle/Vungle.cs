// Stand-in for the Vungle SDK: it caches an ad after init and after each ad, through AdStandIn's timing.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum VungleAdOrientation
{
    Portrait
}

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; internal set; }
}

public class Vungle
{
    private static bool advertAvailable;

    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    static Vungle()
    {
        EnginePlayer.SceneEnded += () => advertAvailable = false;
    }

    public static void init(string androidAppId, string iosAppId, string winAppId)
    {
        CacheAdvert();
    }

    public static bool isAdvertAvailable()
    {
        return advertAvailable;
    }

    /// <summary>
    /// Options are ignored and each finish reports a completed view; the Vungle SDK reads options
    /// and reports incomplete views as false.
    /// </summary>
    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (!advertAvailable) return;
        advertAvailable = false;
        AdStandIn.Show("Vungle", "video", () =>
        {
            if (onAdStartedEvent != null) onAdStartedEvent();
        }, null, () =>
        {
            if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true });
            CacheAdvert();
        });
    }

    private static void CacheAdvert()
    {
        AdStandIn.Load("Vungle", () => advertAvailable = true);
    }
}
