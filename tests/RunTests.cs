/*
 * Plays runs end to end through a PlaySession, which takes scripted steps and returns a text dump
 * of the screen. The dump holds object names with positions in parentheses, quoted texts and
 * bracketed lines for sound, device and Android calls. Running brings a session to a started run,
 * after optional steps on the start panel such as turning off shake or sound. Steer advances play
 * until a predicate on the screen holds, so a test can reach a given score. ShowOutput reads the
 * score and object positions back out, and play.Log holds the game's log, where speed changes
 * appear.
 */
using System.Text.RegularExpressions;

public class RunTests
{
    /// <summary>
    /// The left control, pressed and released by the press and release steps.
    /// </summary>
    private const string Left = "GamingPanel/AllControl/LeftControl";

    /// <summary>
    /// The before steps run on the start panel; then the run is started and the start mask clicked.
    /// </summary>
    private static PlaySession Running(string adsReady = "none", string dataPath = null, params string[] before)
    {
        var play = new PlaySession(adsReady, dataPath);
        play.Do(before);
        play.Do("click StartPanel/StartGameButton", "click GamingPanel/GameStartMask");
        return play;
    }

    /// <summary>
    /// Returns the first object with that name, or a tuple with a null name and 0, 0 when there is
    /// none.
    /// </summary>
    private static (string Name, float X, float Y) Find(string screen, string name) => ShowOutput.Objects(screen).Find(o => o.Name == name);

    [Fact]
    public void ARunScrollsWrapsSpawnsOnBothSidesScoresAndSpeedsUp()
    {
        using var play = new PlaySession(adsReady: "none");
        // The tips image is on screen from the start until the mask is clicked.
        Assert.Contains("TipsImage", play.Do("click StartPanel/StartGameButton"));
        string screen = play.Do("click GamingPanel/GameStartMask");
        Assert.DoesNotContain("TipsImage", screen);
        float bg0 = Find(screen, "BG0").Y;
        play.Steer(s => ShowOutput.Score(s) >= 29);
        // By 29M the first speed change has not been logged; by 71M both have.
        Assert.DoesNotContain("---->889", play.Log);
        screen = play.Steer(s => ShowOutput.Score(s) >= 71);
        Assert.Equal(71, ShowOutput.Score(screen));
        Assert.Contains("Text (0,617) \"71M\"", screen);
        // 71 screens have gone by, yet the three backgrounds still stand within four screens.
        Assert.All(new[] { "BG0", "BG1", "BG2" }, bg => Assert.InRange(Find(screen, bg).Y, -1334, 2670));
        Assert.NotEqual(bg0, Find(screen, "BG0").Y);
        var enemies = ShowOutput.Objects(screen).Where(o => o.Name == "Enemy1").ToList();
        // Obstacles appear on both sides of the centre line.
        Assert.Contains(enemies, e => e.X < 0);
        Assert.Contains(enemies, e => e.X > 0);
        Assert.Contains("bgMoveSpeed----111---->889", play.Log);
        Assert.Contains("bgMoveSpeed----222---->952", play.Log);
    }

    [Fact]
    public void PressMovesTheRunnerOutAndReleaseBackWithClickAndTintUntilDeath()
    {
        using var play = Running();
        string screen = play.Do("press " + Left, "wait 0.3");
        // After 0.3 s the runner stands out at -281.3; after the release it is back at -93.8.
        Assert.Equal(-281.3f, Find(screen, "PlayerLeft").X);
        Assert.Contains("[audio] play Click", screen);
        Assert.Contains("FingerLeft (-187.5,-592) [Finger] tinted", screen);
        screen = play.Do("release " + Left, "wait 0.3");
        Assert.Equal(-93.8f, Find(screen, "PlayerLeft").X);
        Assert.Contains("[audio] play Click", screen);
        Assert.DoesNotContain("tinted", screen);

        // Five unsteered seconds end in results; after that a press neither moves the runner nor
        // plays a sound.
        Assert.Contains("  Result (", play.Do("wait 5"));
        screen = play.Do("press " + Left, "wait 0.3");
        Assert.Equal(-93.8f, Find(screen, "PlayerLeft").X);
        Assert.DoesNotContain("[audio]", screen);
    }

    [Fact]
    public void DeathEndsTheRunOnceAndSavesAndShowsTheBestScore()
    {
        using var play = Running();
        play.Steer(s => ShowOutput.Score(s) >= 2);
        string screen = play.Do("wait 5");
        Assert.Single(Regex.Matches(screen, "PlayerDie"));
        Assert.Equal(2, Regex.Matches(screen, "FingerRotate").Count);
        Assert.Single(Regex.Matches(screen, @"\[audio\] play GameOver"));
        Assert.Contains("[audio] stop GamingBgMusic", screen);
        Assert.Single(Regex.Matches(screen, @"\[device\] vibrate"));
        var score = Regex.Match(screen, "ThisScore \\S+ \"(\\d+)M\"\\n    BestScore \\S+\\n      Text \\S+ \"(\\d+)M\"");
        Assert.True(score.Success, screen);
        Assert.True(int.Parse(score.Groups[1].Value) >= 2);
        Assert.Equal(score.Groups[1].Value, score.Groups[2].Value);
        Assert.DoesNotContain("thisHigestScore\\u0022:0,", File.ReadAllText(Path.Combine(play.DataPath, "PlayerPrefs.json")));

        // Turns shake off in the settings panel, then closes the panel with its mask.
        using var noShake = Running(before: new[] { "click StartPanel/AllSetBtn", "click StartPanel/AllSetPanel/ShakeBtn", "click StartPanel/AllSetPanel/MaskBtn" });
        screen = noShake.Do("wait 5");
        Assert.Contains("PlayerDie", screen);
        Assert.DoesNotContain("vibrate", screen);
    }

    [Fact]
    public void RestartRunsAgainAndBackShowsTheNewBestOnTheStartPanel()
    {
        using var play = Running();
        play.Steer(s => ShowOutput.Score(s) >= 2);
        string best = Regex.Match(play.Do("wait 5"), "BestScore \\S+\\n      Text \\S+ \"(\\d+)M\"").Groups[1].Value;
        string screen = play.Do("click GamingPanel/Result/RestartGame");
        Assert.DoesNotContain("  Result (", screen);
        Assert.DoesNotContain("PlayerDie", screen);
        Assert.Contains("GameStartMask", screen);
        Assert.Contains("[audio] play GamingBgMusic", screen);
        Assert.Contains("Text (0,617) \"0M\"", play.Do("click GamingPanel/GameStartMask"));
        play.Do("wait 5");

        screen = play.Do("click GamingPanel/Result/BackToStartPanel");
        Assert.DoesNotContain("GamingPanel", screen);
        // The second run is left unsteered, so Best still shows the first run's score.
        Assert.Contains("Best (0,50)\n    Text (0,50) \"" + best + "\"", screen);
        screen = play.Do("click StartPanel/StartGameButton", "click GamingPanel/GameStartMask", "wait 0.5");
        Assert.Contains("GamingPanel", screen);
        Assert.DoesNotContain("  Result (", screen);
    }

    [Fact]
    public void TheRecordLineScrollsWithTheObstaclesAndPassingItShowsTheNewRecord()
    {
        using var first = Running();
        first.Steer(s => ShowOutput.Score(s) >= 3);
        first.Do("wait 5", "click GamingPanel/Result/RestartGame", "click GamingPanel/GameStartMask");
        // The record line stands at the previous best, so at 1M it is not yet in the dump.
        Assert.DoesNotContain("NewRecordLin", first.Steer(s => ShowOutput.Score(s) >= 1));
        string screen = first.Steer(s => s.Contains("NewRecordLin"));
        var line = Find(screen, "NewRecordLin");
        Assert.True(line.Y > Find(screen, "PlayerLeft").Y);
        // Two steps later the line is lower, moving down with the obstacles.
        Assert.True(Find(first.Steer(s => false, maxSteps: 2), "NewRecordLin").Y < line.Y);

        screen = first.Steer(s => s.Contains("NewRecordAni"));
        Assert.Contains("NewRecordAni", screen);
        Assert.DoesNotContain("NewRecordLin", screen);
        // Once the record is passed, the line gives way to the animation, which is gone within 35
        // steps.
        Assert.DoesNotContain("NewRecordAni", first.Steer(s => false, maxSteps: 35));
    }

    [Fact]
    public void MusicLoopsWhileRunningEffectsPlayAndSoundOffPlaysNothing()
    {
        using var play = new PlaySession(adsReady: "none");
        Assert.Contains("[audio] play GamingBgMusic (loop)", play.Do("click StartPanel/StartGameButton"));
        // The controls already play the click before the mask is clicked: three presses and
        // releases, three clicks.
        string screen = play.Do("press " + Left, "wait 0.5", "release " + Left, "wait 0.5", "press " + Left);
        Assert.Equal(3, Regex.Matches(screen, @"\[audio\] play Click").Count);
        Assert.Contains("[audio] stop GamingBgMusic", play.Do("click GamingPanel/GameStartMask", "wait 5"));

        using var silent = Running(before: new[] { "click StartPanel/AllSetBtn", "click StartPanel/AllSetPanel/SoundBtn", "click StartPanel/AllSetPanel/MaskBtn" });
        silent.Do("press " + Left, "wait 5");
        // Checks the whole log, not just the last screen, so no sound is played at any point.
        Assert.DoesNotContain("[audio]", silent.Log);
    }
}
