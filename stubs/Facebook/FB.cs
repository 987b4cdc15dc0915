// Stand-in for the Facebook SDK (Facebook.Unity): no sign-in service here; it keeps and prints what it is asked and calls back.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public static class FB
    {
        private class ShareResult : IShareResult
        {
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>The last link shared, kept for whoever asks.</summary>
        public static Uri SharedLink { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("[facebook] initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("[facebook] app activated");
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            SharedLink = contentURL;
            Debug.Log("[facebook] shared " + contentURL + " \"" + contentTitle + "\"");
            if (callback != null) callback(new ShareResult());
        }
    }
}
