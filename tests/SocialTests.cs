/*
 * Three test classes cover outside services and settings. FacebookTests builds its game through
 * the base constructor's true argument and checks two things: the connect offer pays 10 diamonds
 * on the first login only, and settings switch between log-out and connect. SettingsTests checks
 * that music and sound muting is kept across a restart, and that the credits and about panels open
 * and close. PlayGamesTests checks that the leaderboard button signs in first when needed, that
 * only higher scores are posted, that achievements unlock once and that nothing is posted after
 * sign-out.
 */
using System;
using System.Text.RegularExpressions;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class FacebookTests : GameTest
{
    /// <summary>
    /// The only class here that passes true to the base constructor.
    /// </summary>
    public FacebookTests() : base(true) { }

    [Fact]
    public void FirstLoginGivesTenDiamondsOnceAndLogoutSignsOut()
    {
        // Collecting the welcome reward opens the connect prompt; the balance after it is 50, as
        // the close test shows.
        Click("DarkPanel/Tutorial/Welcome/ButtonCollect");
        Click("ButtonConnect");
        Assert.True(FB.IsLoggedIn);
        Assert.True(FBConnectPanel.instance == null);
        // Connecting pays 10 diamonds, taking 50 to 60, and closes the prompt.
        Assert.Contains("TopBar/Diamonds: 60", Screen);

        Click("ButtonSettings");
        Assert.Contains("LOG OUT", Screen);
        Assert.DoesNotContain("Connect and get 10 diamonds", Screen);
        Click("ButtonLogout");
        Assert.False(FB.IsLoggedIn);
        Assert.Contains("CONNECT WITH FACEBOOK", Screen);
        Assert.DoesNotContain("LOG OUT", Screen);
        Click("ButtonFacebook");
        Assert.True(FB.IsLoggedIn);
        // Logging in again from settings pays nothing more, leaving 60.
        Assert.Equal(60, Data.Diamonds);

        // The welcome and its prompt do not come back.
        Restart();
        // After a restart the welcome is not shown, so its button gets no response.
        Assert.False(Player.Click("DarkPanel/Tutorial/Welcome/ButtonCollect"));
        Assert.True(FBConnectPanel.instance == null);
        Assert.Equal(60, Data.Diamonds);
    }

    [Fact]
    public void ClosingThePromptPaysNothingAndTheOfferStaysInSettings()
    {
        Click("DarkPanel/Tutorial/Welcome/ButtonCollect");
        Click("ButtonClose");
        Assert.True(FBConnectPanel.instance == null);
        Assert.False(FB.IsLoggedIn);
        // Closing the prompt keeps the 50 from the welcome and pays nothing.
        Assert.Equal(50, Data.Diamonds);
        // The prompt comes only with the welcome; the same offer stays open in the settings.
        Click("ButtonSettings");
        Assert.Contains("Connect and get 10 diamonds", Screen);
        Click("ButtonFacebook");
        // The settings button pays the same 10 on a first login.
        Assert.Equal(60, Data.Diamonds);
    }
}

public class SettingsTests : GameTest
{
    [Fact]
    public void MusicAndSoundTogglesMuteAndAreKeptAfterARestart()
    {
        AudioPlayer audio = AudioPlayer.instance;
        // Both audio sources start unmuted.
        Assert.False(audio.musicSource.mute || audio.sfxSource.mute);
        Click("ButtonSettings");
        Click("ButtonMusic");
        Assert.True(audio.musicSource.mute);
        Assert.False(audio.sfxSource.mute);
        Assert.Equal("MusicOff", SettingPanel.instance.imageMusic.sprite.name);
        Click("ButtonSFX");
        Assert.True(audio.sfxSource.mute);
        Assert.Equal("SFXOff", SettingPanel.instance.imageSFX.sprite.name);

        Restart();
        Assert.True(AudioPlayer.instance.musicSource.mute);
        Assert.True(AudioPlayer.instance.sfxSource.mute);
        // The muted sound effects source plays nothing, so lastPlayed stays null.
        AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.billClip);
        Assert.Null(AudioPlayer.instance.sfxSource.lastPlayed);
        Click("ButtonSettings");
        Assert.Equal("MusicOff", SettingPanel.instance.imageMusic.sprite.name);
        Click("ButtonMusic");
        Assert.False(AudioPlayer.instance.musicSource.mute);
        Assert.Equal("MusicOn", SettingPanel.instance.imageMusic.sprite.name);
    }

    [Fact]
    public void CreditsScrollAndCloseThemselves()
    {
        Click("ButtonSettings");
        Click("ButtonCredits");
        Assert.True(SettingPanel.instance == null);
        Assert.Contains("Thanks for playing!", Screen);
        Wait(10);
        Assert.True(CreditPanel.instance != null);
        // 10 s in, the credits text is partway through its scroll; by 21 s the panel has closed
        // itself.
        Assert.InRange(CreditPanel.instance.textDesc.transform.localPosition.y, -300, 0);
        Wait(11);
        Assert.True(CreditPanel.instance == null);
        Assert.DoesNotContain("Thanks for playing!", Screen);
    }

    [Fact]
    public void AboutOpensAndCloses()
    {
        Click("ButtonSettings");
        Click("ButtonAbout");
        Assert.True(SettingPanel.instance == null);
        Assert.Contains("50 levels in five cities", Screen);
        Click("ButtonBack");
        Assert.True(About.instance == null);
        Assert.DoesNotContain("50 levels in five cities", Screen);
    }
}

public class PlayGamesTests : GameTest
{
    [Fact]
    public void LeaderboardButtonShowsTheBoardAndSignsInFirstWhenNeeded()
    {
        PlayGamesPlatform platform = Assert.IsType<PlayGamesPlatform>(Social.Active);
        Click("ButtonLeaderboard");
        // Already signed in at start, one tap shows the board once.
        Assert.Single(Regex.Matches(Log, "Leaderboard:"));
        GoogleGameServiceHandler.Instance.SignOut();
        Click("ButtonLeaderboard");
        // Signed out, the tap signs in again before showing the board, which adds a second log
        // entry.
        Assert.True(platform.localUser.authenticated);
        Assert.Equal(2, Regex.Matches(Log, "Leaderboard:").Count);
    }

    [Fact]
    public void TheGameSignsInToPlayGamesWhichPostsOnlyHigherScoresUnlocksOnceAndSignsOut()
    {
        // The game signed in at start.
        GoogleGameServiceHandler games = GoogleGameServiceHandler.Instance;
        Assert.True(games.Authenticated);
        PlayGamesPlatform platform = Assert.IsType<PlayGamesPlatform>(Social.Active);

        // A score above anything the other tests post, so only this test sets the stored best.
        int best = 2000000000; // above any score the other tests post
        games.PostToHighSocreLeaderboard(best + 2);
        games.PostToHighSocreLeaderboard(best + 1);
        // The lower post is ignored, so the board keeps best + 2 and holds a single entry.
        Assert.Equal(best + 2, platform.scores[GlobalConstants.leaderBoardId]);
        Assert.Single(platform.scores);
        games.Authenticate();
        // Signing in again keeps the same active platform.
        Assert.Same(platform, Social.Active);

        // A fresh id, so no earlier unlock of it is on record.
        string id = "t1-" + Guid.NewGuid();
        games.UnlockAchievement(id);
        Assert.Equal(100, platform.achievements[id]);
        games.ShowAchievementsUI();
        Assert.Contains(id + " 100%", Log);
        platform.achievements.Clear();
        games.UnlockAchievement(id);
        // A second unlock of the same id posts nothing, even after the platform's record was
        // cleared.
        Assert.Empty(platform.achievements);

        games.SignOut();
        Assert.False(games.Authenticated);
        games.PostToHighSocreLeaderboard(best + 3);
        // After sign-out even a higher score is not posted.
        Assert.Equal(best + 2, platform.scores[GlobalConstants.leaderBoardId]);
    }
}
