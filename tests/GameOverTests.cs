using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    // A round of the level to its end, won (the score a player would have tapped) or lost.
    void Play(int level, bool won = true)
    {
        Data.starsData.levelCompleted = Math.Max(Data.LevelCompleted, level - 1);
        StartRound(level);
        GameManager.instance.Score = won ? 100000 : 0;
        Wait(63);
    }

    void Replay(int score, int stars, int diamonds)
    {
        Click(GameOverPanel.instance.winPanel.activeSelf ? "WinPanel/ButtonReplay" : "RetryAgainPanel/ButtonRetry");
        Click("TapToStart");
        GameManager.instance.Score = score;
        Wait(63);
        Stars shown = GameOverPanel.instance.stars;
        Assert.Equal(stars, new[] { shown.star01, shown.star02, shown.star03 }.Count(i => i.sprite.name == "StarEnable"));
        Assert.Equal(diamonds, Data.Diamonds);
    }

    [Fact]
    public void StarsFollowTheScoreAndReplaysPayDiamondsUntilAThreeStarRecord()
    {
        Data.starsData.levelCompleted = 2;
        StartRound(2);
        Wait(63);
        // Goal 160: two stars from 160 / 0.9, three from 160 / 0.8.
        Replay(178, 2, 4);
        Replay(160, 1, 6);
        Replay(200, 3, 12);
        Replay(199, 2, 12);
        Assert.Equal(3, Data.starsData.levelStars[1]);
        Assert.Equal(5, Data.KeyCards); // a completed level costs no key card, won or lost
    }

    [Theory]
    [InlineData(7, 0, false)] // a loss does not ask
    [InlineData(5, 0, true)]  // nor a win up to level 5
    [InlineData(49, 0, true)] // nor from level 49 on
    [InlineData(6, 1, true)]  // nor with prestige
    public void ARatingIsAskedOnlyAfterAWinOfLevels6To48WithoutPrestige(int level, int prestige, bool won)
    {
        Data.PresitigeLevel = prestige;
        Play(level, won);
        Assert.True(GameOverPanel.instance != null);
        Assert.True(RateUS.instance == null);
        Assert.DoesNotContain("ENJOYING THE GAME?", Screen);
    }

    [Fact]
    public void WinningLevel50ShowsTheAssetPopUpAndRaisesPrestigeOnce()
    {
        Assert.True(GameObject.Find("Particles") == null);
        Play(50);
        Assert.Equal(1, Data.PresitigeLevel);
        Assert.Contains("CONGRATULATIONS!", Screen);
        Assert.True(GameObject.Find("Particles") != null);
        Click("ButtonBack");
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
