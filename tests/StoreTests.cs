/*
 * Tests for the store, the key-card panel and the not-enough popup, driven by clicks on UI paths.
 * Shown.At pulls a single value out of Player.Screen() so that assertions can compare exact text.
 * Each test sets balances on Data, navigates, then checks both Data and the displayed text.
 * Several tests end with a Restart to show that the purchases were saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Reads the screen as the player sees it.</summary>
static class Shown
{
    /// <summary>The text at a path ("Header/Diamonds/TextDiamonds") in the topmost panel showing it, else null.</summary>
    public static string At(string path)
    {
        // Panel entries are indented two spaces, and the loop keeps the last matching line.
        // Cutting at path.Length + 4 skips the indent and the ": ". For example, "  Box/Title: NOT
        // ENOUGH!" with the 9-character path "Box/Title" gives Substring(13) = "NOT ENOUGH!".
        // TrimEnd removes a trailing '\r' when lines end in CRLF.
        string found = null;
        foreach (string line in Player.Screen().Split('\n'))
        {
            if (line.StartsWith("  " + path + ": "))
                found = line.Substring(path.Length + 4).TrimEnd('\r');
        }
        return found;
    }
}

/// <summary>The store (upgrades, power packs, diamonds), the key-card panel and the not-enough popup.</summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// This reads the live manager each time, so after Restart it reflects the reloaded data.
    /// </summary>
    PowerUpLevels Levels { get { return PowersDataManager.instance.powerUpData.powerUpsLevels; } }

    [Fact]
    public void StoreTabsShowOnePanelAtATime()
    {
        Click("ButtonShop");
        // The shop opens on the upgrade tab.
        Assert.Equal("MONEY MINT", Shown.At("UpgradePanel/RowMoneyMint/TextName"));
        Click("Tabs/ButtonPowerBundle");
        Assert.DoesNotContain("UpgradePanel/", Screen);
        Assert.Equal("0", Shown.At("PowerBundlePanel/PackCheckBook/Owned/TextCount"));
        Click("Tabs/ButtonDiamond");
        Assert.DoesNotContain("PowerBundlePanel/", Screen);
        Assert.Equal("25 DIAMONDS", Shown.At("DiamondPanel/HandFullOfDiamond/TextAmount"));
        // The selected tab's label has full alpha and the others are dimmed to 0.5.
        Assert.Equal(1f, PowerUpgradePanel.instance.textDiamond.color.a);
        Assert.Equal(0.5f, PowerUpgradePanel.instance.textPowerUp.color.a);
        Click("Tabs/ButtonPowerUp");
        Assert.DoesNotContain("DiamondPanel/", Screen);
        Assert.Contains("UpgradePanel/RowCheckBook", Screen);
    }

    [Fact]
    public void UpgradeRowLevelsUpForItsCostUpToMaxLevel()
    {
        List<LevelElement> detail = PowersDataManager.instance.powerUpsDetail.checkBookDetail;
        // The balance is the sum of the whole table, and the loop pays detail[1] through
        // detail[4]. The button always shows the cost of the next level, so at level 0 it reads
        // detail[1].diamond.
        Data.Diamonds = detail.Sum(l => l.diamond);
        Click("ButtonShop");
        for (int level = 1; level <= 4; level++)
        {
            int before = Data.Diamonds;
            Assert.Equal(detail[level].diamond.ToString(), Shown.At("UpgradePanel/RowCheckBook/ButtonUpgrade/TextGems"));
            Click("UpgradePanel/RowCheckBook/ButtonUpgrade");
            Assert.Equal(before - detail[level].diamond, Data.Diamonds);
            Assert.Equal(level, Levels.checkBookLevels);
            Assert.Equal(detail[level].desc, Shown.At("UpgradePanel/RowCheckBook/TextDesc"));
        }
        Assert.Equal("0", Shown.At("Header/Diamonds/TextDiamonds"));
        // At level 4 the row shows MAX LEVEL and the button's label is gone.
        Assert.Equal("MAX LEVEL", Shown.At("UpgradePanel/RowCheckBook/MaxLevel/Text"));
        Assert.Null(Shown.At("UpgradePanel/RowCheckBook/ButtonUpgrade/Text"));

        // Past the top level the button is gone and a tap takes nothing.
        Data.Diamonds = 100;
        // Player.Click returns false because the button no longer exists. Nothing is spent and no
        // popup opens.
        Assert.False(Player.Click("UpgradePanel/RowCheckBook/ButtonUpgrade"));
        Assert.Equal(100, Data.Diamonds);
        Assert.Equal(4, Levels.checkBookLevels);
        Assert.True(PopUpPanel.instance == null);

        // Each of the other rows' buttons upgrades its own power.
        foreach (UpgradePanelRow row in Object.FindObjectsOfType<UpgradePanelRow>().Where(r => r.whichPower != PowerUpType.CheckBook))
        {
            Data.Diamonds = 100;
            int cost = int.Parse(Shown.At("UpgradePanel/" + row.name + "/ButtonUpgrade/TextGems"));
            Click("UpgradePanel/" + row.name + "/ButtonUpgrade");
            Assert.Equal(100 - cost, Data.Diamonds);
        }
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 4 }, new[] { Levels.moneyMintLevels, Levels.moneyMinuteLevels, Levels.cashBlastLevels,
            Levels.mickeyHandLevels, Levels.freddySnatchLevels, Levels.goMichaelLevel, Levels.checkBookLevels });
        Restart();
        Assert.Equal(4, Levels.checkBookLevels);
    }

    [Fact]
    public void PowerPackGivesFiveChargesForThePriceOfFourUses()
    {
        PowerUpsDetail d = PowersDataManager.instance.powerUpsDetail;
        var single = new Dictionary<PowerUpType, int> {
            { PowerUpType.MoneyMint, d.moneyMintCost }, { PowerUpType.MoneyMinute, d.moneyMinuteCost },
            { PowerUpType.CashBlast, d.cashBlastCost }, { PowerUpType.MikeyHands, d.mickeyHandCost },
            { PowerUpType.FreddySnatch, d.freddySnatchCost }, { PowerUpType.GoMichael, d.goMichaelCost },
            { PowerUpType.CheckBook, d.checkBookCost } };
        Click("ButtonShop");
        Click("Tabs/ButtonPowerBundle");
        PowerPackPurchase[] packs = Object.FindObjectsOfType<PowerPackPurchase>();
        // There are seven packs, one for each power in the single-use table. A pack whose power is
        // missing from that table would make the lookup below throw.
        Assert.Equal(7, packs.Length);
        foreach (PowerPackPurchase pack in packs)
        {
            // A pack costs four single uses. The balance is set to exactly that price, so reaching
            // 0 proves the full price was taken, and the owned count goes from 0 to 5.
            int price = 4 * single[pack.whichPower];
            Assert.Equal(price + " DIAMONDS", Shown.At("PowerBundlePanel/" + pack.name + "/ButtonBuy/Text"));
            Data.Diamonds = price;
            Click("PowerBundlePanel/" + pack.name + "/ButtonBuy");
            Assert.Equal(0, Data.Diamonds);
            Assert.Equal("5", Shown.At("PowerBundlePanel/" + pack.name + "/Owned/TextCount"));
        }
        // Exact funds never open the popup.
        Assert.True(PopUpPanel.instance == null);
        Restart();
        PowerUpCount c = PowersDataManager.instance.powerUpData.powerUpCount;
        Assert.All(new[] { c.countMoneyMint, c.countMoneyMinute, c.countCashBlast, c.countMickeHand,
            c.countFreddySnatch, c.countGoMichael, c.countCheckBook }, n => Assert.Equal(5, n));
    }

    [Theory]
    [InlineData("Tabs/ButtonPowerUp", "UpgradePanel/RowCheckBook/ButtonUpgrade")]
    [InlineData("Tabs/ButtonPowerBundle", "PowerBundlePanel/PackCheckBook/ButtonBuy")]
    public void TooFewDiamondsOpensTheNotEnoughPopUp(string tab, string buy)
    {
        // Nine diamonds are too few for the check-book upgrade or pack. The popup opens and the
        // balance, level and count stay as they were.
        Data.Diamonds = 9;
        Click("ButtonShop");
        Click(tab);
        Click(buy);
        Assert.True(PopUpPanel.instance != null);
        Assert.Equal("NOT ENOUGH!", Shown.At("Box/Title"));
        Assert.Equal(9, Data.Diamonds);
        Assert.Equal(0, Levels.checkBookLevels);
        Assert.Equal(0, PowersDataManager.instance.powerUpData.powerUpCount.countCheckBook);
    }

    [Theory]
    [InlineData("DiamondPanel/HandFullOfDiamond/ButtonHandFullOfDiamond", 25, 0, 0)]
    [InlineData("DiamondPanel/BudgetBundle/ButtonBudgetBundle", 50, 5, 10000)]
    public void OnlyAPaidPurchaseGivesItsProduct(string buy, int diamonds, int cards, int dollars)
    {
        Click("TopBar/ButtonDiamondsPlus");
        // The expected offer text is, for example, "25 DIAMONDS" or "50 DIAMONDS + 5 KEY CARDS +
        // $10,000". The trailing NewLine makes sure the offer is the whole rest of the line.
        string offer = diamonds + " DIAMONDS" + (cards > 0 ? " + " + cards + " KEY CARDS + $" + dollars.ToString("#,##0") : "");
        Assert.Contains(": " + offer + System.Environment.NewLine, Screen);
        // An unpaid purchase gives nothing: diamonds stay 0, cards stay 5 and dollars stay 0. Once
        // PayNextPurchase is set, the same click delivers every part of the product.
        Click(buy);
        Assert.Equal(0, Data.Diamonds);
        Assert.Equal(5, Data.KeyCards);
        Assert.Equal(0, Data.TotalDollar);
        StandardPurchasingModule.PayNextPurchase = true;
        Click(buy);
        Assert.Equal(diamonds, Data.Diamonds);
        Assert.Equal(5 + cards, Data.KeyCards);
        Assert.Equal(dollars, Data.TotalDollar);
        Assert.Equal(diamonds.ToString(), Shown.At("Header/Diamonds/TextDiamonds"));
    }

    [Theory]
    [InlineData("TopBar/ButtonDiamondsPlus", "DiamondPanel/FreeVideo/ButtonFreeVideo", 1, 5)]
    [InlineData("TopBar/ButtonKeyCardsPlus", "Offers/FreeVideo/ButtonFreeVideo", 0, 6)]
    public void FreeVideoGivesOneDiamondOrKeyCard(string open, string video, int diamonds, int cards)
    {
        // The start is 0 diamonds and 5 cards. The diamond-store video gives 1 diamond, and the
        // key-card video takes the cards from 5 to 6.
        Click(open);
        Click(video);
        Assert.Equal(diamonds, Data.Diamonds);
        Assert.Equal(cards, Data.KeyCards);
        Assert.Equal(diamonds.ToString(), Shown.At("Header/Diamonds/TextDiamonds"));
        Assert.Equal(cards.ToString(), Shown.At("Header/KeyCards/TextKeyCards"));
    }

    [Theory]
    [InlineData("Offers/Offer2D/Button2D", 2, 5)]
    [InlineData("Offers/Offer5D/Button5D", 5, 10)]
    [InlineData("Offers/Offer10D/Button10D", 10, 15)]
    public void KeyCardOfferTradesDiamondsForCards(string offer, int cost, int cards)
    {
        // Offers cost 2, 5 and 10 diamonds for 5, 10 and 15 cards. Funds are exact, so the second
        // click below has 0 diamonds to spend.
        Data.Diamonds = cost;
        Click("TopBar/ButtonKeyCardsPlus");
        Click(offer);
        Assert.Equal(0, Data.Diamonds);
        Assert.Equal(5 + cards, Data.KeyCards);
        Assert.Equal((5 + cards).ToString(), Shown.At("Header/KeyCards/TextKeyCards"));

        // Too few diamonds: the panel gives way to the not-enough popup and the menu is redrawn.
        Click(offer);
        Assert.Equal(5 + cards, Data.KeyCards);
        Assert.True(KeyCardPanel.instance == null);
        Assert.True(PopUpPanel.instance != null);
        // The path without the Header prefix reads the main menu's top bar, which proves the menu
        // was redrawn after the panel closed.
        Assert.Equal((5 + cards).ToString(), Shown.At("TopBar/KeyCards"));
    }

    [Theory]
    [InlineData("Box/ButtonInvestment", "Title: INVESTMENTS")]
    [InlineData("Box/ButtonStore", "UpgradePanel/RowMoneyMint/TextName")]
    [InlineData("Header/KeyCards/ButtonKeyCardPlus", "Title: KEY CARDS")]
    [InlineData("Box/ButtonDiamondStore", "DiamondPanel/FreeVideo")]
    [InlineData("Header/Diamonds/ButtonDiamondsPlus", "DiamondPanel/FreeVideo")]
    public void NotEnoughPopUpLeadsToWhereMoreIsHad(string button, string shown)
    {
        // A key-card offer without the diamonds for it gives way to the popup.
        Click("TopBar/ButtonKeyCardsPlus");
        // With 0 diamonds the cheapest offer opens the popup. Each popup button must close it and
        // lead to the place named by the expected text.
        Click("Offers/Offer2D/Button2D");
        Click(button);
        Assert.True(PopUpPanel.instance == null);
        // This checks that no popup object is left in the screen listing, not just that the
        // instance reference is cleared.
        Assert.DoesNotContain("[PopUpPanel(Clone)]", Screen);
        Assert.Contains(shown, Screen);
    }
}
