/*
 * Checks three popups through their buttons: the rating prompt that follows a won round past level
 * 5, the exit prompt, and the keep-earning popup. For each, it checks what is stored and whether
 * quitting is requested.
 */
using UnityEngine;
using Xunit;

/// <summary>The rate prompt, the exit prompt and the keep-earning popup.</summary>
public class PopUpTests : GameTest
{
    [Theory]
    [InlineData("ButtonRate", 1)]
    [InlineData("ButtonNoThanks", 1)]
    [InlineData("ButtonBack", 0)]
    public void RateUsClosesAndRemembersAnAnswer(string button, int rateDone)
    {
        // The game asks after a won round past level 5.
        Data.starsData.levelCompleted = 5;
        // Level 6 with a score of 100000 is won when the 60 s clock runs out, which brings up the
        // rating prompt.
        StartRound(6);
        GameManager.instance.Score = 100000;
        Wait(63);
        Assert.Equal("ENJOYING THE GAME?", Shown.At("Title"));
        Assert.True(Data.IsVisitedRateUs);
        Click(button);
        Assert.True(RateUS.instance == null);
        Assert.DoesNotContain("[RateUS(Clone)]", Screen);
        // Rate and No Thanks store RateDone as 1; Back closes without storing it, so it reads 0.
        Assert.Equal(rateDone, PlayerPrefs.GetInt("RateDone"));
        Assert.Equal(button == "ButtonRate", Log.Contains("OpenURL: market://details?id=com.example.moneymaker"));
    }

    [Fact]
    public void ExitPopUpQuitsOnlyOnYes()
    {
        Click("ExitPopUp.ShowPanel");
        Assert.Equal("DO YOU WANT TO EXIT THE GAME?", Shown.At("Message"));
        Click("ButtonNo");
        Assert.True(ExitPopUp.instance == null);
        // No closes the prompt without asking the engine to quit.
        Assert.False(Engine.QuitRequested);
        Click("ExitPopUp.ShowPanel");
        Click("ButtonYes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void KeepEarningIsRememberedAndClosesToTheLevels()
    {
        Click("KeepEarningPopUp.ShowPanel");
        Assert.Equal("KEEP EARNING!", Shown.At("Title"));
        Click("ButtonLevels");
        Assert.True(KeepEarningPopUp.instance == null);
        Assert.DoesNotContain("[KeepEarningPopUp(Clone)]", Screen);
        Restart();
        // The visit flag is read back after a restart.
        Assert.True(Data.IsVisitedKeepEarning);
    }
}
