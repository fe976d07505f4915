using Xunit;

public class SmokeTest : GameTest
{
    [Fact]
    public void FirstStartShowsTheMainMenu()
    {
        Assert.Equal(5, Data.KeyCards);
        StartRound(1);
        Wait(70);
        Assert.NotNull(Screen);
    }
}
