using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpTests : GameTest
{
    static PowerUpCount Count
    {
        get { return PowersDataManager.instance.powerUpData.powerUpCount; }
    }

    static DollarBill[] Bills()
    {
        return Object.FindObjectsOfType<DollarBill>();
    }

    // A plain bill still crossing the screen.
    static DollarBill Fresh()
    {
        return Bills().First(b => !b.IsFlipped && !b.IsGoldenBill && b.dollarValue > 0 && b.transform.localPosition.x > 0);
    }

    static string State()
    {
        return GameManager.currPowerUpType + " " + GameManager.instance.gameTime + " " + GameManager.instance.Score
            + " " + Bills().Count(b => b.IsFlipped);
    }

    void Play()
    {
        Data.starsData.levelCompleted = 5;
        StartRound(6);
        Wait(2);
    }

    [Theory]
    [InlineData(5, 0, false)]
    [InlineData(6, 0, true)]
    [InlineData(2, 1, true)] // with prestige
    public void PowerUpButtonsShowAfterLevel5OrWithPrestige(int level, int prestige, bool shown)
    {
        Data.PresitigeLevel = prestige;
        StartRound(level);
        Assert.Equal(shown, Screen.Contains("PowerUps/MoneyMint/Label: MONEY MINT"));
        Assert.Equal(shown, Screen.Contains("PowerUps/GoMichael/Label: GO MICHAEL"));
        Assert.Contains("PowerUps/CheckBook", Screen);
    }

    [Fact]
    public void InstantPowerUpsFromChargesAddTimeScoreAndBills()
    {
        Count.countMoneyMinute = Count.countCashBlast = Count.countCheckBook = 1;
        Play();
        Assert.Contains("PowerUps/MoneyMinute/Badge/Text: 1", Screen);
        Click("OnClickPowerUpMoneyMinute");
        Assert.Equal(65, GameManager.instance.gameTime);
        Assert.Contains("PowerUps/MoneyMinute/Badge/Text: 3", Screen); // no charge left: its diamond price
        Click("OnClickPowerUpCashBlast");
        Assert.Equal(50, GameManager.instance.Score);
        Assert.Contains("GoalBar/Goal: 50/", Screen);
        Click("OnClickPowerUpCheckBook");
        Assert.Equal(3, Bills().Count(b => b.IsFlipped));
        Assert.Equal(0, Count.countMoneyMinute + Count.countCashBlast + Count.countCheckBook);
        Assert.Equal(0, Data.Diamonds);
        Wait(1);
        Assert.Contains("TimeBar/Timer: 62", Screen);
        Assert.Equal(PowerUpType.None, GameManager.currPowerUpType);
    }

    [Fact]
    public void TimedPowerUpsFromChargesWorkAndLockTheOthersUntilTheyExpire()
    {
        Count.countMickeHand = Count.countGoMichael = Count.countFreddySnatch = Count.countMoneyMint = 1;
        Count.countCashBlast = 1;
        Play();

        Click("OnClickPowerUpMickeyHand");
        Assert.Equal(PowerUpType.MikeyHands, GameManager.currPowerUpType);
        Click("OnClickPowerUpCashBlast");
        Click("OnClickPowerUpGoMichael");
        Assert.Equal(2, Count.countCashBlast + Count.countGoMichael); // both locked
        Assert.Equal(0, GameManager.instance.Score);
        Wait(2);
        Assert.All(Bills(), b => Assert.EndsWith("$", b.textDollarValue.text));
        Wait(3.5f);
        Assert.Equal(PowerUpType.None, GameManager.currPowerUpType);

        Click("OnClickPowerUpGoMichael");
        Assert.All(Bills(), b => Assert.Contains("gold", b.buttonDollar.image.sprite.name));
        DollarBill bill = Fresh();
        int value = bill.dollarValue;
        bill.OnMouseDown();
        Assert.Equal(2 * value, GameManager.instance.Score);
        Wait(5.5f);

        Click("OnClickPowerUpFreddySnatcher");
        int flipped = Bills().Count(b => b.IsFlipped);
        Fresh().OnMouseDown();
        Assert.Equal(flipped + 3, Bills().Count(b => b.IsFlipped));
        Wait(5.5f);

        Click("OnClickPowerUpMoneyMint");
        float time = GamePlayHUD.instance.GetCurrTime;
        Wait(1);
        Assert.InRange(GamePlayHUD.instance.GetCurrTime - time, 1.9f, 2.1f); // the clock runs twice as fast
        Assert.Equal(PowerUpType.MoneyMint, GameManager.currPowerUpType);
        Wait(1.6f); // its 5 s run out twice as fast too
        Assert.Equal(PowerUpType.None, GameManager.currPowerUpType);
        Click("OnClickPowerUpCashBlast");
        Assert.Equal(0, Count.countCashBlast);
    }

    [Theory]
    [InlineData("OnClickPowerUpMoneyMint", 3, true)]
    [InlineData("OnClickPowerUpMoneyMinute", 3, false)]
    [InlineData("OnClickPowerUpCashBlast", 4, false)]
    [InlineData("OnClickPowerUpMickeyHand", 3, true)]
    [InlineData("OnClickPowerUpFreddySnatcher", 4, true)]
    [InlineData("OnClickPowerUpGoMichael", 5, true)]
    [InlineData("OnClickPowerUpCheckBook", 5, false)] // issue 7: it used to lock the others for the round
    public void WithoutChargesAPowerUpCostsDiamondsAndOnlyATimedOneLocksTheOthers(string handler, int cost, bool locks)
    {
        Data.Diamonds = 10;
        Play();
        string before = State();
        Click(handler);
        Assert.NotEqual(before, State());
        Assert.Contains("TopBar/Diamonds: " + (10 - cost), Screen);

        Click("OnClickPowerUpCashBlast");
        Assert.Equal(locks ? 10 - cost : 6 - cost, Data.Diamonds);
        if (locks)
        {
            Wait(6);
            Click("OnClickPowerUpCashBlast");
            Assert.Equal(6 - cost, Data.Diamonds);
        }
    }

    [Fact]
    public void NotEnoughDiamondsDoesNothing()
    {
        Data.Diamonds = 2;
        Play();
        string before = State();
        foreach (string name in new[] { "MoneyMint", "MoneyMinute", "CashBlast", "MickeyHand", "FreddySnatcher", "GoMichael", "CheckBook" })
            Click("OnClickPowerUp" + name);
        Assert.Equal(before, State());
        Assert.Equal(2, Data.Diamonds);
    }
}
