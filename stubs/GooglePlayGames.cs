// Stand-in for Google Play Games, a sign-in service that is not rebuilt: it signs in the account that
// PLAY_GAMES_USER names and keeps the leaderboards in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance);

        public ILocalUser localUser => this;
        public string userName { get; private set; } = "";

        public void Authenticate(Action<bool> callback)
        {
            userName = Environment.GetEnvironmentVariable("PLAY_GAMES_USER") ?? "";
            callback(userName != "");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            leaderboards[board] = score;
            Debug.Log("Leaderboard " + board + ": " + score);
            callback(userName != "");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// These builder calls record nothing in this stub and return the same builder; the
            /// real builder keeps each requested option for the configuration it builds.
            /// </summary>
            public Builder EnableSavedGames() => this;
            public Builder RequestEmail() => this;
            public Builder RequestIdToken() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
