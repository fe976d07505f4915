/*
 * Tests the assets screen and the assets panel. OpenAssets sets the saved flags, prestige level
 * and dollars, then restarts, so the menu is built with those values, and then opens the screen.
 * Purchase turns an asset's index into its button path. The panel test reaches the panel through a
 * printed path and then through AssetPanelScript.ShowPanel with a back callback.
 */
using UnityEngine;
using Xunit;

/// <summary>The assets screen (prestige assets bought with dollars) and the assets panel (bought with diamonds).</summary>
public class AssetTests : GameTest
{
    /// <summary>
    /// This order gives Purchase its indices: 1 is Estates and 2 is JetLimbo.
    /// </summary>
    static readonly string[] AssetNames = { "MoneyCounter", "Estates", "JetLimbo", "NightClub", "BlackCard" };

    /// <summary>The purchase button of an asset of the assets screen, by its index (0 the Money Counter).</summary>
    static string Purchase(int asset)
    {
        // For example, Purchase(1) gives "Assets/Estates/Purchase/ButtonPurchase".
        return "Assets/" + AssetNames[asset] + "/Purchase/ButtonPurchase";
    }

    /// <summary>The menu's asset button opens once the first asset popup was seen.</summary>
    void OpenAssets(int prestige, int dollars)
    {
        Data.IsVisitedAssetPopUp = true;
        Data.PresitigeLevel = prestige;
        Data.TotalDollar = dollars;
        Restart();
        Assert.DoesNotContain("ButtonAssets [locked]", Screen);
        Click("ButtonAssets");
    }

    [Fact]
    public void PrestigeUnlocksItsAssetAndTheOnesBelow()
    {
        // At prestige 2, the Money Counter (free) and Estates ($250,000) show prices. JetLimbo
        // shows a lock asking for prestige 3 instead. The Money Counter's image stays locked
        // because it is not owned.
        OpenAssets(2, 0);
        Assert.Equal("FREE", Shown.At("Assets/MoneyCounter/Purchase/TextPrice"));
        Assert.Equal("$250,000", Shown.At("Assets/Estates/Purchase/TextPrice"));
        Assert.Null(Shown.At("Assets/Estates/ImageLock/Text"));
        Assert.Equal("LOCKED: REACH PRESTIGE 3", Shown.At("Assets/JetLimbo/ImageLock/Text"));
        Assert.Null(Shown.At("Assets/JetLimbo/Purchase/TextPrice"));
        Assert.Contains("Assets/MoneyCounter/ImageAsset [locked]", Screen);
        // Neither a locked image nor the purchase button of a prestige-locked asset may answer a
        // tap.
        Assert.False(Player.Click("Assets/MoneyCounter/ImageAsset"));
        Assert.False(Player.Click(Purchase(2)));
    }

    [Fact]
    public void AnAssetAsksForItsPriceInDollars()
    {
        // 249,999 dollars is one short of the $250,000 Estates price, so the shortage panel opens
        // instead of the journey panel.
        OpenAssets(5, 249999);
        Click(Purchase(1));
        Assert.Equal("NOT ENOUGH DOLLARS", Shown.At("PopUpAssets/PanelDollarShortage/TextTitle"));
        Assert.Null(Shown.At("PopUpAssets/PanelNewJourney/TextTitle"));
        Assert.False(Player.Click(Purchase(1))); // the popup covers the screen until its OK

        Click("PopUpAssets/PanelDollarShortage/ButtonOk");
        Data.TotalDollar = 250000;
        Click(Purchase(1));
        Assert.Equal("A NEW JOURNEY", Shown.At("PopUpAssets/PanelNewJourney/TextTitle"));
        // Opening the journey panel takes no dollars; the price is only taken on its Start.
        Assert.Equal(250000, Data.TotalDollar);
    }

    [Fact]
    public void BuyingAnAssetUnlocksItAndStartsTheLevelsAgain()
    {
        Data.starsData.levelCompleted = 50;
        Data.starsData.levelStars[0] = 3;
        OpenAssets(2, 300000);
        Click(Purchase(1));
        Click("PopUpAssets/PanelNewJourney/ButtonStart");
        // 300,000 − 250,000 leaves 50,000. The completed levels and the stars are reset to 0.
        Assert.Equal(50000, Data.TotalDollar);
        Assert.Equal("50,000", Shown.At("Dollars/TextTotalDollar"));
        Assert.Equal(0, Data.LevelCompleted);
        Assert.Equal(0, Data.GetTotalStarEarned);
        Assert.Null(Shown.At("Assets/Estates/Purchase/TextPrice"));
        Assert.Null(Shown.At("Assets/Estates/ImageLock/Text"));
        Assert.Equal(Color.white, AssetScreenPanel.instance.assetEstates.imageAsset.color);
        Assert.Equal("ASSET OWNED", Shown.At("PopUpAssets/PanelAssetUnlock/TextTitle"));
        // After Estates is bought, the unlock popup shows the JetLimbo sprite; after the Money
        // Counter, it shows Estates.
        Assert.Equal("JetLimbo", PopUpAssets.instance.imageAssets.sprite.name);
        Click("PopUpAssets/PanelAssetUnlock/ButtonOk");
        Assert.Null(Shown.At("PopUpAssets/PanelAssetUnlock/TextTitle"));

        // Restarting with 50,000 dollars shows that the ownership and the level reset were saved.
        OpenAssets(2, 50000);
        Assert.Null(Shown.At("Assets/Estates/Purchase/TextPrice"));
        Assert.Equal(0, Data.LevelCompleted);
    }

    [Fact]
    public void FirstBackExplainsThePowerOfMoneyThenBackCloses()
    {
        OpenAssets(1, 0);
        Click("ButtonBack");
        Assert.Equal("THE POWER OF MONEY", Shown.At("PopUpAssets/PanelPowerOfMoney/TextTitle"));
        Assert.True(AssetScreenPanel.instance != null);
        // The first back shows the explanation and keeps the screen open; only a second back
        // closes it. After a restart, one back closes it, so the explanation was marked as seen.
        Click("PopUpAssets/PanelPowerOfMoney/ButtonOk");
        Click("ButtonBack");
        Assert.True(AssetScreenPanel.instance == null);
        Assert.DoesNotContain("[AssetScreen(Clone)]", Screen);
        Assert.Contains("[MainMenu(Clone)]", Screen);

        Restart();
        Click("ButtonAssets");
        Click("ButtonBack");
        Assert.True(AssetScreenPanel.instance == null);
    }

    [Fact]
    public void TheFreeMoneyCounterMakesTheCounterWork()
    {
        OpenAssets(1, 0);
        Click(Purchase(0));
        Click("PopUpAssets/PanelNewJourney/ButtonStart");
        Assert.DoesNotContain("[locked]", Screen);
        Assert.Equal("Estates", PopUpAssets.instance.imageAssets.sprite.name);
        Click("PopUpAssets/PanelAssetUnlock/ButtonOk");
        Animator counter = AssetScreenPanel.instance.moneyControlButton.GetComponent<Animator>();
        // Closing the unlock popup fires the counter button's "anim" trigger.
        Assert.Equal("anim", counter.lastTrigger);
        Assert.Null(Shown.At("PopUpAssets/PanelAssetUnlock/TextTitle"));

        OpenAssets(1, 0);
        Assert.DoesNotContain("[locked]", Screen);
        Assert.Null(Shown.At("Assets/MoneyCounter/Purchase/TextPrice"));
    }

    [Fact]
    public void AssetsPanelUnlocksByDollarsAndSellsForDiamonds()
    {
        Data.TotalDollar = 500000;
        Data.Diamonds = 250;
        Click("AssetPanelScript.ShowPanel");
        Assert.Null(Shown.At("Assets/Estates/Lock/Text"));
        // 500,000 dollars unlocks Estates but not JetLimbo, which asks for 750,000.
        Assert.Equal("EARN $750,000 TO UNLOCK", Shown.At("Assets/JetLimbo/Lock/Text"));
        Assert.Null(Shown.At("Assets/JetLimbo/ButtonPurchase/Text"));
        Assert.False(Player.Click("Assets/JetLimbo/ButtonPurchase"));
        Click("Assets/Estates/ButtonPurchase");
        // 250 diamonds minus the Estates price leaves 0.
        Assert.Equal("0", Shown.At("Diamonds/TextDiamonds"));
        Assert.Null(Shown.At("Assets/Estates/ButtonPurchase/Text"));

        Click("Assets/MoneyCounter/ButtonPurchase");
        // With 0 diamonds, the 150-diamond Money Counter opens the pop-up panel and stays
        // unbought.
        Assert.True(PopUpPanel.instance != null);
        Assert.Equal("BUY: 150 DIAMONDS", Shown.At("Assets/MoneyCounter/ButtonPurchase/Text"));
        Restart();
        bool backCalled = false;
        AssetPanelScript.ShowPanel(() => backCalled = true);
        // One frame builds the panel before the screen is read.
        Engine.Step();
        Assert.Null(Shown.At("Assets/Estates/ButtonPurchase/Text"));
        Assert.Equal("BUY: 150 DIAMONDS", Shown.At("Assets/MoneyCounter/ButtonPurchase/Text"));
        Click("ButtonBack");
        Assert.True(AssetPanelScript.instance == null);
        Assert.True(backCalled); // the opener hears of the back press
    }
}
