public class RunTests
{
    [Fact]
    public void ARunScrollsScoresAndSpeedsUp()
    {
        using var play = new PlaySession(adsReady: "none");
        play.Do("click StartPanel/StartGameButton", "click GamingPanel/GameStartMask");
        var sw = System.Diagnostics.Stopwatch.StartNew();
        string screen = play.Steer(s => ShowOutput.Score(s) >= 71);
        Console.WriteLine(sw.Elapsed + " score " + ShowOutput.Score(screen));
        Assert.True(ShowOutput.Score(screen) >= 71, screen);
        Assert.Contains("bgMoveSpeed----111---->889", play.Log);
        Assert.Contains("bgMoveSpeed----222---->952", play.Log);
    }
}
