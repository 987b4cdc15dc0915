// Stand-in for the Chartboost SDK (namespace ChartboostSDK): its scene object and static API; ads run through AdStandIn's timing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError
    {
        NoAdFound
    }

    public class CBLocation
    {
        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public static CBLocation locationFromName(string name)
        {
            return new CBLocation(name);
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// The SDK's object in the scene: reports its initialisation on Start.
    /// </summary>
    public class Chartboost : MonoBehaviour
    {
        private static readonly HashSet<string> interstitials = new HashSet<string>();
        private static readonly HashSet<string> rewardedVideos = new HashSet<string>();

        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        static Chartboost()
        {
            EnginePlayer.SceneEnded += () =>
            {
                interstitials.Clear();
                rewardedVideos.Clear();
            };
        }

        private void Start()
        {
            // This stub always reports success as soon as the object starts; the real SDK reports
            // after its own setup and may report false.
            if (didInitialize != null) didInitialize(true);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location.ToString());
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideos.Contains(location.ToString());
        }

        public static void cacheInterstitial(CBLocation location)
        {
            AdStandIn.Load("Chartboost", () =>
            {
                interstitials.Add(location.ToString());
                if (didCacheInterstitial != null) didCacheInterstitial(location);
            }, () =>
            {
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
            });
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            // This stub raises no event on load or failure; the real SDK raises
            // didCacheRewardedVideo or didFailToLoadRewardedVideo.
            AdStandIn.Load("Chartboost", () => rewardedVideos.Add(location.ToString()));
        }

        public static void showInterstitial(CBLocation location)
        {
            interstitials.Remove(location.ToString());
            AdStandIn.Show("Chartboost", "interstitial at " + location, () =>
            {
                if (didDisplayInterstitial != null) didDisplayInterstitial(location);
            }, null, () =>
            {
                if (didDismissInterstitial != null) didDismissInterstitial(location);
                if (didCloseInterstitial != null) didCloseInterstitial(location);
            });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            rewardedVideos.Remove(location.ToString());
            AdStandIn.Show("Chartboost", "rewarded video at " + location, null, () =>
            {
                // This stub fixes the reward at 1; the real SDK passes the reward amount set for
                // the app.
                if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
            }, () =>
            {
                if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
            });
        }
    }
}
