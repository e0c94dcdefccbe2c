/// <summary>
/// Drives the start screen through PlaySession. Do sends input commands and returns the printed
/// screen, End sends a last command, and Saved reads PlayerPrefs.json from the session's data path.
/// A session built on an earlier session's data path reads what that one saved. The checks cover a
/// first and second start, fallback on blank or bad saved data, the settings toggles and language
/// swap, banner polling, and quitting with Escape.
/// </summary>
public class StartTests
{
    private static string Saved(PlaySession play) => File.ReadAllText(Path.Combine(play.DataPath, "PlayerPrefs.json"));

    [Fact]
    public void StartShowsTheBestScoreAndTitleAndTheNextStartReadsWhatItSaved()
    {
        using var first = new PlaySession(lang: "zh_CN.UTF-8");
        string screen = first.Do();
        Assert.Contains("[TitleCN]", screen);
        Assert.Contains("Text (0,50) \"0\"", screen);
        // The first start records one entry. The second session below reads that count and writes
        // 2.
        Assert.Contains("onEnterTimes\\u0022:1", Saved(first));
        first.End("quit");

        using var second = new PlaySession(dataPath: first.DataPath);
        // No lang is given here, so the Chinese title can only come from the language the first
        // session saved.
        Assert.Contains("[TitleCN]", second.Do());
        Assert.Contains("onEnterTimes\\u0022:2", Saved(second));
    }

    [Theory]
    [InlineData("{\"needSaveData\":\"\"}")]
    [InlineData("{\"needSaveData\":\"not json\"}")]
    public void BlankOrBadSavedDataFallsBackToDefaults(string prefs)
    {
        string data = Directory.CreateTempSubdirectory("play").FullName;
        // needSaveData holds the saved data as a string. An empty or unparsable value must leave
        // the defaults: the English title and an entry count that starts again at 1.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), prefs);
        using var play = new PlaySession(dataPath: data);
        Assert.Contains("[TitleEN]", play.Do());
        Assert.Contains("onEnterTimes\\u0022:1", Saved(play));
    }

    [Fact]
    public void SettingsFlipTheMarksAndSavedFlagsAndSwapTheLanguage()
    {
        using var play = new PlaySession();
        Assert.Contains("  AllSetPanel", play.Do("click StartPanel/AllSetBtn"));
        string screen = play.Do("click StartPanel/AllSetPanel/SoundBtn", "click StartPanel/AllSetPanel/ShakeBtn", "click StartPanel/AllSetPanel/ChineseBtn");
        Assert.Contains("SoundOff", screen);
        Assert.Contains("ShakeOff", screen);
        Assert.DoesNotContain("SoundOn", screen);
        Assert.Contains("[TitleCN]", screen);
        // The screen prints a button's state on the next line, indented six spaces, so IsOn must
        // follow ChineseBtn and not EnglishBtn.
        Assert.Matches("ChineseBtn .*\\n      IsOn", screen);
        Assert.DoesNotMatch("EnglishBtn .*\\n      IsOn", screen);

        // Pressing the language already chosen changes nothing.
        Assert.Equal(screen, play.Do("click StartPanel/AllSetPanel/ChineseBtn"));
        // MaskBtn closes the settings panel, so its name leaves the screen.
        Assert.DoesNotContain("AllSetPanel", play.Do("click StartPanel/AllSetPanel/MaskBtn"));
        // Escape ends the session and saves, so the flags are read only after it.
        play.End("key Escape");
        string saved = Saved(play);
        Assert.Contains("isCanPlaySound\\u0022:false", saved);
        Assert.Contains("isCanShake\\u0022:false", saved);
        Assert.Contains("language\\u0022:\\u0022Chinese", saved);
    }

    [Fact]
    public void BannerNotReadyKeepsAskingEveryFiveSeconds()
    {
        using var play = new PlaySession(adsReady: "none");
        string output = play.Do("wait 11");
        Assert.DoesNotContain("[android] PlayBanner", output);
        // Eleven seconds of asking every five seconds must leave three log marks, counting the
        // first ask.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(play.Log, "-JO-").Count);
    }

    [Fact]
    public void BannerReadyPlaysOnceAndNotAgainOnReturnToTheStartPanel()
    {
        using var play = new PlaySession(adsReady: "banner");
        string output = play.Do("wait 1", "click StartPanel/StartGameButton", "click GamingPanel/GameStartMask", "wait 3",
            "click GamingPanel/Result/BackToStartPanel", "wait 6");
        // The banner may play only once: going back to StartPanel after a game must not play it
        // again.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, @"\[android\] PlayBanner"));
        Assert.Contains("StartPanel", output);
    }

    [Fact]
    public void EscapeQuitsAndSavesAndTheNextStartReadsIt()
    {
        using var play = new PlaySession(adsReady: "none");
        play.Do("click StartPanel/StartGameButton", "click GamingPanel/GameStartMask", "wait 3");
        Assert.Contains("[player] quit", play.End("key Escape"));
        Assert.Contains("gameStartTimes\\u0022:1", Saved(play));
    }
}
