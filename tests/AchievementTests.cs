/*
 * Checks the achievements panel against saved progress. It checks which rows become claimable,
 * that a claim pays diamonds only once and survives a restart, and that the menu's exclamation
 * mark shows while a claim is pending. The claimable rows are read through the panel's row data,
 * not through the printed screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
    AchievementPanelData[] Rows
    {
        get { return AchievementPanel.instance.achievementPanelData; }
    }

    /// <summary>
    /// Gives the indices of the rows whose claim button is interactable, in ascending order, so
    /// that a test can compare them with a fixed array.
    /// </summary>
    int[] Claimable
    {
        get { return Enumerable.Range(0, Rows.Length).Where(i => Rows[i].buttonClaim.interactable).ToArray(); }
    }

    [Fact]
    public void ARowUnlockedByProgressPaysItsDiamondsOnce()
    {
        Data.starsData.levelCompleted = 5;
        AchievementManager.instance.achievementData.moneyMintUsedCount = 1;
        Click("ButtonAchievements");
        // With 5 levels completed and one money-mint use, only row 0 (the five-level row) and row
        // 4 are claimable.
        Assert.Equal(new[] { 0, 4 }, Claimable);
        // The locked "Complete 45 levels" row does not answer a tap.
        Assert.False(Player.Click("List/Achievement_Levels45/ButtonClaim"));
        Assert.Equal(0, Data.Diamonds);
        Assert.False(PlayerPrefs.HasKey("Achievement_Levels45"));

        Click("List/Achievement_Levels5/ButtonClaim");
        // The base class starts each test at 0 diamonds, so this claim paid exactly 10.
        Assert.Equal(10, Data.Diamonds);
        Assert.Equal(new[] { 4 }, Claimable);
        Assert.False(Rows[0].buttonClaim.gameObject.activeSelf);
        Assert.Contains(Rows[0].name + "/TextCompleted: COMPLETED", Screen);
        // A row shown COMPLETED pays no more.
        Assert.False(Player.Click("List/Achievement_Levels5/ButtonClaim"));
        Assert.Equal(10, Data.Diamonds);

        Click("ButtonBack");
        // The completed state and the payout are read back from saved data after a restart, so the
        // row stays COMPLETED and pays nothing more.
        Restart();
        Click("ButtonAchievements");
        Assert.Equal(new[] { 4 }, Claimable);
        Assert.Contains(Rows[0].name + "/TextCompleted: COMPLETED", Screen);
        Assert.Equal(10, Data.Diamonds);
    }

    [Fact]
    public void EachRowUnlocksAtItsOwnThreshold()
    {
        AchievementsData progress = AchievementManager.instance.achievementData;
        Data.starsData.levelCompleted = 14;
        progress.moneyMinuteUsedCount = 15;
        progress.cashBlashUsedCount = 14;
        progress.isBankOpened = true;
        progress.rewardCountFromInvestments = 24;
        progress.totalRewardCollectedFromInvestments = 4999999;
        Click("ButtonAchievements");
        // Each counter gets its own value, so this exact list pins every row's threshold; changing
        // any threshold changes which indices appear here.
        Assert.Equal(new[] { 0, 6, 7, 8, 17, 21, 23 }, Claimable);
    }

    [Fact]
    public void TheMenuMarksAchievementsWhileAClaimIsPending()
    {
        Assert.DoesNotContain("ButtonAchievements/Exclamation", Screen);
        Data.starsData.levelCompleted = 5;
        Click("ButtonAchievements");
        Click("ButtonBack");
        // The mark appears only after the panel has been visited with a claim pending, and it is
        // still there after a restart.
        Assert.Contains("ButtonAchievements/Exclamation: !", Screen);
        Restart();
        Assert.Contains("ButtonAchievements/Exclamation: !", Screen);

        Click("ButtonAchievements");
        Click("List/Achievement_Levels5/ButtonClaim");
        // The claim leaves no "AchievementClaim" key behind, so the mark is gone once the player
        // is back at the menu.
        Assert.False(PlayerPrefs.HasKey("AchievementClaim"));
        Click("ButtonBack");
        Assert.DoesNotContain("ButtonAchievements/Exclamation", Screen);
    }
}
