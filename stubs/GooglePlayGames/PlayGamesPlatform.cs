// Stand-in for the Play Games plugin (GooglePlayGames): no sign-in service here; it signs in at once, keeps and prints what it is asked and calls back.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform instance;

        /// <summary>The scores and achievement progress reported, kept for whoever asks.</summary>
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        public bool authenticated { get; private set; }

        public ILocalUser localUser { get { return this; } }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        /// <summary>
        /// Signs in at once and succeeds with no sign-in screen or service, unlike the plugin,
        /// which can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("[play games] signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            Debug.Log("[play games] score " + score + " on " + board);
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievements[achievementID] = progress;
            Debug.Log("[play games] achievement " + achievementID + " at " + progress);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[play games] achievements screen opened");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[play games] leaderboard screen opened");
        }
    }
}
