// Stand-in for the admob plugin (namespace admob): ads are not served here; loads and shows run through AdStandIn's timing.
using UnityEngine;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdOpened = "onAdOpened";
        public const string onAdClosed = "onAdClosed";
        public const string onRewardedVideoStarted = "onRewardedVideoStarted";
        public const string onRewarded = "onRewarded";
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdPosition
    {
        public const int TOP_CENTER = 2;
        public const int BOTTOM_CENTER = 5;
    }

    public class Admob
    {
        private static Admob instance;
        private bool interstitialReady;
        private bool rewardedVideoReady;

        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;

        static Admob()
        {
            EnginePlayer.SceneEnded += () => instance = null;
        }

        public static Admob Instance()
        {
            if (instance == null) instance = new Admob();
            return instance;
        }

        /// <summary>
        /// Does nothing here, where the plugin would start the SDK with these ad unit ids.
        /// </summary>
        public void initAdmob(string bannerID, string fullID)
        {
        }

        public void setTesting(bool testing)
        {
        }

        /// <summary>
        /// Only logs the placement: no banner is drawn, and the size and margin are ignored.
        /// </summary>
        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            Debug.Log("[ad] Admob banner " + instanceName + (position == AdPosition.TOP_CENTER ? " at the top" : " at the bottom"));
        }

        public void removeBanner(string instanceName)
        {
            Debug.Log("[ad] Admob banner " + instanceName + " removed");
        }

        public void loadInterstitial()
        {
            AdStandIn.Load("Admob", () =>
            {
                interstitialReady = true;
                Raise(interstitialEventHandler, AdmobEvent.onAdLoaded);
            });
        }

        public bool isInterstitialReady()
        {
            return interstitialReady;
        }

        public void showInterstitial()
        {
            interstitialReady = false;
            AdStandIn.Show("Admob", "interstitial", () => Raise(interstitialEventHandler, AdmobEvent.onAdOpened), null,
                () => Raise(interstitialEventHandler, AdmobEvent.onAdClosed));
        }

        public void loadRewardedVideo(string id)
        {
            // The ad unit id is ignored here.
            AdStandIn.Load("Admob", () => rewardedVideoReady = true);
        }

        public bool isRewardedVideoReady()
        {
            return rewardedVideoReady;
        }

        public void showRewardedVideo()
        {
            rewardedVideoReady = false;
            AdStandIn.Show("Admob", "rewarded video", () => Raise(rewardedVideoEventHandler, AdmobEvent.onRewardedVideoStarted),
                () => Raise(rewardedVideoEventHandler, AdmobEvent.onRewarded), () => Raise(rewardedVideoEventHandler, AdmobEvent.onAdClosed));
        }

        private static void Raise(AdmobEventHandler handler, string eventName)
        {
            if (handler != null) handler(eventName, "");
        }
    }
}
