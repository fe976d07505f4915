using System;
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    // A round of the level to its end, won (the score a player would have tapped) or lost.
    void Play(int level, bool won = true)
    {
        Data.starsData.levelCompleted = Math.Max(Data.LevelCompleted, level - 1);
        StartRound(level);
        if (won)
            GameManager.instance.Score = 100000;
        Wait(63);
    }

    [Theory]
    [InlineData(6, 0, true, true)]    // a win past level 5 asks
    [InlineData(7, 0, false, false)]  // a loss does not
    [InlineData(5, 0, true, false)]   // nor a win up to level 5
    [InlineData(49, 0, true, false)]  // nor from level 49 on
    [InlineData(6, 1, true, false)]   // nor with prestige
    public void AWonRoundPastLevel5AsksForARating(int level, int prestige, bool won, bool asks)
    {
        Data.PresitigeLevel = prestige;
        Play(level, won);
        Assert.True(GameOverPanel.instance != null);
        Assert.Equal(asks, RateUS.instance != null);
        Assert.Equal(asks, Screen.Contains("ENJOYING THE GAME?"));
    }

    [Fact]
    public void AnAnsweredRatingIsNotAskedAgain()
    {
        Play(6);
        Click("OnNoThanksButtonClick");
        Assert.True(RateUS.instance == null);
        Restart();
        Assert.True(Data.IsVisitedRateUs);
        Assert.Equal(1, PlayerPrefs.GetInt("RateDone"));
        Play(7);
        Assert.True(RateUS.instance == null);
    }

    [Fact]
    public void WinningLevel50ShowsTheAssetPopUpAndRaisesPrestigeOnce()
    {
        Play(50);
        Assert.Equal(1, Data.PresitigeLevel);
        Assert.Contains("CONGRATULATIONS!", Screen);
        Assert.True(GameObject.Find("Particles") != null);
        Click("AssetPopUp.OnClickButtonBack");
        Assert.True(AssetPopUp.instance == null);
        Assert.True(GameObject.Find("Particles") == null);
        Assert.True(RateUS.instance == null);

        Restart();
        Assert.Equal(1, Data.PresitigeLevel);
        Play(50);
        Assert.Equal(1, Data.PresitigeLevel);
        Assert.True(AssetPopUp.instance == null);
    }
}
