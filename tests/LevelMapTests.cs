/*
 * Checks the level map. It covers the star and lock display per level, the star totals that open
 * each city page, the welcome when a city first opens, page snapping after a drag, and the ready
 * screen a picked level opens. Progress fills levelCompleted and the first entries of levelStars
 * before ButtonPlay opens the map, since the map is built from that data when it opens. Level
 * finds a level button by its object name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelMapTests : GameTest
{
    /// <summary>
    /// Gives each completed level the same star count, so the star total is completed × starsEach;
    /// for example 10 × 2 = 20.
    /// </summary>
    void Progress(int completed, int starsEach)
    {
        Data.starsData.levelCompleted = completed;
        for (int i = 0; i < completed; i++)
            Data.starsData.levelStars[i] = starsEach;
    }

    static LevelButton Level(int level)
    {
        return GameObject.Find("Level" + level).GetComponent<LevelButton>();
    }

    [Fact]
    public void MapShowsStarsCurrentAndLockedLevelsAndAPickOpensTheReadyScreen()
    {
        Progress(3, 3);
        // Levels 2 and 3 get 2 and 1 stars, so the total shown is 3 + 2 + 1 = 6.
        Data.starsData.levelStars[1] = 2;
        Data.starsData.levelStars[2] = 1;
        Click("ButtonPlay");
        string s = Screen;
        Assert.Contains("Level1/Stars: ★★★", s);
        Assert.Contains("Level2/Stars: ★★☆", s);
        Assert.Contains("Level3/Stars: ★☆☆", s);
        // Level 4, one past the completed count, is open and shows no stars, while level 5 is
        // locked.
        Assert.DoesNotContain("Level4 [locked]", s);
        Assert.DoesNotContain("Level4/Stars", s);
        Assert.Contains("Level5 [locked]", s);
        LevelUI map = LevelUI.instance;
        // The total of 6 against the 22, 57, 87 and 117 stars the later cities need.
        Assert.Equal(new[] { "6/22", "6/57", "6/87", "6/117" },
            new[] { map.textNewYorkNeeded.text, map.textParis.text, map.textDubai.text, map.textTokyo.text });

        // Locked levels ignore taps, so no current level is chosen and nothing is saved to
        // PlayerPrefs.
        Assert.False(Player.Click("Content/Page1/Level5"));
        Assert.False(Player.Click("Content/Page2/Level14"));
        Wait(0.1f);
        Assert.True(ReadyScreenPanel.instance == null);
        Assert.Equal(0, Data.CurrentLevel);
        Assert.False(PlayerPrefs.HasKey("CurrentLevel"));
        Click("Content/Page1/Level4");
        Wait(0.1f);
        Assert.Equal(4, Data.CurrentLevel);
        Assert.True(LevelUI.instance == null);
        // Picking level 4 closes the map and opens the ready screen for that level.
        Assert.Contains("Level: <color=#5bf4d8>Level</color> - 4", Screen);
    }

    [Theory]
    [InlineData(2, false)] // 20 stars: New York and its first level stay locked
    [InlineData(3, true)]
    public void NewYorkOpensWith22Stars(int starsEach, bool open)
    {
        // Ten levels at 2 stars each give 20, short of 22; at 3 stars each they give 30, which
        // opens the city.
        Progress(10, starsEach);
        Click("ButtonPlay");
        Wait(1);
        Assert.Equal(open, Level(11).GetComponent<Button>().interactable);
        // Page 2's lock text, with the star count, shows only while the city is closed.
        Assert.Equal(!open, Screen.Contains("Page2/Lock/Stars: " + 10 * starsEach + "/22"));
        Assert.Equal(10 * starsEach + "/57", LevelUI.instance.textParis.text);
    }

    [Fact]
    public void ANewCityScrollsIntoViewAndIsWelcomedOnce()
    {
        Progress(10, 3);
        Click("ButtonPlay");
        Wait(2);
        // A newly opened city pans the map one page, 1920 units, to the left and shows a welcome
        // that is gone a few seconds later.
        Assert.Contains("Page2/Welcome/Text: Welcome to New York City!", Screen);
        Assert.InRange(LevelUI.instance.scrollSnapper.content.GetComponent<RectTransform>().anchoredPosition.x, -1925, -1915);
        Wait(4);
        Assert.DoesNotContain("Welcome to", Screen);

        Click("ButtonBack");
        Click("ButtonPlay");
        // Reopening the map does not show the welcome again.
        Assert.DoesNotContain("Welcome to", Screen);
    }

    [Theory]
    [InlineData(1, -300, 2)] // a long drag left turns a page on
    [InlineData(1, 300, 0)]  // to the right, a page back
    [InlineData(1, -80, 1)]  // a short drag snaps back
    [InlineData(4, -300, 4)] // no page after the last
    [InlineData(0, 300, 0)]  // nor before the first
    public void ADragTurnsOnePageOrSnapsBack(int page, float drag, int expected)
    {
        // Ten completed levels per page opens the map on page index completed / 10, so 40 opens on
        // index 4, the last page.
        Data.starsData.levelCompleted = page * 10;
        Click("ButtonPlay");
        Wait(3);
        ScrollSnapper snapper = LevelUI.instance.scrollSnapper;
        RectTransform content = snapper.content.GetComponent<RectTransform>();
        Assert.True(Player.Drag(drag));
        Wait(3);
        Assert.Equal(expected, snapper.pageNumber);
        // Each page is 1920 units wide, so page 2 sits at x = -3840, within 5 units.
        Assert.InRange(content.anchoredPosition.x, -1920 * expected - 5, -1920 * expected + 5);
    }

    [Fact]
    public void AllFiftyLevelsDoneOpensTheMapOnItsLastPage()
    {
        // With all 50 levels done, the map opens on page index 4, at 4 × -1920 = -7680.
        Progress(50, 3);
        Click("ButtonPlay");
        Wait(3);
        Assert.Equal(4, LevelUI.instance.scrollSnapper.pageNumber);
        Assert.Contains("Content [drag] x: -7680", Screen);
        Assert.Contains("Content/Page5/Level50 [button]", Screen);
    }

    [Fact]
    public void ReadyScreenShowsGoalAndBalancesAndReadyStartsARound()
    {
        Data.TotalDollar = 12345;
        Data.Diamonds = 7;
        // Eleven levels done puts level 12, on page 2, open to pick.
        Progress(11, 3);
        Click("ButtonPlay");
        Wait(1);
        Click("Content/Page2/Level12");
        string s = Screen;
        Assert.Contains("</color> - 12", s);
        // Level 12's goal is 480, and the top bar shows 5 key cards with the balances set above.
        Assert.Contains("Goal/Amount: 480", s);
        Assert.Contains("TopBar/KeyCards: 5", s);
        Assert.Contains("TopBar/Dollars: 12,345", s);
        Assert.Contains("TopBar/Diamonds: 7", s);

        Click("ButtonReady");
        Assert.True(ReadyScreenPanel.instance == null);
        Assert.Contains("GoalBar/Goal: 0/480", Screen);
        Assert.Contains("TapToStart: TAP TO START", Screen);
        // New York's background, and the coin shower for its 3 s.
        Assert.Equal(new[] { false, true, false, false, false }, BGScript.instance.backgrounds.Select(b => b.activeSelf));
        Assert.True(CoinFall.instance.coins.activeSelf);
        Wait(3);
        Assert.False(CoinFall.instance.coins.activeSelf);
    }

    [Theory]
    [InlineData(2, false)] // a new level needs a key card
    [InlineData(1, true)]  // a completed one is free
    public void WithoutKeyCardsOnlyACompletedLevelStarts(int level, bool starts)
    {
        // With no key cards, a new level opens the key card panel in place of the ready screen,
        // while a completed level goes straight to it.
        Data.KeyCards = 0;
        Data.starsData.levelCompleted = 1;
        Click("ButtonPlay");
        Click("Content/Page1/Level" + level);
        Assert.Equal(!starts, KeyCardPanel.instance != null);
        if (!starts)
            Click("ButtonBack");
        Click("ButtonReady");
        Assert.Equal(starts, GamePlayHUD.instance != null);
        Assert.Equal(!starts, KeyCardPanel.instance != null);
    }
}
