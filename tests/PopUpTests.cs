using UnityEngine;
using Xunit;

/// <summary>The rate prompt, the exit prompt and the keep-earning popup.</summary>
public class PopUpTests : GameTest
{
    [Theory]
    [InlineData("OnRateButtonClick", 1)]
    [InlineData("OnNoThanksButtonClick", 1)]
    [InlineData("OnClickButtonBack", 0)]
    public void RateUsClosesAndRemembersAnAnswer(string button, int rateDone)
    {
        Click("RateUS.ShowPanel");
        Assert.Equal("ENJOYING THE GAME?", Shown.At("Title"));
        Assert.True(Data.IsVisitedRateUs);
        Click(button);
        Assert.True(RateUS.instance == null);
        Assert.DoesNotContain("[RateUS(Clone)]", Screen);
        Assert.Equal(rateDone, PlayerPrefs.GetInt("RateDone"));
        Assert.Equal(button == "OnRateButtonClick", Log.Contains("OpenURL: market://details?id=com.example.moneymaker"));
    }

    [Fact]
    public void ExitPopUpQuitsOnlyOnYes()
    {
        Click("ExitPopUp.ShowPanel");
        Assert.Equal("DO YOU WANT TO EXIT THE GAME?", Shown.At("Message"));
        Click("OnClickButtonBack");
        Assert.True(ExitPopUp.instance == null);
        Assert.False(Engine.QuitRequested);
        Click("ExitPopUp.ShowPanel");
        Click("OnClickYes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void KeepEarningIsRememberedAndClosesToTheLevels()
    {
        Click("KeepEarningPopUp.ShowPanel");
        Assert.Equal("KEEP EARNING!", Shown.At("Title"));
        Click("OnClickButtonLevels");
        Assert.True(KeepEarningPopUp.instance == null);
        Assert.DoesNotContain("[KeepEarningPopUp(Clone)]", Screen);
        Restart();
        Assert.True(Data.IsVisitedKeepEarning);
    }
}
