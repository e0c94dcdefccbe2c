/// <summary>
/// Checks what follows the runner's death by driving a PlaySession with scripted clicks and waits
/// and reading back the text screen it prints. Each session chooses which ads the Android side
/// reports ready and which locale to use. An "[android] Play…" line shows an ad was requested,
/// "AdsPanel (0,0)" marks the revival offer and "  Result (" marks the results. The tests fix the
/// order: the first death offers a revival, a death after a revival shows results, and the third
/// death plays a forced ad, which is the interstitial, else a short video, else nothing, and then
/// shows results.
/// </summary>
public class AdsTests
{
    /// <summary>
    /// Each sequence relies on three unsteered seconds being enough for the runner to die.
    /// </summary>
    private const string Die = "wait 3";
    private const string Restart = "click GamingPanel/Result/RestartGame";
    /// <summary>
    /// Starts the run after the start panel or after Restart.
    /// </summary>
    private const string Mask = "click GamingPanel/GameStartMask";

    /// <summary>
    /// Returns a session already showing the first death's revival offer.
    /// </summary>
    private static PlaySession Dead(string adsReady, string lang = "en_US.UTF-8")
    {
        var play = new PlaySession(adsReady, lang: lang);
        play.Do("click StartPanel/StartGameButton", Mask, Die);
        return play;
    }

    [Fact]
    public void FirstDeathOffersARevivalADeathAfterItShowsResultsAndTheThirdPlaysAForcedAd()
    {
        using var play = new PlaySession("interstitial");
        string screen = play.Do("click StartPanel/StartGameButton", Mask, Die);
        Assert.Contains("AdsPanel (0,0)", screen);
        Assert.DoesNotContain("  Result (", screen);
        screen = play.Do("click AdsPanel/Content/RebornBtn", Mask, Die);
        Assert.Contains("  Result (", screen);
        Assert.DoesNotContain("AdsPanel (0,0)", screen);

        screen = play.Do(Restart, Mask, Die);
        Assert.Contains("[android] PlayInterstitiwis", screen);
        Assert.DoesNotContain("AdsPanel (0,0)", screen);
        Assert.Contains("  Result (", screen);
    }

    [Theory]
    [InlineData("short", "PlayShortVideo")]
    [InlineData("none", null)]
    public void TheForcedAdFallsBackToAShortVideoElseNoAd(string ready, string played)
    {
        using var play = Dead(ready);
        // With "none" no skip click is sent, so the Restart click that follows relies on results
        // already being shown.
        string skip = ready == "none" ? "" : "click AdsPanel/Content/SkipBtn";
        // The skip ends the first offer; the second death, in a new run after Restart, is skipped
        // the same way, so the third death is the one that must play the forced ad.
        string screen = play.Do(skip, Restart, Mask, Die, skip, Restart, Mask, Die);
        if (played != null) Assert.Contains("[android] " + played, screen);
        else Assert.DoesNotContain("[android] Play", screen);
        Assert.Contains("  Result (", screen);
    }

    [Fact]
    public void TheOfferCountsDownInTheChosenLanguageAndAtZeroActsAsTheSkip()
    {
        using var english = Dead("long");
        // Do with no steps returns the screen as it stands.
        Assert.Contains("Score (0,200) \"0M\"", english.Do());
        string screen = english.Do("wait 1");
        // One second into the offer the countdown reads 11 or 10, depending on where the tick
        // falls.
        Assert.Matches("Time \\S+ \"Continue（1[01]）\"", screen);
        // Thirteen more seconds take the count past zero, which closes the offer as the skip
        // button does.
        screen = english.Do("wait 13");
        Assert.DoesNotContain("AdsPanel (0,0)", screen);
        Assert.Contains("  Result (", screen);

        using var chinese = Dead("long", "zh_CN.UTF-8");
        Assert.Matches("Time \\S+ \"观看视频立即复活（1\\d）\"", chinese.Do());
        screen = chinese.Do("click AdsPanel/Content/SkipBtn");
        Assert.DoesNotContain("AdsPanel (0,0)", screen);
        Assert.Contains("  Result (", screen);
    }

    [Theory]
    [InlineData("long,short,interstitial", "PlayLongVideo")]
    [InlineData("short,interstitial", "PlayShortVideo")]
    [InlineData("interstitial", "PlayInterstitiwis")]
    public void RebornPlaysTheFirstReadyAdAndItsEndRevivesKeepingTheDistance(string ready, string played)
    {
        using var play = new PlaySession(ready);
        play.Do("click StartPanel/StartGameButton", Mask);
        // Reach at least 1M first, so there is a distance for the revival to keep.
        play.Steer(s => ShowOutput.Score(s) >= 1);
        Assert.Contains("AdsPanel (0,0)", play.Do("wait 5"));
        string screen = play.Do("click AdsPanel/Content/RebornBtn");
        Assert.Contains("[android] " + played, screen);
        Assert.DoesNotContain("AdsPanel (0,0)", screen);
        Assert.DoesNotContain("  Result (", screen);
        Assert.DoesNotContain("PlayerDie", screen);
        Assert.Contains("GameStartMask", screen);
        Assert.True(ShowOutput.Score(screen) >= 1, screen);
    }

    [Fact]
    public void AForcedAdAfterOffersThatEndedInResultsLeadsToResults()
    {
        using var play = Dead("interstitial");
        string skip = "click AdsPanel/Content/SkipBtn";
        string screen = play.Do(skip, Restart, Mask, Die, skip, Restart, Mask, Die);
        Assert.Contains("[android] PlayInterstitiwis", screen);
        Assert.Contains("  Result (", screen);
        // The forced ad's end goes to results and does not revive, unlike the ad started from
        // Reborn.
        Assert.DoesNotContain("GameStartMask", screen);
    }
}
