// Stand-in for the Audience Network SDK's interstitial (namespace AudienceNetwork); its delegate types are the game's own, in src/AudienceNetwork.
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        private bool loaded;
        private bool disposed;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClick;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClose;

        /// <summary>
        /// The placement id is ignored here, and loads go through AdStandIn's timing; the real SDK
        /// requests an ad for that placement from the network.
        /// </summary>
        public InterstitialAd(string placementId)
        {
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            AdStandIn.Load("Fan", () =>
            {
                if (disposed) return;
                loaded = true;
                if (InterstitialAdDidLoad != null) InterstitialAdDidLoad();
            }, () =>
            {
                if (!disposed && InterstitialAdDidFailWithError != null) InterstitialAdDidFailWithError("No fill");
            });
        }

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            AdStandIn.Show("Fan", "interstitial", () =>
            {
                if (InterstitialAdWillLogImpression != null) InterstitialAdWillLogImpression();
            }, null, () =>
            {
                if (InterstitialAdDidClose != null) InterstitialAdDidClose();
            });
            return true;
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
