// Stand-in for the Google Play Games plugin for Unity (GooglePlayGames, GooglePlayGames.BasicApi;
// sign-in and leaderboard service). The platform is the engine's local social platform: sign-in
// succeeds at once for the local player, scores and achievement progress are kept in memory.
using System;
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
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : Local
    {
        class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance { get; private set; }

        public override ILocalUser localUser
        {
            get { return user; }
        }

        // Each call starts a fresh platform (signed out, no scores) with this configuration.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        // Makes Play Games the platform behind every Social call.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut()
        {
            user.authenticated = false;
        }
    }
}
