/*
 * Checks the in-round power-ups: when their buttons show, how charges and diamond prices are
 * spent, and what each one does to the clock, score and bills. It also checks that a timed
 * power-up blocks the others until it runs out. Tests put charges in PowersDataManager's
 * powerUpCount, or a diamond balance, before Play starts level 6, the first level where all the
 * buttons show. State packs the active power-up, clock, score and flipped bill count into one
 * string, so a whole outcome is compared at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpTests : GameTest
{
    /// <summary>
    /// Charges left per power-up; tests set them before the round and read them after each tap.
    /// </summary>
    static PowerUpCount Count
    {
        get { return PowersDataManager.instance.powerUpData.powerUpCount; }
    }

    static DollarBill[] Bills()
    {
        return Object.FindObjectsOfType<DollarBill>();
    }

    // A plain bill on the right half of the screen, still crossing it.
    static DollarBill Fresh()
    {
        // First throws if no bill matches when it is called, so callers wait until bills are
        // crossing.
        return Bills().First(b => !b.IsFlipped && !b.IsGoldenBill && b.dollarValue > 0 && b.transform.localPosition.x > 0 && Player.OnScreen(b.transform));
    }

    static string State()
    {
        // A fresh round reads "None 60 0 0"; one CashBlast makes it "None 60 50 0".
        return GameManager.currPowerUpType + " " + GameManager.instance.gameTime + " " + GameManager.instance.Score
            + " " + Bills().Count(b => b.IsFlipped);
    }

    void Play()
    {
        // Completing level 5 makes level 6 playable, and the 2 s wait lets bills start crossing
        // before any tap.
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
        Data.starsData.levelCompleted = level - 1;
        // Level 6 and above, or any prestige, shows the MoneyMint and GoMichael buttons; CheckBook
        // is there in every case.
        StartRound(level);
        Assert.Equal(shown, Screen.Contains("PowerUps/MoneyMint/Label: MONEY MINT"));
        Assert.Equal(shown, Screen.Contains("PowerUps/GoMichael/Label: GO MICHAEL"));
        Assert.Contains("PowerUps/CheckBook", Screen);
        Assert.Equal(shown, Player.Click("PowerUps/MoneyMint")); // a hidden one does not answer
    }

    [Fact]
    public void InstantPowerUpsFromChargesAddTimeScoreAndBills()
    {
        // One charge each, so every tap here uses a charge and no diamonds.
        Count.countMoneyMinute = Count.countCashBlast = Count.countCheckBook = 1;
        Play();
        Assert.Contains("PowerUps/MoneyMinute/Badge/Text: 1", Screen);
        Click("PowerUps/MoneyMinute");
        // MoneyMinute adds 5 s to the 60 s clock.
        Assert.Equal(65, GameManager.instance.gameTime);
        Assert.Contains("PowerUps/MoneyMinute/Badge/Text: 3", Screen); // no charge left: its diamond price
        Click("PowerUps/CashBlast");
        // CashBlast adds 50 to the score and the goal bar at once.
        Assert.Equal(50, GameManager.instance.Score);
        Assert.Contains("GoalBar/Goal: 50/", Screen);
        Click("PowerUps/CheckBook");
        // CheckBook sends 3 flipped bills.
        Assert.Equal(3, Bills().Count(b => b.IsFlipped));
        Assert.All(Bills().Where(b => b.IsFlipped), b => Assert.False(Player.Tap(b.gameObject))); // not yet on screen
        Assert.Equal(0, Count.countMoneyMinute + Count.countCashBlast + Count.countCheckBook);
        Assert.Equal(0, Data.Diamonds);
        Wait(1);
        Assert.Contains("TimeBar/Timer: 62", Screen);
        // Instant power-ups leave no active type behind.
        Assert.Equal(PowerUpType.None, GameManager.currPowerUpType);
    }

    [Fact]
    public void TimedPowerUpsFromChargesWorkAndLockTheOthersUntilTheyExpire()
    {
        Count.countMickeHand = Count.countGoMichael = Count.countFreddySnatch = Count.countMoneyMint = 1;
        Count.countCashBlast = 1;
        Play();

        // MickeyHand is timed; while it runs, CashBlast and GoMichael taps are refused and keep
        // their charges.
        Click("PowerUps/MickeyHand");
        Assert.Equal(PowerUpType.MikeyHands, GameManager.currPowerUpType);
        Click("PowerUps/CashBlast");
        Click("PowerUps/GoMichael");
        Assert.Equal(2, Count.countCashBlast + Count.countGoMichael); // both locked
        Assert.Equal(0, GameManager.instance.Score);
        Wait(2);
        Assert.All(Bills(), b => Assert.EndsWith("$", b.textDollarValue.text));
        Wait(3.5f);
        // Its run is over 5.5 s after the tap.
        Assert.Equal(PowerUpType.None, GameManager.currPowerUpType);

        Assert.True(Player.Click("PowerUps/GoMichael"));
        // The golden look is set at the tap itself; Engine.Step then runs a frame before a bill is
        // picked.
        Assert.All(Bills(), b => Assert.Same(b.goldenSprite, b.buttonDollar.image.sprite)); // before a frame runs
        Engine.Step();
        DollarBill bill = Fresh();
        int value = bill.dollarValue;
        Tap(bill);
        // A bill tapped while GoMichael runs pays twice its value.
        Assert.Equal(2 * value, GameManager.instance.Score);
        Wait(5.5f);

        Click("PowerUps/FreddySnatcher");
        int flipped = Bills().Count(b => b.IsFlipped);
        Tap(Fresh());
        // With FreddySnatcher running, one tap flips 3 more bills.
        Assert.Equal(flipped + 3, Bills().Count(b => b.IsFlipped));
        Wait(5.5f);

        Click("PowerUps/MoneyMint");
        // Reads the HUD clock before two seconds of play.
        float time = GamePlayHUD.instance.GetCurrTime;
        // Plain bills every 0.4 s instead of 0.8 s, and the clock runs twice as fast.
        Assert.InRange(BillsSent(2, b => b.dollarValue > 0 && !b.IsGoldenBill && !b.IsMegaBill), 4, 6);
        // Two seconds at double speed move the clock about 4 s.
        Assert.InRange(GamePlayHUD.instance.GetCurrTime - time, 3.9f, 4.1f);
        Assert.Equal(PowerUpType.MoneyMint, GameManager.currPowerUpType);
        Wait(0.6f); // its 5 s run out twice as fast too
        Assert.Equal(PowerUpType.None, GameManager.currPowerUpType);
        // Once MoneyMint has ended, CashBlast works again and uses its charge.
        Click("PowerUps/CashBlast");
        Assert.Equal(0, Count.countCashBlast);
    }

    [Theory]
    [InlineData("PowerUps/MoneyMint", 3, true, "MoneyMint 60 0 0")]
    [InlineData("PowerUps/MoneyMinute", 3, false, "None 65 0 0")]
    [InlineData("PowerUps/CashBlast", 4, false, "None 60 50 0")]
    [InlineData("PowerUps/MickeyHand", 3, true, "MikeyHands 60 0 0")]
    [InlineData("PowerUps/FreddySnatcher", 4, true, "FreddySnatch 60 0 0")]
    [InlineData("PowerUps/GoMichael", 5, true, "GoMichael 60 0 0")]
    [InlineData("PowerUps/CheckBook", 5, false, "None 60 0 3")]
    public void WithoutChargesAPowerUpCostsDiamondsAndOnlyATimedOneLocksTheOthers(string button, int cost, bool locks, string state)
    {
        // 10 diamonds covers any single price, from 3 to 5.
        Data.Diamonds = 10;
        Play();
        Assert.Equal("None 60 0 0", State());
        Click(button);
        Assert.Equal(state, State());
        Assert.Contains("TopBar/Diamonds: " + (10 - cost), Screen);

        Click("PowerUps/CashBlast");
        // CashBlast costs 4. After an instant power-up it is bought, leaving 6 - cost; while a
        // timed one runs it is refused, leaving 10 - cost.
        Assert.Equal(locks ? 10 - cost : 6 - cost, Data.Diamonds);
        if (locks)
        {
            // After 6 s the timed power-up has ended, so CashBlast is bought.
            Wait(6);
            Click("PowerUps/CashBlast");
            Assert.Equal(6 - cost, Data.Diamonds);
        }
    }

    [Fact]
    public void NotEnoughDiamondsDoesNothing()
    {
        // 2 diamonds is below every price, so no tap changes the round or the balance.
        Data.Diamonds = 2;
        Play();
        string before = State();
        foreach (string name in new[] { "MoneyMint", "MoneyMinute", "CashBlast", "MickeyHand", "FreddySnatcher", "GoMichael", "CheckBook" })
            Click("PowerUps/" + name);
        Assert.Equal(before, State());
        Assert.Equal(2, Data.Diamonds);
    }
}
