/*
 * Drives one game inside the test process instead of through a PlaySession. The lazily built
 * canvas boots the player once, with saves in a fresh temporary folder and no ads ready, and every
 * test shares that game. Helpers click buttons by path, run frames at 60 a second and send ad-end
 * messages to the UnityRecive object. The tests call game rules directly: lane choice, row height,
 * row gap and sound pooling. They set the saved score by hand and put it back to 0, since later
 * tests see the same data.
 */
using UnityEngine;

/// <summary>
/// One game in this process for the whole class, made as examples/Play makes it; its rules are
/// called as the game calls them, and the Android side's messages are sent as it sends them.
/// </summary>
public class InProcessGameTests
{
    /// <summary>
    /// Lazy makes the boot happen once, on first use, whatever order the tests run in.
    /// </summary>
    private static readonly Lazy<Transform> canvas = new Lazy<Transform>(() =>
    {
        // Both variables are set before Boot so the game it starts sees them.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game").FullName);
        Environment.SetEnvironmentVariable("ANDROID_ADS_READY", "none");
        Player.Boot(typeof(Game).Assembly);
        var root = new GameObject("Canvas");
        new GameObject("Game").AddComponent<Game>();
        // One frame is run before the canvas is handed out, so every test begins after the game's
        // first frame.
        Player.Frame();
        return root.transform;
    });

    /// <summary>
    /// Counts frames at 60 a second, so 0.2 gives about twelve frames.
    /// </summary>
    private static void Frames(float seconds) { for (int i = 0; i < seconds * 60; i++) Player.Frame(); }

    /// <summary>
    /// Invokes onClick directly, then runs a frame so the click's effects are on screen.
    /// </summary>
    private static void Click(string path) { canvas.Value.Find(path).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); Player.Frame(); }

    private static void AndroidSends(string type)
    {
        GameObject.Find("UnityRecive").SendMessage("AndroidToUnity", "{\"androidType\":\"" + type + "\",\"data\":true}");
    }

    /// <summary>
    /// activeInHierarchy is false under any hidden parent, so a child of a hidden panel counts as
    /// not shown.
    /// </summary>
    private static bool Shown(string path) => canvas.Value.Find(path).gameObject.activeInHierarchy;

    [Fact]
    public void AdEndMessagesReachTheGamingPanelOnlyWhileItIsEntered()
    {
        Click("StartPanel/StartGameButton");
        Assert.False(Shown("GamingPanel/Result"));
        AndroidSends("SomethingElse");
        Assert.False(Shown("GamingPanel/Result"));
        // An interstitial's end shows results; the LongVideoResp that follows revives, hiding them
        // and showing the start mask.
        AndroidSends("InterstitiwisResp");
        Assert.True(Shown("GamingPanel/Result"));
        AndroidSends("LongVideoResp");
        Assert.False(Shown("GamingPanel/Result"));
        Assert.True(Shown("GamingPanel/GameStartMask"));
        AndroidSends("ShortVideoResp");
        Assert.True(Shown("GamingPanel/Result"));

        Click("GamingPanel/Result/BackToStartPanel");
        // Leaving the panel clears the three static handlers on UnityRecive, so later ad-end
        // messages reach nothing.
        Assert.Null(UnityRecive.InterstitiwisResp);
        Assert.Null(UnityRecive.ShortVideoResp);
        Assert.Null(UnityRecive.LongVideoResp);
        AndroidSends("LongVideoResp");
        // activeSelf, because GamingPanel itself is now hidden; Result staying on proves the late
        // LongVideoResp did not revive.
        Assert.True(canvas.Value.Find("GamingPanel/Result").gameObject.activeSelf);
        Assert.True(Shown("StartPanel"));
    }

    [Fact]
    public void LanesStartInnerSwitchOnScoresEndingInEightAndHoldInTheFixedBands()
    {
        _ = canvas.Value;
        NeedSaveData data = Game.instance.GetData();
        var lanes = new GamingDataHelp();
        Assert.Equal(0, lanes.GetPositionX(0));
        lanes.lastEnemyY = canvas.Value;
        // Eighteen screen heights is a score ending in eight: the first call switches to lane 1
        // and the next is back at 0.
        data.thisLocalScore = 18 * Screen.height;
        Assert.Equal(1, lanes.GetPositionX(0));
        Assert.Equal(0, lanes.GetPositionX(0));
        // Thirty-two screen heights lies in a fixed band: twenty calls all give lane 0.
        data.thisLocalScore = 32 * Screen.height;
        for (int i = 0; i < 20; i++) Assert.Equal(0, lanes.GetPositionX(0));
        // Reset because the saved data is shared with the other tests.
        data.thisLocalScore = 0;
    }

    [Fact]
    public void ARowIsPlacedOneGapAboveTheLastOrDeferredPastTheMiddleOfItsBackground()
    {
        _ = canvas.Value;
        var rows = new GamingDataHelp();
        // With no last row the first row goes at 590.
        Assert.Equal(590, rows.GetPositionY(0));
        Assert.False(rows.isParentNext);

        var last = new GameObject("BG1").transform;
        var enemy = new GameObject("Enemy1").transform;
        enemy.SetParent(last);
        enemy.localPosition = new Vector3(0, 1400);
        rows.lastEnemyY = enemy;
        rows.enemyNextDistance = 310;
        // On another background the last row is measured one background lower.
        Assert.Equal(1400 - (Screen.height - 4) + 310, rows.GetPositionY(0));
        // The same last row with 1 gives 0, marks the row for the next background and holds
        // creation back.
        Assert.Equal(0, rows.GetPositionY(1));
        Assert.True(rows.isParentNext);
        Assert.False(rows.isCanCreat);
        // Destroyed so later tests do not meet this background.
        UnityEngine.Object.Destroy(last.gameObject);
    }

    [Fact]
    public void TheGapBetweenRowsNarrowsWithTheScore()
    {
        _ = canvas.Value;
        NeedSaveData data = Game.instance.GetData();
        GamingDataHelp gaming = Game.instance.GetGamingData();
        var low = new HashSet<float>();
        var high = new HashSet<float>();
        // Each score gives one of two gaps over repeated calls, so 200 rounds are made to see
        // both.
        for (int i = 0; i < 200; i++)
        {
            data.thisLocalScore = 0;
            EnemyManager.ChangeNestDistance();
            low.Add(gaming.enemyNextDistance);
            data.thisLocalScore = 100 * Screen.height;
            EnemyManager.ChangeNestDistance();
            high.Add(gaming.enemyNextDistance);
        }
        data.thisLocalScore = 0;
        Assert.Equal(new HashSet<float> { 550, 334 }, low);
        Assert.Equal(new HashSet<float> { 480, 310 }, high);
    }

    [Fact]
    public void ASoundGoesBackToThePoolWhenItsClipEndsAndIsUsedAgain()
    {
        _ = canvas.Value;
        AudioManager.PlayVoice("Click");
        Stack<GameObject> pool = Game.allObjPropertyDic["AudioSource"].ObjStack;
        // The playing sound holds the pool's only source, so the pool is empty.
        Assert.Empty(pool);
        // The Click clip ends within these frames, and its source is pushed back onto the pool.
        Frames(0.2f);
        GameObject source = Assert.Single(pool);
        AudioManager.PlayVoice("Click");
        Assert.Empty(pool);
        Frames(0.2f);
        Assert.Same(source, Assert.Single(pool));
        // An unknown pool name gives null rather than throwing.
        Assert.Null(StackManager.GameObjectPop("NotInThePool"));
    }
}
