public class StartTests
{
    [Fact]
    public void StartShowsTheStartPanelAndCountsTheEnterSavedAtOnce()
    {
        using var play = new PlaySession();
        string screen = play.Do();
        Assert.Contains("StartPanel", screen);
        Assert.Contains("[TitleEN]", screen);
        Assert.Contains("onEnterTimes\\u0022:1", File.ReadAllText(Path.Combine(play.DataPath, "PlayerPrefs.json")));
    }
}
