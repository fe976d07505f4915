/*
 * Tests that drive the game from a fresh state through the GameTest base: they set values on Data,
 * click UI paths, and read the Screen text back. StartTests checks three things: the first-start
 * key cards, that progress survives Restart, and the key-card countdown kept in the PlayerPrefs
 * key "KeyGettingTime". TutorialTests starts with the welcome showing and checks which tutorial
 * hint the menu offers at each stage of progress.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartGivesFiveCardsAndTheWelcomeAndARestartKeepsProgress()
    {
        // A fresh start shows five key cards before anything is changed.
        Assert.Contains("TopBar/KeyCards: 5", Screen);
        Data.TotalDollar = 1234;
        Data.Diamonds = 77;
        Data.KeyCards = 7;
        Data.starsData.levelCompleted = 2;
        // Gives level index 0 three stars, which GetTotalStarEarned must read back as 3 after the
        // restart.
        Data.SetLevelStars(0, 3);
        AchievementManager.instance.achievementData.moneyMintUsedCount = 4;
        PowersDataManager.instance.powerUpData.powerUpCount.countCashBlast = 2;

        // Every value set above must come back from saved data, and the four data files must exist
        // in dataPath afterwards.
        Restart();

        foreach (string file in new[] { "player.dat", "stars.dat", "achievement.dat", "powerups.dat" })
            Assert.True(File.Exists(Path.Combine(dataPath, file)), file);
        // Balances are shown with group separators, so 1234 reads "1,234".
        Assert.Contains("TopBar/Dollars: 1,234", Screen);
        Assert.Contains("TopBar/Diamonds: 77", Screen);
        Assert.Contains("TopBar/KeyCards: 7", Screen);
        Assert.Equal(2, Data.LevelCompleted);
        Assert.Equal(3, Data.GetTotalStarEarned);
        Assert.Equal(4, AchievementManager.instance.achievementData.moneyMintUsedCount);
        Assert.Equal(2, PowersDataManager.instance.powerUpData.powerUpCount.countCashBlast);
    }

    [Fact]
    public void MainMenuShowsBalancesAndCountsDownToTheNextCard()
    {
        Data.KeyCards = 3;
        Data.Diamonds = 12345;
        Data.TotalDollar = 1234567;
        // Opening the key-card panel and going back redraws the menu, so the top bar picks up the
        // values set directly on Data.
        Click("TopBar/ButtonKeyCardsPlus");
        Click("ButtonBack");
        Assert.Contains("TopBar/Diamonds: 12,345", Screen);
        Assert.Contains("TopBar/Dollars: 1,234,567", Screen);
        Assert.Contains("TopBar/KeyCards: 3", Screen);
        // Below five cards a countdown of about a minute shows, so the pattern accepts 0 hours, 0
        // or 1 minute and any seconds.
        Assert.Matches(@"TopBar/KeyTime: 0 : [01] : \d+", Screen);
        // The due time is stored as an invariant-culture string. The 55–61 second window allows
        // for the time the test itself takes.
        DateTime due = DateTime.Parse(PlayerPrefs.GetString("KeyGettingTime"), CultureInfo.InvariantCulture);
        Assert.InRange((due - DateTime.Now).TotalSeconds, 55, 61);
    }

    [Fact]
    public void ACountdownThatRanOutGivesOneCardAndStartsTheNext()
    {
        Data.KeyCards = 3;
        // A due time 5 seconds in the past, followed by a restart, stands for a countdown that ran
        // out while the game was closed. One card is added (3 becomes 4) and a new countdown
        // begins.
        PlayerPrefs.SetString("KeyGettingTime", DateTime.Now.AddSeconds(-5).ToString(CultureInfo.InvariantCulture));
        Restart();
        Assert.Contains("TopBar/KeyCards: 4", Screen);
        Assert.Matches(@"TopBar/KeyTime: 0 : [01] : \d+", Screen);
    }

    [Fact]
    public void FiveCardsStopTheCountdown()
    {
        Data.KeyCards = 4;
        Click("TopBar/ButtonKeyCardsPlus");
        Click("ButtonBack");
        Assert.Contains("TopBar/KeyTime:", Screen);
        // At five cards the countdown text goes away and the stored time resets to
        // DateTime.MinValue in invariant form.
        Data.KeyCards = 5;
        Click("TopBar/ButtonKeyCardsPlus");
        Click("ButtonBack");
        Assert.DoesNotContain("TopBar/KeyTime:", Screen);
        Assert.Equal("01/01/0001 00:00:00", PlayerPrefs.GetString("KeyGettingTime"));
        // Waiting 70 seconds, longer than one countdown, proves no card is added past five.
        Wait(70);
        Assert.Equal(5, Data.KeyCards);
    }
}

public class TutorialTests : GameTest
{
    /// <summary>
    /// Passing true to the base gives these tests a start with the welcome panel up, which
    /// CollectGivesFiftyDiamondsAndOpensFacebook depends on.
    /// </summary>
    public TutorialTests() : base(true) { }

    [Fact]
    public void CollectGivesFiftyDiamondsAndOpensFacebook()
    {
        Assert.False(Player.Click("ButtonPlay")); // the welcome's backdrop covers the menu
        Click("DarkPanel/Tutorial/Welcome/ButtonCollect");
        Assert.Equal(50, Data.Diamonds);
        Assert.Contains("TopBar/Diamonds: 50", Screen);
        Assert.DoesNotContain("WELCOME!", Screen);
        Assert.True(FBConnectPanel.instance != null);
        Assert.Contains("CONNECT TO FACEBOOK", Screen);

        // The welcome is collected once: its button is gone, now and after a restart.
        Assert.False(Player.Click("DarkPanel/Tutorial/Welcome/ButtonCollect"));
        Restart();
        Assert.False(Player.Click("DarkPanel/Tutorial/Welcome/ButtonCollect"));
        Assert.Equal(50, Data.Diamonds);
    }

    [Fact]
    public void InvestmentTutorialAfterLevelOneAndStoreTutorialAfterLevelFive()
    {
        // The welcome is collected first, because its backdrop would otherwise cover the menu
        // buttons clicked below.
        CollectWelcome();
        // One completed level brings the investment hint. Five completed levels bring the shop
        // hint, and the investment hint does not come back.
        Data.starsData.levelCompleted = 1;
        BackToMenu();
        Assert.Contains("tap INVESTMENTS", Screen);
        Assert.True(TutorialPanel.instance.handInvestmentAnim.activeSelf);
        Click("ButtonInvestments");
        Assert.True(InvestmentPanel.instance != null);
        Click("ButtonBack");
        Assert.DoesNotContain("tap INVESTMENTS", Screen);

        Data.starsData.levelCompleted = 5;
        BackToMenu();
        Assert.DoesNotContain("tap INVESTMENTS", Screen);
        Assert.Contains("tap SHOP", Screen);
        Assert.True(TutorialPanel.instance.handStoreAnim.activeSelf);
        Click("ButtonShop");
        Assert.True(PowerUpgradePanel.instance != null);

        // Neither hint returns after a restart, so the fact that both were seen is saved.
        Restart();
        Assert.DoesNotContain("tap SHOP", Screen);
        Assert.DoesNotContain("tap INVESTMENTS", Screen);
    }

    [Fact]
    public void NoTutorialsAfterPrestige()
    {
        CollectWelcome();
        Data.starsData.levelCompleted = 5;
        // A prestige level of 1 hides the whole tutorial panel, even at five completed levels.
        Data.PresitigeLevel = 1;
        BackToMenu();
        Assert.False(TutorialPanel.instance.panelTut.activeSelf);
    }

    /// <summary>
    /// Play then Back is a round trip to the menu that makes it decide again which tutorial hint to
    /// show.
    /// </summary>
    void BackToMenu()
    {
        Click("ButtonPlay");
        Click("ButtonBack");
    }
}
