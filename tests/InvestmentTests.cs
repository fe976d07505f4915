/*
 * Drives the investments screen through its UI and checks four things: which shops unlock at which
 * level, buying a shop with diamonds, skipping a running timer, and collecting a due payout. Each
 * test sets Data.starsData.levelCompleted before OpenInvestments taps the menu button, so the
 * screen opens with that progress. A running or due payout is staged by SetPayoutDue, which writes
 * the Stock Market's owned flag and its end time into PlayerPrefs before the screen opens. Restart
 * checks that timers and pending claims read back from PlayerPrefs survive a new start.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Timed investments. The shops keep real clock times in PlayerPrefs, so a due or running payout is set up
/// by writing the key the shop reads. Each shop answers the taps on its own row's buttons.
/// </summary>
public class InvestmentTests : GameTest
{
    /// <summary>
    /// Path prefix of the Stock Market row, which unlocks at level 40 and is the shop most tests
    /// use.
    /// </summary>
    const string Shop = "Shops/StockMarket/";

    /// <summary>
    /// Sets the completed level before the click, so the screen opens with that progress rather
    /// than the earlier one.
    /// </summary>
    void OpenInvestments(int levelCompleted)
    {
        Data.starsData.levelCompleted = levelCompleted;
        Click("ButtonInvestments");
    }

    /// <summary>
    /// Writes the time in the invariant culture so it parses back the same way in the assertions. A
    /// negative value makes the payout already due; 25.5 leaves a skip price of 3 diamonds.
    /// </summary>
    void SetPayoutDue(double minutes)
    {
        PlayerPrefs.SetInt("StockMarket", 1);
        PlayerPrefs.SetString("StockMarket_Time", DateTime.Now.AddMinutes(minutes).ToString(CultureInfo.InvariantCulture));
    }

    [Fact]
    public void ShopsStayLockedBelowTheirLevel()
    {
        // With 10 levels done, the Bank can be bought and has no lock, while the Casino shows its
        // lock text and no buy button.
        OpenInvestments(10);
        Assert.Equal("Purchase", Shown.At("Shops/Bank/ButtonSkip/TextSkip"));
        Assert.Null(Shown.At("Shops/Bank/Lock/Text"));
        Assert.Equal("UNLOCKS AT LEVEL 20", Shown.At("Shops/Casino/Lock/Text"));
        Assert.Null(Shown.At("Shops/Casino/ButtonSkip/TextSkip"));
        Click("ButtonBack");

        // At 25 levels the Stock Market (level 40) cannot be bought; the Pawn Shop's own button buys it.
        Data.Diamonds = 200;
        OpenInvestments(25);
        // Player.Click returns false when the button does not respond, and the balance stays at
        // 200.
        Assert.False(Player.Click(Shop + "ButtonSkip"));
        Assert.Equal(200, Data.Diamonds);
        Click("Shops/PawnShop/ButtonSkip");
        // The Pawn Shop costs 10 diamonds, taking 200 to 190; only its own owned flag is stored.
        Assert.Equal(190, Data.Diamonds);
        Assert.Equal("Skip", Shown.At("Shops/PawnShop/ButtonSkip/TextSkip"));
        Assert.Equal(1, PlayerPrefs.GetInt("PawnShop"));
        Assert.Equal(0, PlayerPrefs.GetInt("StockMarket"));
    }

    [Fact]
    public void BuyingAShopWithDiamondsStartsItsTimer()
    {
        // One diamond short of the 200 price, so a popup opens and nothing is stored.
        Data.Diamonds = 199;
        OpenInvestments(40);
        Click(Shop + "ButtonSkip");
        Assert.True(PopUpPanel.instance != null);
        Assert.Equal(0, PlayerPrefs.GetInt("StockMarket"));
        Click("Box/ButtonBack");

        Data.Diamonds = 200;
        Click(Shop + "ButtonSkip");
        Assert.Equal("0", Shown.At("Header/Diamonds/TextDiamonds"));
        Assert.Equal("Skip", Shown.At(Shop + "ButtonSkip/TextSkip"));
        // A purchase starts a four-hour timer, so just after it the clock reads 3:59 and some
        // seconds.
        Assert.StartsWith("3:59:", Shown.At(Shop + "Clock/TextTimer"));
        // 239 minutes and some seconds left: a diamond per whole ten minutes, one for the rest.
        Assert.Equal("24", Shown.At(Shop + "ButtonSkip/TextGems"));
        Assert.True(AchievementManager.instance.achievementData.isStockMarketOpened);
        // The running timer is read back from PlayerPrefs after the restart.
        Restart();
        OpenInvestments(40);
        Assert.Equal("Skip", Shown.At(Shop + "ButtonSkip/TextSkip"));
        Assert.StartsWith("3:59:", Shown.At(Shop + "Clock/TextTimer"));
    }

    [Fact]
    public void SkippingWithDiamondsMakesThePayoutReady()
    {
        // 25.5 minutes left is two whole ten-minute steps plus one diamond for the rest, giving 3.
        SetPayoutDue(25.5);
        Data.Diamonds = 2;
        OpenInvestments(40);
        Assert.Equal("3", Shown.At(Shop + "ButtonSkip/TextGems"));
        Click(Shop + "ButtonSkip");
        // With only 2 of the 3 diamonds, the skip opens a popup and the balance is kept.
        Assert.True(PopUpPanel.instance != null);
        Assert.Equal(2, Data.Diamonds);
        Assert.Null(Shown.At(Shop + "ButtonCollect/Text"));
        Click("Box/ButtonBack");

        Data.Diamonds = 3;
        Click(Shop + "ButtonSkip");
        Assert.Equal(0, Data.Diamonds);
        Assert.Equal("COLLECT", Shown.At(Shop + "ButtonCollect/Text"));
        Assert.Null(Shown.At(Shop + "Clock/TextTimer"));
        // Skipping rewrites the stored time to now or earlier, which is what makes the payout
        // collectable.
        Assert.True(DateTime.Parse(PlayerPrefs.GetString("StockMarket_Time"), CultureInfo.InvariantCulture) <= DateTime.Now);
    }

    [Fact]
    public void CollectPaysTheShopsDollarsWhenTheParticleLands()
    {
        // A payout due a minute ago; opening the screen records a claim key for the shop.
        SetPayoutDue(-1);
        OpenInvestments(40);
        Assert.NotEqual(0, PlayerPrefs.GetInt("InvestmentClaim_StockMarket"));
        Restart();
        // After the restart, the pending claim puts an exclamation mark on the menu button.
        Assert.Equal("!", Shown.At("ButtonInvestments/Exclamation"));

        OpenInvestments(40);
        Assert.Equal("COLLECT", Shown.At(Shop + "ButtonCollect/Text"));
        Click(Shop + "ButtonCollect");
        // A second tap on Collect gets no response, so the payout cannot be taken twice.
        Assert.False(Player.Click(Shop + "ButtonCollect"));
        Assert.False(PlayerPrefs.HasKey("InvestmentClaim_StockMarket"));
        // Dollars are not added at the tap, only when the flying text particle lands about 2.5 s
        // later.
        Assert.Equal(0, Data.TotalDollar);
        Assert.Equal("$250000", Shown.At("Shops/TextParticle(Clone)"));
        Wait(2.5f);
        Assert.Equal(250000, Data.TotalDollar);
        Assert.Equal("250,000", Shown.At("Header/Dollars/TextTotalDollars"));
        Assert.Equal(1, AchievementManager.instance.achievementData.rewardCountFromInvestments);
        Assert.Equal(250000, AchievementManager.instance.achievementData.totalRewardCollectedFromInvestments);
        // Collecting starts the shop's four-hour timer again.
        Assert.StartsWith("3:59:", Shown.At(Shop + "Clock/TextTimer"));
        Click("ButtonBack");
        Assert.Null(Shown.At("ButtonInvestments/Exclamation"));
    }
}
