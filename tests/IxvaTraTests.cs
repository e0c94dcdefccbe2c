/*
 * Tests the ad manager and the platform interactor in process, booting the player and stepping
 * frames by hand. Ad readiness follows game time: an interstitial is ready about a second after
 * its load is asked for, so helpers run frames until Time.time passes a target. Printed points
 * stdout and stderr at one writer, so a test reads what the device printed and what was logged, in
 * order. Interactor messages are InteractionData with a Type and a JSON string in Contens.
 * Listeners get them only on a later frame, so each test runs Player.Frame before checking.
 */
using System.Text.RegularExpressions;
using IxvaTra;
using UnityEngine;
using UtilAndroidHelper = Util.Systems.Interactions.AndroidHelper;

public class IxvaTraTests
{
    /// <summary>
    /// Records every message it is handed, in arrival order.
    /// </summary>
    private sealed class Handler : ISystemInteractorMessageHandler
    {
        public readonly List<InteractionData> Got = new List<InteractionData>();
        public void OnInteract(InteractionData data) => Got.Add(data);
    }

    private static void Boot() => Player.Boot(typeof(Game).Assembly);

    // Runs frames until game time reaches t.
    private static void RunTo(float t)
    {
        while (Time.time < t && !Player.HasQuit) Player.Frame();
    }

    // A fresh AdsManager whose first interstitial has loaded, with no reload pending.
    private static void AdsReady()
    {
        Boot();
        AdsManager.Awake();
        // 1.05 s passes the one-second load delay with a few frames to spare.
        RunTo(Time.time + 1.05f);
    }

    private static SystemInteractor Interactor()
    {
        Boot();
        GameAgent.Init(true);
        Player.Frame(); // Start, and any answer still on its way is delivered
        return SystemInteractor.Inst;
    }

    // What the device printed (stdout) and the log (stderr) said.
    private static string Printed(Action action)
    {
        // Both writers are kept so the finally can put them back even when the action throws.
        TextWriter stdout = Console.Out, stderr = Console.Error;
        var writer = new StringWriter();
        Console.SetOut(writer);
        Console.SetError(writer);
        try { action(); } finally { Console.SetOut(stdout); Console.SetError(stderr); }
        return writer.ToString();
    }

    /// <summary>
    /// The request is serialized by JsonHelper into Contens, the form the interactor reads.
    /// </summary>
    private static void Send<T>(SystemInteractor si, string type, T request) =>
        si.Send(new InteractionData { Type = type, Contens = JsonHelper.Serialize(request) });

    [Fact]
    public void AdsManagerShowsBannerAndInterstitialAndClosesVideosAtOnce()
    {
        AdsReady();
        string banners = Printed(() =>
        {
            AdsManager.PlayBanner(BannerPosition.Bottom, null);
            AdsManager.PlayBanner(BannerPosition.Top, null); // takes the first one's place
            Assert.True(AdsManager.BannerHasReady());
            // 320x50 while a banner is up; StopBanner brings it back to zero.
            Assert.Equal(new Vector2(320, 50), AdsManager.GetBannerSize());
            AdsManager.StopBanner();
        });
        Assert.Equal(Vector2.zero, AdsManager.GetBannerSize());
        // Bottom shown, then Top removes Bottom and is shown, then Stop removes Top: two shows and
        // two removals.
        Assert.Equal((2, 2), (Regex.Matches(banners, "banner \\S+ shown").Count, Regex.Matches(banners, "banner \\S+ removed").Count));

        Assert.True(AdsManager.InterstitiwisHasReady());
        int closed = 0;
        AdsManager.PlayInterstitiwis(() => closed++);
        // The close callback has run by the time PlayInterstitiwis returns.
        Assert.Equal(1, closed);
        // Showing the ad uses it up; the next one is ready a second later.
        Assert.False(AdsManager.InterstitiwisHasReady());
        RunTo(Time.time + 1.05f);
        Assert.True(AdsManager.InterstitiwisHasReady());

        int videos = 0;
        AdsManager.PlayShortVideo(() => videos++);
        AdsManager.PlayLongVideo(() => videos++);
        // Both video callbacks run at once, one each.
        Assert.Equal(2, videos);
    }

    [Fact]
    public void AnInterstitialCallsOnlyItsOwnCallerOnce()
    {
        AdsReady();
        int first = 0, unready = 0, last = 0;
        AdsManager.PlayInterstitiwis(() => first++);
        // A later banner close or failed load raises these events: the closed ad's caller is gone.
        GoogleAdsHelper.OnFinished.Invoke();
        GoogleAdsHelper.OnFailed.Invoke();
        GoogleAdsHelper.OnSkipped.Invoke();
        Assert.Equal(1, first);

        // Not ready: nothing plays, and the next caller replaces this one.
        AdsManager.PlayInterstitiwis(() => unready++);
        RunTo(Time.time + 1.05f);
        AdsManager.PlayInterstitiwis(() => last++);
        // The unready caller is never called; the last one runs because an ad loaded in between.
        Assert.Equal((1, 0, 1), (first, unready, last));
    }

    [Fact]
    public void InterstitialLoadsOneSecondAfterTheFirstEventOfThatSecond()
    {
        AdsReady();
        float t0 = Time.time;
        AdsManager.Awake(); // a new interstitial, not loaded
        RunTo(t0 + 0.5f);
        AdsManager.Awake(); // within the second: shares the pending load
        RunTo(t0 + 0.95f);
        // Both Awake calls share the load due at t0+1, so at t0+0.95 nothing is ready yet.
        Assert.False(AdsManager.InterstitiwisHasReady());
        RunTo(t0 + 1.05f);
        Assert.True(AdsManager.InterstitiwisHasReady());

        // Shown at t0+1.05: the next load comes a second after the show, not with the second Awake.
        AdsManager.PlayInterstitiwis(null);
        RunTo(t0 + 2f);
        // Shown at t0+1.05, the next load is due near t0+2.05: not ready at 2.0, ready at 2.1.
        Assert.False(AdsManager.InterstitiwisHasReady());
        RunTo(t0 + 2.1f);
        Assert.True(AdsManager.InterstitiwisHasReady());
    }

    [Fact]
    public void SystemInteractorLogsInAndSharesThroughThePlatform()
    {
        SystemInteractor si = Interactor();
        var handler = new Handler();
        si.AddListener(handler);
        Send(si, InteractionType.Request_PlatformLogin, new Request_PlatformLogin { TestMode = true, Platform = "android" });
        Send(si, InteractionType.Request_PlatformLogin, new Request_PlatformLogin { Platform = "android" });
        Send(si, InteractionType.Request_Share, new Request_Share { Title = "Runners", Url = "http://example.com" });
        // The three replies arrive only on this frame, in the order the requests were sent.
        Player.Frame();
        si.RemoveListener(handler);

        Assert.Equal(new[] { InteractionType.Response_PlatformLogin, InteractionType.Response_PlatformLogin, InteractionType.Response_Share },
            handler.Got.Select(d => d.Type));
        var test = JsonHelper.Deserialize<Response_PlatformLogin>(handler.Got[0].Contens);
        var real = JsonHelper.Deserialize<Response_PlatformLogin>(handler.Got[1].Contens);
        var share = JsonHelper.Deserialize<Response_Share>(handler.Got[2].Contens);
        // The test-mode login succeeds with a made-up user id; the real one returns 10001 and no
        // user.
        Assert.Equal((0L, "test-user-android"), (test.Code, test.UserId));
        Assert.Equal((10001L, null), (real.Code, real.UserId));
        Assert.Equal(0L, share.Code);
        Assert.Equal(new[] { true, false, true }, new[] { test.Code, real.Code, share.Code }.Select(InteractionCode.Succeed));
        // The descriptions are the Chinese texts InteractionCode keeps for codes 0 and 10001.
        Assert.Equal("正常", InteractionCode.Code2Desc(test.Code));
        Assert.Equal("登录, 撤销", InteractionCode.Code2Desc(real.Code));
    }

    [Fact]
    public void ReceivedMessagesReachEveryAddedListenerInTheNextUpdateAndBlanksAreDropped()
    {
        SystemInteractor si = Interactor();
        Handler a = new Handler(), b = new Handler(), removed = new Handler();
        si.AddListener(a);
        si.AddListener(removed);
        si.AddListener(b);
        si.RemoveListener(removed);
        // A blank message is dropped and reaches no listener.
        si.Receive("");
        si.Receive("{\"Type\":\"InteractionType_Push_Share\",\"Contens\":\"{\\\"Code\\\":0,\\\"RoomId\\\":\\\"1_2_3\\\"}\"}");
        // Nothing is delivered before the next frame.
        Assert.Empty(a.Got);
        Player.Frame();
        si.RemoveListener(a);
        si.RemoveListener(b);

        Assert.Equal(InteractionType.Push_Share, Assert.Single(a.Got).Type);
        Assert.Equal("1_2_3", JsonHelper.Deserialize<Push_Share>(Assert.Single(b.Got).Contens).RoomId);
        // The listener removed before the message arrived gets nothing.
        Assert.Empty(removed.Got);
    }

    [Fact]
    public void AnUnknownCodeHasNoDescription()
    {
        // A plain Exception, not a more specific type, carries the code in its message.
        Exception e = Assert.Throws<Exception>(() => InteractionCode.Code2Desc(42));
        Assert.Equal("There is no desc about code: 42", e.Message);
    }

    [Fact]
    public void BothAndroidHelpersReachTheActivity()
    {
        // The global AndroidHelper and the one under Util.Systems.Interactions are checked side by
        // side.
        var copies = new (Func<AndroidJavaObject> Activity, Func<string, AndroidJavaClass> Class, Func<AndroidJavaClass, string, AndroidJavaObject> Object)[]
        {
            (AndroidHelper.GetUnityActivity, AndroidHelper.GetJavaClass, AndroidHelper.GetJavaObject),
            (UtilAndroidHelper.GetUnityActivity, UtilAndroidHelper.GetJavaClass, UtilAndroidHelper.GetJavaObject),
        };
        foreach (var copy in copies)
        {
            Assert.StartsWith("[android] PlayBanner", Printed(() => copy.Activity().Call("PlayBanner")));
            // The activity reached through UnityPlayer's currentActivity field acts like the one
            // from GetUnityActivity.
            AndroidJavaObject activity = copy.Object(copy.Class("com.unity3d.player.UnityPlayer"), "currentActivity");
            Assert.StartsWith("[android] PlayBanner", Printed(() => activity.Call("PlayBanner")));
        }
    }
}
