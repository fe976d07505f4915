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
    PowerUpLevels Levels { get { return PowersDataManager.instance.powerUpData.powerUpsLevels; } }

    [Fact]
    public void StoreTabsShowOnePanelAtATime()
    {
        Click("OnClickButtonShop");
        Assert.Equal("MONEY MINT", Shown.At("UpgradePanel/RowMoneyMint/TextName"));
        Click("OnClickButtonPowerUpBundle");
        Assert.DoesNotContain("UpgradePanel/", Screen);
        Assert.Equal("0", Shown.At("PowerBundlePanel/PackCheckBook/Owned/TextCount"));
        Click("OnClickButtonDiamonds");
        Assert.DoesNotContain("PowerBundlePanel/", Screen);
        Assert.Equal("25 DIAMONDS", Shown.At("DiamondPanel/HandFullOfDiamond/TextAmount"));
        Assert.Equal(1f, PowerUpgradePanel.instance.textDiamond.color.a);
        Assert.Equal(0.5f, PowerUpgradePanel.instance.textPowerUp.color.a);
        Click("OnClickButtonPowerUp");
        Assert.DoesNotContain("DiamondPanel/", Screen);
        Assert.Contains("UpgradePanel/RowCheckBook", Screen);
    }

    [Fact]
    public void UpgradeRowLevelsUpForItsCostUpToMaxLevel()
    {
        List<LevelElement> detail = PowersDataManager.instance.powerUpsDetail.checkBookDetail;
        Data.Diamonds = detail.Sum(l => l.diamond);
        Click("OnClickButtonShop");
        for (int level = 1; level <= 4; level++)
        {
            int before = Data.Diamonds;
            Assert.Equal(detail[level].diamond.ToString(), Shown.At("UpgradePanel/RowCheckBook/ButtonUpgrade/TextGems"));
            Click("UpgradePanelRow.OnClickButtonUpgrade");
            Assert.Equal(before - detail[level].diamond, Data.Diamonds);
            Assert.Equal(level, Levels.checkBookLevels);
            Assert.Equal(detail[level].desc, Shown.At("UpgradePanel/RowCheckBook/TextDesc"));
        }
        Assert.Equal("0", Shown.At("Header/Diamonds/TextDiamonds"));
        Assert.Equal("MAX LEVEL", Shown.At("UpgradePanel/RowCheckBook/MaxLevel/Text"));
        Assert.Null(Shown.At("UpgradePanel/RowCheckBook/ButtonUpgrade/Text"));

        // Past the top level a tap takes nothing.
        Data.Diamonds = 100;
        Click("UpgradePanelRow.OnClickButtonUpgrade");
        Assert.Equal(100, Data.Diamonds);
        Assert.Equal(4, Levels.checkBookLevels);
        Assert.True(PopUpPanel.instance == null);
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
        Click("OnClickButtonShop");
        Click("OnClickButtonPowerUpBundle");
        PowerPackPurchase[] packs = Object.FindObjectsOfType<PowerPackPurchase>();
        Assert.Equal(7, packs.Length);
        foreach (PowerPackPurchase pack in packs)
        {
            int price = 4 * single[pack.whichPower];
            Assert.Equal(price + " DIAMONDS", Shown.At("PowerBundlePanel/" + pack.name + "/ButtonBuy/Text"));
            Data.Diamonds = price;
            pack.OnClickButtonBuy();
            Engine.Step();
            Assert.Equal(0, Data.Diamonds);
            Assert.Equal("5", Shown.At("PowerBundlePanel/" + pack.name + "/Owned/TextCount"));
        }
        Assert.True(PopUpPanel.instance == null);
        Restart();
        PowerUpCount c = PowersDataManager.instance.powerUpData.powerUpCount;
        Assert.All(new[] { c.countMoneyMint, c.countMoneyMinute, c.countCashBlast, c.countMickeHand,
            c.countFreddySnatch, c.countGoMichael, c.countCheckBook }, n => Assert.Equal(5, n));
    }

    [Theory]
    [InlineData("OnClickButtonPowerUp", "UpgradePanelRow.OnClickButtonUpgrade")]
    [InlineData("OnClickButtonPowerUpBundle", "PowerPackPurchase.OnClickButtonBuy")]
    public void TooFewDiamondsOpensTheNotEnoughPopUp(string tab, string buy)
    {
        Data.Diamonds = 9;
        Click("OnClickButtonShop");
        Click(tab);
        Click(buy);
        Assert.True(PopUpPanel.instance != null);
        Assert.Equal("NOT ENOUGH!", Shown.At("Box/Title"));
        Assert.Equal(9, Data.Diamonds);
        Assert.Equal(0, Levels.checkBookLevels);
        Assert.Equal(0, PowersDataManager.instance.powerUpData.powerUpCount.countCheckBook);
    }

    [Theory]
    [InlineData("OnClickButtonHandFullOfDiamond", 25, 0, 0)]
    [InlineData("OnClickButtonPouchOfDiamond", 60, 0, 0)]
    [InlineData("OnClicKChestOfDiamond", 150, 0, 0)]
    [InlineData("OnClickButtonCartOfDiamond", 400, 0, 0)]
    [InlineData("OnClickBudgetBundle", 50, 5, 10000)]
    [InlineData("OnClickValueBundle", 100, 10, 20000)]
    [InlineData("OnClickMegaBundle", 250, 15, 750000)]
    [InlineData("OnClickLuxuryBundle", 500, 25, 150000)]
    public void OnlyAPaidPurchaseGivesItsProduct(string buy, int diamonds, int cards, int dollars)
    {
        Click("OnClickButtonDiamondsPlus");
        string offer = diamonds + " DIAMONDS" + (cards > 0 ? " + " + cards + " KEY CARDS + $" + dollars.ToString("#,##0") : "");
        Assert.Contains(": " + offer + System.Environment.NewLine, Screen);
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
    [InlineData("OnClickButtonDiamondsPlus", 1, 5)]
    [InlineData("OnClickButtonKeyCardsPlus", 0, 6)]
    public void FreeVideoGivesOneDiamondOrKeyCard(string open, int diamonds, int cards)
    {
        Click(open);
        Click("OnClickButtonFreeVideo");
        Assert.Equal(diamonds, Data.Diamonds);
        Assert.Equal(cards, Data.KeyCards);
        Assert.Equal(diamonds.ToString(), Shown.At("Header/Diamonds/TextDiamonds"));
        Assert.Equal(cards.ToString(), Shown.At("Header/KeyCards/TextKeyCards"));
    }

    [Theory]
    [InlineData("OnClickButton2D", 2, 5)]
    [InlineData("OnClickButton5D", 5, 10)]
    [InlineData("OnClickButton10D", 10, 15)]
    public void KeyCardOfferTradesDiamondsForCards(string offer, int cost, int cards)
    {
        Data.Diamonds = cost;
        Click("OnClickButtonKeyCardsPlus");
        Click(offer);
        Assert.Equal(0, Data.Diamonds);
        Assert.Equal(5 + cards, Data.KeyCards);
        Assert.Equal((5 + cards).ToString(), Shown.At("Header/KeyCards/TextKeyCards"));

        // Too few diamonds: the panel gives way to the not-enough popup and the menu is redrawn.
        Click(offer);
        Assert.Equal(5 + cards, Data.KeyCards);
        Assert.True(KeyCardPanel.instance == null);
        Assert.True(PopUpPanel.instance != null);
        Assert.Equal((5 + cards).ToString(), Shown.At("TopBar/KeyCards"));
    }

    [Theory]
    [InlineData("OnClickButtonInvestment", "Title: INVESTMENTS")]
    [InlineData("OnClickButtonStore", "UpgradePanel/RowMoneyMint/TextName")]
    [InlineData("OnClickButtonKeyCardPlus", "Title: KEY CARDS")]
    [InlineData("OnClickButtonDiamondStore", "DiamondPanel/FreeVideo")]
    [InlineData("OnClickButtonDiamondsPlus", "DiamondPanel/FreeVideo")]
    public void NotEnoughPopUpLeadsToWhereMoreIsHad(string button, string shown)
    {
        Click("PopUpPanel.ShowPanel");
        Click(button);
        Assert.True(PopUpPanel.instance == null);
        Assert.DoesNotContain("[PopUpPanel(Clone)]", Screen);
        Assert.Contains(shown, Screen);
    }
}
