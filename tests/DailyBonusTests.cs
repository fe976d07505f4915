/*
 * Tests the daily bonus. A claim is allowed once a day, and the streak day follows the saved date
 * and day of the last claim. Ticks counts the "✓" marks on the printed screen, one for each streak
 * day already claimed.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DailyBonusTests : GameTest
{
    int Ticks
    {
        get { return Regex.Matches(Screen, "✓").Count; }
    }

    [Fact]
    public void TheBonusIsClaimedOnceADay()
    {
        Click("ButtonDailyBonus");
        Assert.Equal(0, Ticks);
        Click("ButtonClaim");
        // The first claim is day 1, which pays 2 diamonds.
        Assert.Equal(2, Data.Diamonds);
        Assert.Equal(1, Ticks);
        Assert.Contains("ButtonClaim [locked]", Screen);
        Assert.False(Player.Click("ButtonClaim"));
        Assert.Equal(2, Data.Diamonds);
        Click("ButtonBack");
        Assert.Contains("TopBar/Diamonds: 2", Screen);

        Click("ButtonDailyBonus");
        // Once today's claim is made, the button opens no panel, and this still holds after a
        // restart.
        Assert.True(DailyBonusPanel.instance == null);
        Restart();
        Click("ButtonDailyBonus");
        Assert.True(DailyBonusPanel.instance == null);
        Assert.Equal(2, Data.Diamonds);
    }

    [Theory]
    [InlineData(-1, 6, 7, 10)] // the streak goes on after yesterday's claim, up to day 7
    [InlineData(-1, 7, 1, 2)]  // day 7 is followed by day 1
    [InlineData(-2, 3, 1, 2)]  // a missed day starts again at day 1
    public void TheStreakFollowsTheLastClaim(int lastClaimDaysAgo, int lastDay, int day, int diamonds)
    {
        PlayerPrefs.SetString("DailyBonusLastClaimDate",
            DateTime.Today.AddDays(lastClaimDaysAgo).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("DailyBonusLastClaimDay", lastDay);
        Click("ButtonDailyBonus");
        // For example, a claim of day 6 made yesterday shows 6 ticks. The claim then is day 7 and
        // pays 10 diamonds.
        Assert.Equal(day - 1, Ticks);
        Click("ButtonClaim");
        Assert.Equal(diamonds, Data.Diamonds);
        Assert.Equal(day, Ticks);
        Assert.Equal(day, PlayerPrefs.GetInt("DailyBonusLastClaimDay"));
    }
}
