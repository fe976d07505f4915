/*
 * Plays whole rounds through the UI. It covers tapping bills for score, winning and losing, the
 * game-over buttons, crush bills, pause, the first-play hints and the coin shower at the start of
 * a round. Ready goes from the main menu through the map page that holds the level to the ready
 * screen; StartRound is used where that path is not under test. PlayOut then taps paying bills
 * until the game state leaves Play, and returns what those taps should add. Assertions read the
 * score, Data and the rendered Screen text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    static DollarBill[] Bills()
    {
        return Object.FindObjectsOfType<DollarBill>();
    }

    // Taps every bill on screen that pays, every half second, until the round's clock runs out; gives what they
    // paid (a golden bill pays double).
    int PlayOut()
    {
        int paid = 0;
        // Stops as soon as the round leaves the Play state, for example when the clock reaches 0.
        while (GameManager.gameState == GameState.Play)
        {
            // Skips crush bills, worth 0, and bills off screen, which cannot be tapped.
            foreach (DollarBill bill in Bills().Where(b => b.dollarValue > 0 && Player.OnScreen(b.transform)))
            {
                paid += (bill.IsGoldenBill ? 2 : 1) * bill.dollarValue;
                Tap(bill);
            }
            Wait(0.5f);
        }
        return paid;
    }

    void Ready(int level)
    {
        Click("ButtonPlay");
        // Ten levels per page, so level 12 is on page (12 - 1) / 10 + 1 = 2 and level 10 on page
        // 1.
        Click("Content/Page" + ((level - 1) / 10 + 1) + "/Level" + level);
        Click("ButtonReady");
    }

    [Fact]
    public void TappedBillsPayAndEnoughOfThemWinTheRound()
    {
        Data.starsData.levelCompleted = 1;
        Ready(2);
        Wait(2);
        // No bills are sent before the tap to start, and the clock holds at 60.
        Assert.Empty(Bills());
        Assert.Contains("TimeBar/Timer: 60", Screen);
        Click("TapToStart");
        Wait(1.5f);
        DollarBill bill = Bills().First(b => Player.OnScreen(b.transform));
        int value = bill.dollarValue;
        Tap(bill);
        // A tapped bill's value goes to both the round score and the saved dollar total.
        Assert.Equal(value, GameManager.instance.Score);
        Assert.Equal(value, Data.TotalDollar);
        Wait(2.5f);
        Assert.Contains("GoalBar/Goal: " + value + "/160", Screen);
        Assert.Contains("TopBar/Dollars: " + value, Screen);
        // 1.5 s plus 2.5 s of play take the clock from 60 to 56.
        Assert.Contains("TimeBar/Timer: 56", Screen);

        int score = value + PlayOut();
        Assert.Contains("TimeBar/Timer: 0", Screen);
        Assert.Contains("TimesUp: cashed out!", Screen);
        Wait(2.5f);
        Assert.Equal(score, GameManager.instance.Score);
        // The earned total is shown with thousands separators; a score of 1234 shows as "1,234".
        Assert.Contains("WinPanel/DollarsEarned: + " + score.ToString("#,##0"), Screen);
        // Level 2's goal is 160; passing it marks level 2 completed.
        Assert.Equal(2, Data.LevelCompleted);
    }

    [Fact]
    public void BillsStartOnARandomFrameWithTheirMegaGoldOrPlainLook()
    {
        PowersDataManager.instance.powerUpData.powerUpCount.countCheckBook = 1;
        // One CheckBook charge at level 4 sends 15 flipped bills.
        PowersDataManager.instance.powerUpData.powerUpsLevels.checkBookLevels = 4;
        Data.starsData.levelCompleted = 1;
        Ready(2);
        // Before the tap to start the bills keep the frame and look they started with.
        Click("PowerUps/CheckBook");
        BillFlipAnim[] plain = Bills().Select(b => b.GetComponent<BillFlipAnim>()).ToArray();
        Assert.Equal(15, plain.Length);
        // Each bill's sprite name matches its current frame index, and the indexes differ among
        // bills, so they do not all start on the same frame.
        Assert.All(plain, a => Assert.Equal("bill_flip_" + a.currentIndex, a.img.sprite.name));
        Assert.All(plain, a => Assert.Equal(a.defaultColor, a.textValue.color));
        Assert.True(plain.Select(a => a.currentIndex).Distinct().Count() > 1);

        // After CheckForNewElement(10) exactly one golden bill exists, and after
        // CheckForNewElement(30) exactly one mega bill, each with its own sprite set and text
        // colour.
        DollarHandler.instance.CheckForNewElement(10);
        BillFlipAnim gold = Bills().Single(b => b.IsGoldenBill).GetComponent<BillFlipAnim>();
        Assert.Equal("bill_gold_flip_" + gold.currentIndex, gold.img.sprite.name);
        Assert.Equal(gold.goldenColor, gold.textValue.color);
        DollarHandler.instance.CheckForNewElement(30);
        BillFlipAnim mega = Bills().Single(b => b.IsMegaBill).GetComponent<BillFlipAnim>();
        Assert.Equal("bill_mega_flip_" + mega.currentIndex, mega.img.sprite.name);
        Assert.Equal(mega.megaColor, mega.textValue.color);
    }

    [Fact]
    public void GameOverButtonsReplayGoNextOrBackToTheLevels()
    {
        Data.starsData.levelCompleted = 1;
        StartRound(2);
        // 63 s covers the 60 s clock and the end of the round; with no score against the 160 goal,
        // the round is lost.
        Wait(63);
        Assert.Contains("RetryAgainPanel/GoalBar/Goal: 0/160", Screen);
        Assert.False(Player.Click("WinPanel/ButtonNext")); // hidden with the win panel
        // Key cards start at 5 here, so the lost new level leaves 4.
        Assert.Equal(4, Data.KeyCards); // a lost new level costs a key card
        Click("RetryAgainPanel/ButtonRetry");
        Assert.True(GameOverPanel.instance == null);
        Assert.Contains("TapToStart: TAP TO START", Screen);
        Click("TapToStart");
        // A score of 1000 is past the 160 goal, so this time the round is won.
        GameManager.instance.Score = 1000;
        Wait(63);
        Click("WinPanel/ButtonNext");
        // Next moves on to level 3 and opens its ready screen.
        Assert.Equal(3, Data.CurrentLevel);
        Assert.Contains("</color> - 3", Screen);

        Click("ButtonReady");
        Click("TapToStart");
        Wait(63);
        Click("ButtonLevels");
        Assert.True(GameOverPanel.instance == null);
        Assert.True(LevelUI.instance != null);
        // Losing level 3 too costs a second card, leaving 5 - 2 = 3.
        Assert.Equal(3, Data.KeyCards); // two lost rounds of new levels
    }

    [Fact]
    public void NextAfterATenthLevelGoesBackToTheMap()
    {
        Data.starsData.levelCompleted = 9;
        StartRound(10);
        // Winning level 10, past level 5, brings up the rating prompt first.
        GameManager.instance.Score = 1000;
        Wait(63);
        Click("ButtonNoThanks"); // the rating prompt covers the win panel
        Click("WinPanel/ButtonNext");
        // After level 10, the last on the first page, Next keeps the level and opens the map in
        // place of a ready screen.
        Assert.Equal(10, Data.CurrentLevel);
        Assert.True(LevelUI.instance != null);
        Assert.True(ReadyScreenPanel.instance == null);
    }

    [Fact]
    public void ACrushBillPaysNothingAndFallsOnlyInPlay()
    {
        Data.starsData.levelCompleted = 2;
        StartRound(3);
        // The first crush bill is sent at 20 s, so at 21 s one is on screen.
        Wait(21);
        DollarBill crushBill = Bills().First(b => b.dollarValue == 0 && Player.OnScreen(b.transform));
        int score = GameManager.instance.Score;
        Tap(crushBill);
        Wait(0.1f);
        Assert.Equal(score, GameManager.instance.Score);
        Assert.Equal(score, Data.TotalDollar);
        // Tapping a crush bill creates exactly one falling DollarCrush and adds nothing to the
        // score.
        DollarCrush crush = Object.FindObjectsOfType<DollarCrush>().Single();
        Wait(2);
        Click("TopBar/ButtonPause");
        Wait(5);
        // While paused, its body is kinematic, so it stops falling.
        Assert.True(crush.GetComponent<Rigidbody2D>().isKinematic);
        Click("ButtonResume");
        Wait(2);
        Assert.True(crush.gameObject.activeSelf);
        Assert.False(crush.GetComponent<Rigidbody2D>().isKinematic);
        Wait(3.5f); // its 4 s count 0.02 a frame: gone after about 6.7 s of play
        Assert.False(crush.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("ButtonHome")]
    [InlineData("ButtonReplay")]
    public void HomeOrReplayEndsAFallingCrushAndTheNextFallsInFull(string button)
    {
        Data.starsData.levelCompleted = 2;
        StartRound(3);
        Wait(21);
        Tap(Bills().First(b => b.dollarValue == 0 && Player.OnScreen(b.transform)));
        Wait(1);
        Click("TopBar/ButtonPause");
        Click(button);
        Wait(1);
        // Home and Replay both remove a crush that is still falling.
        Assert.Empty(Object.FindObjectsOfType<DollarCrush>());

        if (button == "ButtonHome")
            StartRound(3);
        Wait(21);
        Tap(Bills().First(b => b.dollarValue == 0 && Player.OnScreen(b.transform)));
        // The new crush is still there at 6.4 s and gone by 7 s, so its 4 s count started from
        // zero.
        Wait(6.4f);
        DollarCrush crush = Object.FindObjectsOfType<DollarCrush>().Single();
        Wait(0.6f);
        Assert.False(crush.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("ButtonHome")]
    [InlineData("ButtonReplay")]
    public void TheCoinShowerRunsOutAfterAReplayOrHome(string button)
    {
        Click("ButtonPlay");
        Click("Content/Page1/Level1");
        Click("ButtonReady");
        Wait(1);
        Click("TopBar/ButtonPause");
        Click(button);
        Wait(3);
        // The coin shower shown at Ready is off 3 s later, even when the round is left after 1 s.
        Assert.False(CoinFall.instance.coins.activeSelf);
    }

    [Theory]
    [InlineData(2, 0)] // no hazards before level 3
    [InlineData(3, 3)] // city one: at seconds 20, 26 and 32
    public void CrushBillsComeFromTheLevelsHazardStartAtItsInterval(int level, int crushes)
    {
        Data.starsData.levelCompleted = level;
        StartRound(level);
        // No crush bill is sent in the first 19.5 s of either level.
        Assert.Equal(0, BillsSent(19.5f, b => b.dollarValue == 0));
        // From 19.5 s to 32.5 s, level 3 sends crush bills at 20, 26 and 32, 6 s apart, and level
        // 2 sends none.
        Assert.Equal(crushes, BillsSent(13, b => b.dollarValue == 0));
    }

    [Fact]
    public void AFirstPlayOfLevelOneStopsForTwoHintsThatCoverTheRound()
    {
        StartRound(1);
        Wait(2.5f);
        Assert.Contains("PanelDark/TapOnDollar: TAP ON THE DOLLARS TO COLLECT THEM!", Screen);
        // The first hint pauses the round and blocks the pause button until it closes.
        Assert.Equal(GameState.Pause, GameManager.gameState);
        Assert.False(Player.Click("TopBar/ButtonPause"));
        Wait(4);
        Assert.Equal(GameState.Play, GameManager.gameState);
        Assert.DoesNotContain("PanelDark", Screen);

        // Reaching a score of 12 brings up the second hint.
        GameManager.instance.Score = 12;
        Wait(0.1f);
        Assert.Contains("PanelDark/KeepCollecting: KEEP COLLECTING DOLLARS TO REACH THE GOAL!", Screen);
        Wait(4);
        // The first-play flag is cleared after the second hint.
        Assert.False(Data.IsPlayingFirstTime);
    }

    [Fact]
    public void PauseStopsTheClockUntilResume()
    {
        Data.starsData.levelCompleted = 1;
        StartRound(2);
        Wait(3.2f);
        Click("TopBar/ButtonPause");
        Assert.True(PausePanel.instance != null);
        // Pausing 3.2 s in shows 57 on the clock.
        Assert.Contains("TimeBar/Time: 57", Screen);
        Vector3 billAt = Bills().First().transform.localPosition;
        Wait(5);
        Assert.Contains("TimeBar/Timer: 57", Screen);
        // Bills stay exactly where they were while the round is paused.
        Assert.Equal(billAt, Bills().First().transform.localPosition);
        Click("ButtonResume");
        Assert.True(PausePanel.instance == null);
        Wait(1);
        // After Resume, one more second takes the clock from 57 to 56.
        Assert.Contains("TimeBar/Timer: 56", Screen);
    }

    [Fact]
    public void PauseTogglesSoundReplaysAndGoesHome()
    {
        PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMinute = 1;
        PowersDataManager.instance.powerUpData.powerUpCount.countMickeHand = 1;
        Data.starsData.levelCompleted = 5;
        StartRound(6);
        Wait(3);
        Click("PowerUps/MoneyMinute");
        Click("PowerUps/MickeyHand");
        Click("TopBar/ButtonPause");
        Data.Diamonds = 50;
        Assert.False(Player.Click("PowerUps/CheckBook")); // the pause screen covers the power-ups
        Assert.Equal(50, Data.Diamonds);
        Click("ButtonSound");
        // The sound button switches the sound effects state and its sprite both ways.
        Assert.False(SoundManager.instance.SFXState);
        Assert.Equal("SoundOff", PausePanel.instance.imageSound.sprite.name);
        Click("ButtonSound");
        Assert.True(SoundManager.instance.SFXState);

        GameManager.instance.Score = 50;
        Click("ButtonReplay");
        Assert.True(PausePanel.instance == null);
        Assert.Equal(0, GameManager.instance.Score);
        Assert.Equal(PowerUpType.None, GameManager.currPowerUpType); // the power-ups are not carried over
        Wait(1.1f);
        // Replay restarts the clock at 60; 1.1 s later it reads 59.
        Assert.Contains("TimeBar/Timer: 59", Screen);

        Click("TopBar/ButtonPause");
        Click("ButtonHome");
        Assert.True(GamePlayHUD.instance == null);
        Assert.True(MainMenu.instance != null);
        // Home leaves the round for the main menu.
        Assert.Contains("ButtonPlay/Text: PLAY", Screen);
    }
}
