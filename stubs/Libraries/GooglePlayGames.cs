// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi), a
// sign-in and leaderboard service that is not rebuilt: activating it lets the social platform's
// local user sign in, and the leaderboard prints the scores reported.
using System;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; private set; }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null)
                Instance = new PlayGamesPlatform();
            Social.activated = true;
            return Instance;
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[leaderboard] " + (Social.scores.Count == 0 ? "no scores" : string.Join(", ", Social.scores.Select(p => p.Key + ": " + p.Value))));
        }
    }
}
