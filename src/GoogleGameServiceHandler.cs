/*
 * Wraps Google Play Games sign-in, achievements, leaderboards and score posting behind one shared
 * instance. Authenticate activates the Play Games platform so that Social calls go to it. The
 * other methods check sign-in state, and the UI methods try to sign in first. Unlocked
 * achievements and the best posted score are kept in memory for the session so repeat reports are
 * skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GoogleGameServiceHandler
{

    public void UnlockAchievement(string achId)
    {
        if (Authenticated)
        {
            // An achievement is reported only once per session, and it is marked unlocked right
            // after the request is sent, without waiting for the callback result.
            if (!mUnlockedAchievements.ContainsKey(achId))
            {
                Social.ReportProgress(achId, 100.0f, (bool success) =>
                {
                });

                mUnlockedAchievements[achId] = true;
            }
        }

    }

    string LeaderboardID = GlobalConstants.leaderBoardId;
    private static GoogleGameServiceHandler sInstance = new GoogleGameServiceHandler();
    public static GoogleGameServiceHandler Instance
    {
        get
        {
            return sInstance;
        }
    }

    // Map of achievement ID->unlocked boolean values, so we know which achievements we've unlocked
    private Dictionary<string, bool> mUnlockedAchievements = new Dictionary<string, bool>();

    public void Authenticate()
    {
        // mAuthenticating stays true until the sign-in callback runs, so calls made during that
        // window are ignored.
        if (Authenticated || mAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        // Enable Google Play Games
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        // Initializing and activating the platform makes Social.localUser and the other Social
        // calls go through Play Games.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // Sign in to Google Play Games
        mAuthenticating = true;
        Social.localUser.Authenticate((bool success) =>
        {
            mAuthenticating = false;
            if (success)
            {
                Debug.Log("Login successful!");
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
            }
        });
    }

    public bool Authenticating
    {
        get
        {
            return mAuthenticating;
        }
    }

    // Determine if signed in to Google Play Games
    public bool Authenticated
    {
        get
        {
            // Reads the live state from the active social platform rather than a cached flag.
            return Social.Active.localUser.authenticated;
        }
    }

    // Sign out of Google Play Games
    public void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    // Show the Google Play Games built-in leaderboards UI
    public void ShowLeaderboardUI()
    {
        if (Authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // When not signed in, a sign-in is attempted and the UI is shown only if it succeeds;
            // on failure nothing is shown.
            Social.localUser.Authenticate((success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
            });
        }
    }

    // Show the Google Play Games built-in achievements UI
    public void ShowAchievementsUI()
    {
        if (Authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate((success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
            });
        }
    }

    // Submit a score to the high score leaderboard
    private int mHighestPostedScore = 0;
    public void PostToHighSocreLeaderboard(int score)
    {
        // Only scores above the best posted this session are sent; after posting 500, for example,
        // a later 300 logs a warning instead. The stored best is updated before the callback
        // reports success.
        if (Authenticated && score > mHighestPostedScore)
        {
            Social.ReportScore(score, LeaderboardID, (success) =>
           {
           });
            mHighestPostedScore = score;
        }
        else
        {
            Debug.LogWarning("Not reporting score, auth = " + Authenticated + " " + score + " <= " + mHighestPostedScore);
        }
    }

    #region private variables

    private bool mAuthenticating = false;

    int mHighestPostedWins = 0;
    #endregion

}
