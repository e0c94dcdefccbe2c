/*
 * Checks the utility library against a booted engine. The areas covered are socket clients and
 * servers, observers, clocks and Unix time, the pooled Timer, task and coroutine helpers,
 * Application wrappers, message listener components, asset bundle loading and color hex
 * conversion. Work that lands on pool threads is collected in thread-safe queues and awaited with
 * 10-second limits. Work posted to the main loop runs only inside Player.Frame, so those checks
 * call Boot first and then step frames until the expected callback has run.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Util.Network;
using Util.Systems;
using Util.Systems.Task;
using Util.Unity;
using Util.Unity.AsyncAwait;
using UDateTime = Util.Systems.DateTime;
using UTimer = Util.Systems.Timer;

public class UtilTests
{
    /// <summary>
    /// Per the check in SyncContextUtilRecordsTheThreadThatBootsTheEngine, each boot installs a new
    /// synchronization context on the calling thread. Any check that relies on posting to the main
    /// loop must boot first.
    /// </summary>
    private static void Boot() => Player.Boot(typeof(Game).Assembly);

    /// <summary>
    /// Polls without running frames, for results that come from other threads. The check fails
    /// after 10 seconds.
    /// </summary>
    private static void Within10s(Func<bool> done) => Assert.True(SpinWait.SpinUntil(done, 10000), "timed out");

    /// <summary>
    /// Steps the main loop until done holds, because callbacks posted to the loop only run inside
    /// Player.Frame. The 1 ms sleep leaves pool threads time to finish their part, and the check
    /// fails after 10 seconds.
    /// </summary>
    private static void FramesUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < 10000, "timed out");
            Player.Frame();
            Thread.Sleep(1);
        }
    }

    // ---- sockets: Status hears on pool threads ----

    private sealed class Heard : IStatus
    {
        /// <summary>
        /// OnState is called on pool threads while the test thread blocks in Next, so a blocking
        /// collection hands the events across.
        /// </summary>
        private readonly BlockingCollection<string> events = new BlockingCollection<string>();
        /// <summary>
        /// Received events record their payload as ASCII text. Every other event records the enum
        /// name, such as "Connected" or "Disconnected".
        /// </summary>
        public void OnState(NetworkEvent e, SocketEventInfo info) =>
            events.Add(e == NetworkEvent.Received ? Encoding.ASCII.GetString((byte[])info.Data) : e.ToString());
        /// <summary>
        /// Returns "nothing" after 10 seconds, so a missing event fails the assert with a readable
        /// value instead of hanging.
        /// </summary>
        public string Next() => events.TryTake(out string s, 10000) ? s : "nothing";
    }

    private static TcpListener Listen(out int port)
    {
        // Port 0 lets the system choose a free port, which is then read back from the bound
        // endpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        return listener;
    }

    [Fact]
    public void SocketClientHearsConnectEachChunkAndTheServerClosing()
    {
        TcpListener listener = Listen(out int port);
        var heard = new Heard();
        new SocketClient(1024, 5000, 5000) { Status = heard }.Connect("127.0.0.1", port);
        // The Connected event is only awaited after the peer has been accepted.
        using (TcpClient peer = listener.AcceptTcpClient())
        {
            Assert.Equal("Connected", heard.Next());
            foreach (string chunk in new[] { "one", "two" })
            {
                peer.GetStream().Write(Encoding.ASCII.GetBytes(chunk));
                Assert.Equal(chunk, heard.Next());
            }
        }
        Assert.Equal("Disconnected", heard.Next());

        // Disconnect closes the socket: the peer reads the end of the stream, the pending read ends.
        var client = new SocketClient(1024, 5000, 5000) { Status = heard };
        client.Connect("127.0.0.1", port);
        using TcpClient peer2 = listener.AcceptTcpClient();
        Assert.Equal("Connected", heard.Next());
        client.Disconnect();
        // A read limit turns a socket that never closes into a failed check instead of a hang. A
        // Read that returns 0 marks the end of the stream.
        peer2.ReceiveTimeout = 10000;
        Assert.Equal(0, peer2.GetStream().Read(new byte[8]));
        Assert.Equal("Disconnected", heard.Next());
        listener.Stop();
    }

    [Fact]
    public void SocketServerReadsAnAcceptedClientUntilItCloses()
    {
        TcpListener listener = Listen(out int port);
        var heard = new Heard();
        using (var peer = new TcpClient("127.0.0.1", port))
        {
            // The server wraps a connection that has already been accepted. Read starts its
            // receive loop, and events arrive on Status.
            new SocketServer(listener.AcceptTcpClient(), 1024, 5000, 5000) { Status = heard }.Read();
            peer.GetStream().Write(Encoding.ASCII.GetBytes("ping"));
            Assert.Equal("ping", heard.Next());
        }
        Assert.Equal("Disconnected", heard.Next());
        listener.Stop();
    }

    [Fact]
    public void ConnectToAPortWithNoListenerReachesTheCallerAsADisconnect()
    {
        // Listening and then stopping at once leaves a port with no listener. The failed connect
        // must reach Status as Disconnected rather than throw to the caller.
        Listen(out int port).Stop();
        var heard = new Heard();
        new SocketClient(1024, 5000, 5000) { Status = heard }.Connect("127.0.0.1", port);
        Assert.Equal("Disconnected", heard.Next());
    }

    // ---- observers: a and b log their name and arguments ----

    private readonly List<string> calls = new List<string>();
    /// <summary>
    /// Logs the tag followed by the digits, so Call("b", 1, 2) logs "b12".
    /// </summary>
    private void Call(string tag, params int[] args) => calls.Add(tag + string.Concat(args));

    /// <summary>
    /// A notify with nothing attached logs nothing and isEmpty is True. Listening to a and then b
    /// keeps only b, so the next notify logs b and isEmpty is False. After clear, notify logs
    /// nothing and isEmpty is True again. The result is "True b False True".
    /// </summary>
    private string Single<D>(Action<D> listen, Func<string, D> logs, Action notify, Func<bool> isEmpty, Action clear)
    {
        calls.Clear();
        notify();
        calls.Add("" + isEmpty());
        listen(logs("a"));
        listen(logs("b"));
        notify();
        calls.Add("" + isEmpty());
        clear();
        notify();
        calls.Add("" + isEmpty());
        return string.Join(" ", calls);
    }

    /// <summary>
    /// Adding a, b and a again makes one notify log "a b a". Removing a once must drop only the
    /// later a, leaving "a b"; dropping the first would give "b a". The expected "a b a a b False
    /// True" tells the two apart.
    /// </summary>
    private string Multi<D>(Action<D> add, Action<D> remove, Func<string, D> logs, Action notify, Func<bool> isEmpty, Action clear)
    {
        calls.Clear();
        D a = logs("a");
        add(a);
        add(logs("b"));
        add(a);
        notify();
        remove(a); // the last a added
        notify();
        calls.Add("" + isEmpty());
        clear();
        notify();
        calls.Add("" + isEmpty());
        return string.Join(" ", calls);
    }

    [Fact]
    public void ObserverListenReplacesAndMultipObserverStacksAtEachArity()
    {
        var o0 = new Observer();
        // The delegate type is given explicitly because method groups such as o0.Listen cannot fix
        // D by themselves.
        Assert.Equal("True b False True", Single<Action>(o0.Listen, t => () => Call(t), o0.Notify, o0.IsEmpty, o0.Clear));
        var o1 = new Observer<int>();
        Assert.Equal("True b1 False True", Single<Action<int>>(o1.Listen, t => x => Call(t, x), () => o1.Notify(1), o1.IsEmpty, o1.Clear));
        var o2 = new Observer<int, int>();
        Assert.Equal("True b12 False True", Single<Action<int, int>>(o2.Listen, t => (x, y) => Call(t, x, y), () => o2.Notify(1, 2), o2.IsEmpty, o2.Clear));
        var o3 = new Observer<int, int, int>();
        Assert.Equal("True b123 False True",
            Single<Action<int, int, int>>(o3.Listen, t => (x, y, z) => Call(t, x, y, z), () => o3.Notify(1, 2, 3), o3.IsEmpty, o3.Clear));
        var o4 = new Observer<int, int, int, int>();
        Assert.Equal("True b1234 False True",
            Single<Action<int, int, int, int>>(o4.Listen, t => (x, y, z, w) => Call(t, x, y, z, w), () => o4.Notify(1, 2, 3, 4), o4.IsEmpty, o4.Clear));

        var m0 = new MultipObserver();
        Assert.Equal("a b a a b False True", Multi<Action>(m0.Add, m0.Remove, t => () => Call(t), m0.Notify, m0.IsEmpty, m0.Clear));
        var m1 = new MultipObserver<int>();
        Assert.Equal("a1 b1 a1 a1 b1 False True", Multi<Action<int>>(m1.Add, m1.Remove, t => x => Call(t, x), () => m1.Notify(1), m1.IsEmpty, m1.Clear));
        var m2 = new MultipObserver<int, int>();
        Assert.Equal("a12 b12 a12 a12 b12 False True",
            Multi<Action<int, int>>(m2.Add, m2.Remove, t => (x, y) => Call(t, x, y), () => m2.Notify(1, 2), m2.IsEmpty, m2.Clear));
        var m3 = new MultipObserver<int, int, int>();
        Assert.Equal("a123 b123 a123 a123 b123 False True",
            Multi<Action<int, int, int>>(m3.Add, m3.Remove, t => (x, y, z) => Call(t, x, y, z), () => m3.Notify(1, 2, 3), m3.IsEmpty, m3.Clear));
        var m4 = new MultipObserver<int, int, int, int>();
        Assert.Equal("a1234 b1234 a1234 a1234 b1234 False True", Multi<Action<int, int, int, int>>(m4.Add, m4.Remove,
            t => (x, y, z, w) => Call(t, x, y, z, w), () => m4.Notify(1, 2, 3, 4), m4.IsEmpty, m4.Clear));
    }

    // ---- time ----

    [Fact]
    public void SystemTimeFollowsTheClockAndUnixTimeRoundTripsALocalTime()
    {
        // DateTime ticks are 100 ns, so multiplying by 1e-7 gives seconds on the scale
        // SystemTime.time is expected to use.
        double before = System.DateTime.Now.Ticks * 1e-7, now = SystemTime.time;
        Assert.InRange(now, before, System.DateTime.Now.Ticks * 1e-7);
        // time minus timeSinceLaunch must stay at the same launch moment, within 10 ms. The 0.04
        // lower bound leaves slack for the 50 ms sleep.
        double since = SystemTime.timeSinceLaunch, launch = SystemTime.time - since;
        Thread.Sleep(50);
        Assert.InRange(SystemTime.timeSinceLaunch - since, 0.04, 60);
        Assert.InRange(SystemTime.time - SystemTime.timeSinceLaunch - launch, -0.01, 0.01);

        // Has a millisecond part of 123 and Local kind. The round trip must keep both exactly,
        // since Unix time here is whole milliseconds.
        var local = new System.DateTime(2024, 7, 15, 13, 45, 30, 123, DateTimeKind.Local);
        Assert.Equal(local, UDateTime.UnixTimeToDateTime(UDateTime.DateTimeToUnixTime(local)));
        long start = UDateTime.DateTimeToUnixTime(System.DateTime.Now);
        // The value from GetUnixTimeFromNow must fall between two readings taken around it.
        Assert.InRange(UDateTime.GetUnixTimeFromNow(), start, UDateTime.DateTimeToUnixTime(System.DateTime.Now));
    }

    [Fact]
    public void UnixTimeIsWholeMillisecondsRoundedHalfAwayFromZero()
    {
        System.DateTime epoch = UDateTime.UnixTimeToDateTime(0);
        Assert.Equal(TimeSpan.FromMilliseconds(1500), UDateTime.UnixTimeToDateTime(1500) - epoch);
        // 25000 ticks is 2.5 ms and rounds to 3, where rounding half to even would give 2. 24999
        // ticks rounds down to 2, and -2.5 ms rounds to -3.
        Assert.Equal(3, UDateTime.DateTimeToUnixTime(epoch.AddTicks(25000))); // 2.5 ms
        Assert.Equal(2, UDateTime.DateTimeToUnixTime(epoch.AddTicks(24999)));
        Assert.Equal(-3, UDateTime.DateTimeToUnixTime(epoch.AddTicks(-25000)));
    }

    // ---- Util.Systems.Timer: the real clock, events on pool threads ----

    // Lets an event in flight land, then checks that no more come.
    private static int Settled(Func<int> count)
    {
        // 100 ms lets an event already in flight land before counting. The 300 ms that follow must
        // add none.
        Thread.Sleep(100);
        int n = count();
        Thread.Sleep(300);
        Assert.Equal(n, count());
        return n;
    }

    [Fact]
    public void TimerRaisesEventTimeIsOutUntilStoppedOrCleared()
    {
        var timer = new UTimer();
        int count = 0;
        timer.EventTimeIsOut += () => Interlocked.Increment(ref count);
        // The order used throughout is: subscribe, Init, Set with the interval in milliseconds and
        // the auto-reset flag, then Run.
        timer.Init();
        timer.Set(100, false);
        timer.Run();
        Within10s(() => count == 1);
        Assert.Equal(1, Settled(() => count)); // no auto reset: one event
        timer.Pause(); // a one-shot that fired long ago: its tick is overdue and comes on Resume
        timer.Resume();
        Within10s(() => count == 2);
        // Set again with auto reset and Run, so events keep coming until the count reaches three.
        timer.Set(100, true);
        timer.Run();
        Within10s(() => count >= 3);
        // Stop must silence the timer, and a later Run must start it again.
        timer.Stop();
        int stopped = Settled(() => count);
        timer.Run();
        Within10s(() => count > stopped);
        // Clear must end the events for good, which the final Settled checks.
        timer.Clear();
        Settled(() => count);
    }

    [Fact]
    public void TimerResumeWaitsTheRestOfTheIntervalThenTheFullOne()
    {
        var timer = new UTimer();
        var clock = new Stopwatch();
        var ticks = new ConcurrentQueue<long>();
        timer.EventTimeIsOut += () => ticks.Enqueue(clock.ElapsedMilliseconds);
        timer.Init();
        // The timeline: run 400 ms, pause, wait 900 ms with no tick, resume for 200 ms, pause,
        // then resume. The first tick must come about rest after the last resume, under the 1150
        // ms a restarted full interval would exceed. The next tick must wait a full interval.
        timer.Set(1200, true);
        timer.Run();
        clock.Start();
        Thread.Sleep(400);
        timer.Pause();
        long rest = 1200 - clock.ElapsedMilliseconds; // about 800
        Thread.Sleep(900); // unpaused, it would have fired by now
        Assert.Empty(ticks);
        long resumed = clock.ElapsedMilliseconds;
        timer.Resume();
        Thread.Sleep(200);
        timer.Pause(); // a second pause in the same cycle: the time spent paused before does not count
        rest -= clock.ElapsedMilliseconds - resumed; // about 600
        resumed = clock.ElapsedMilliseconds;
        timer.Resume();
        Within10s(() => ticks.Count >= 2);
        timer.Clear();
        long first = ticks.ElementAt(0), second = ticks.ElementAt(1);
        Assert.InRange(first - resumed, rest - 100, 1150);
        Assert.InRange(second - first, 1100, 5000);
    }

    // ---- TaskAsyncHelper ----

    [Fact]
    public void RunAsyncRunsTheFunctionOnThePoolAndTheCallbackInTheMainLoop()
    {
        Boot();
        int main = Environment.CurrentManagedThreadId, callback = 0, resultCallback = 0, result = 0;
        bool onPool = false, resultOnPool = false;
        var ran = new ManualResetEventSlim();
        // Held until both calls return: a function done before its await is reached would run the
        // callback at once, inside RunAsync, and nothing would be posted.
        var held = new ManualResetEventSlim();
        // One overload takes an action and a callback, the other a function and a callback that
        // receives its result.
        TaskAsyncHelper.RunAsync(() => { held.Wait(); onPool = Thread.CurrentThread.IsThreadPoolThread; ran.Set(); }, () => callback = Environment.CurrentManagedThreadId);
        TaskAsyncHelper.RunAsync(() => { held.Wait(); resultOnPool = Thread.CurrentThread.IsThreadPoolThread; return 42; },
            r => (result, resultCallback) = (r, Environment.CurrentManagedThreadId));
        held.Set();
        Assert.True(ran.Wait(10000));
        // Gives a callback run off the loop time to show up before the check that it has not run.
        Thread.Sleep(50);
        Assert.Equal(0, callback); // posted to the loop, not run yet
        FramesUntil(() => callback != 0 && resultCallback != 0);
        Assert.True(onPool && resultOnPool);
        // Both callbacks must run on the booted test thread, and the result must reach its
        // callback.
        Assert.Equal((main, main, 42), (callback, resultCallback, result));
    }

    // ---- Util.Unity.Application ----

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static WeakReference Garbage() => new WeakReference(new byte[1000]);

    [Fact]
    public void ApplicationPathsCursorNetworkAndClearMemory()
    {
        Assert.Equal("jar:file://" + UnityEngine.Application.streamingAssetsPath + "/", Util.Unity.Application.StreamingAssetsFilePath());
        Assert.Equal("file://" + UnityEngine.Application.persistentDataPath + "/", Util.Unity.Application.PersistentDataFilePath());
        Assert.Equal("file://" + UnityEngine.Application.temporaryCachePath + "/", Util.Unity.Application.TemporaryCacheFilePath());

        Util.Unity.Application.DisableCursor();
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Util.Unity.Application.EnableCursor();
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));

        // The stand-in's reachability follows the machine and cannot be set.
        NetworkReachability reach = UnityEngine.Application.internetReachability;
        // NetAvailable covers any reachability except NotReachable. IsWifi covers only the local
        // area network case.
        Assert.Equal(reach != NetworkReachability.NotReachable, Util.Unity.Application.NetAvailable);
        Assert.Equal(reach == NetworkReachability.ReachableViaLocalAreaNetwork, Util.Unity.Application.IsWifi);

        WeakReference garbage = Garbage();
        Util.Unity.Application.ClearMemory();
        // After ClearMemory collects, the unreferenced array must be gone.
        Assert.False(garbage.IsAlive);
    }

    // ---- listener components: each call logs the listener's name and arguments ----

    private static void Hear(UnityEvent e, string name, List<string> log) => e.AddListener(() => log.Add(name));
    private static void Hear<A>(UnityEvent<A> e, string name, List<string> log) => e.AddListener(a => log.Add($"{name}({a})"));
    /// <summary>
    /// Logs each call as the name with its arguments, for example "_OnTriggerEnter(Host,Other)".
    /// </summary>
    private static void Hear<A, B>(UnityEvent<A, B> e, string name, List<string> log) => e.AddListener((a, b) => log.Add($"{name}({a},{b})"));

    /// <summary>
    /// Picks every property whose type name starts with Listener. The property names, such as
    /// _Start, become the logged names.
    /// </summary>
    private static IEnumerable<PropertyInfo> Listeners(Component c) => c.GetType().GetProperties().Where(p => p.PropertyType.Name.StartsWith("Listener"));

    private static List<string> HearAll(params Component[] components)
    {
        var log = new List<string>();
        foreach (Component c in components)
            foreach (PropertyInfo p in Listeners(c)) Hear((dynamic)p.GetValue(c), p.Name, log);
        return log;
    }

    [Fact]
    public void UpdateAndBehaviourListenersHearTheEngineLoop()
    {
        var go = new GameObject("Listened");
        List<string> log = HearAll(go.AddComponent<UpdateListener>(), go.AddComponent<BehaviourListener>());
        // The first frame logs Start, FixedUpdate, Update and LateUpdate. The SetActive calls log
        // OnDisable and OnEnable at once.
        Player.Frame();
        go.SetActive(false);
        go.SetActive(true);
        // Destroy takes effect within the next frame: one more loop runs, then OnDisable and
        // OnDestroy.
        UnityEngine.Object.Destroy(go);
        Player.Frame();
        Assert.Equal("_Start _FixedUpdate _Update _LateUpdate _OnDisable _OnEnable _FixedUpdate _Update _LateUpdate _OnDisable _OnDestroy",
            string.Join(" ", log));
    }

    [Fact]
    public void ListenersHearTheHostMessagesSentToTheirObject()
    {
        GameObject host = new GameObject("Host"), other = new GameObject("Other");
        Component[] listeners = { host.AddComponent<BehaviourListener>(), host.AddComponent<ApplicationListener>(),
            host.AddComponent<AnimatorListener>(), host.AddComponent<Util.Unity.AudioListener>(), host.AddComponent<GUIElementListener>(),
            host.AddComponent<GUIListener>(), host.AddComponent<ParticleListener>(), host.AddComponent<PhysicsListener>(),
            host.AddComponent<RenderListener>(), host.AddComponent<TransformListener>() };
        List<string> log = HearAll(listeners);
        // Maps a message's parameter type to the value sent with it. For example, OnAnimatorIK
        // gets 3 and logs "(3)", and OnJointBreak gets 4f and logs "(Host,4)".
        var samples = new Dictionary<Type, object> { [typeof(int)] = 3, [typeof(float)] = 4f, [typeof(bool)] = true,
            [typeof(GameObject)] = other, [typeof(Collider)] = other.AddComponent<Collider>(), [typeof(Collision)] = new Collision(),
            [typeof(Joint2D)] = other.AddComponent<Joint2D>(), [typeof(ControllerColliderHit)] = new ControllerColliderHit() };
        foreach (Component c in listeners)
            foreach (PropertyInfo p in Listeners(c))
            {
                // Dropping the leading underscore from a name such as _OnTriggerEnter gives the
                // message name. The listener's non-public method of that name gives its parameter
                // type.
                string message = p.Name.Substring(1);
                ParameterInfo[] parameters = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).GetParameters();
                // Messages with one parameter get the sample for that type. The others are sent
                // bare, so two-parameter ones log empty values, as in "_OnAudioFilterRead(,0)" and
                // "_OnRenderImage(,)".
                if (parameters.Length == 1) host.SendMessage(message, samples[parameters[0].ParameterType]);
                else host.SendMessage(message);
            }
        // Taken before the Destroy calls, so only the sent messages are compared and not the real
        // destroy callbacks.
        string heard = string.Join(" ", log);
        UnityEngine.Object.Destroy(host);
        UnityEngine.Object.Destroy(other);
        // Runs the frame that finishes destroying both objects.
        Player.Frame();
        // The stand-in's Collision has no object, and SendMessage carries no second argument.
        Assert.Equal("_Start _OnDestroy _OnEnable _OnDisable _OnBecameVisible _OnBecameInvisible _OnApplicationFocus _OnApplicationPause "
            + "_OnApplicationQuit _OnAnimatorIK(3) _OnAnimatorMove _OnAudioFilterRead(,0) _OnMouseDown _OnMouseDrag _OnMouseEnter "
            + "_OnMouseExit _OnMouseOver _OnMouseUp _OnMouseUpAsButton _OnGUI _OnParticleCollision(Host,Other) _OnTriggerEnter(Host,Other) "
            + "_OnTriggerStay(Host,Other) _OnTriggerExit(Host,Other) _OnCollisionEnter(Host,) _OnCollisionStay(Host,) _OnCollisionExit(Host,) "
            + "_OnJointBreak(Host,4) _OnJointBreak2D(Host,Other) _OnControllerColliderHit(Host,UnityEngine.ControllerColliderHit) "
            + "_OnPostRender _OnPreCull _OnPreRender _OnRenderImage(,) _OnRenderObject _OnWillRenderObject "
            + "_OnTransformChildrenChanged _OnTransformParentChanged", heard);
    }

    // ---- asset bundles ----

    private static string Bundle()
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory("bundle").FullName, "ui.bundle");
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            // The prefab entry describes a Box with one child, Lid, indented below it. The check
            // reads that child back after loading.
            using (var prefab = new StreamWriter(zip.CreateEntry("Box.prefab").Open())) prefab.Write("Box RectTransform(0,0,10,10)\n  Lid");
            using (Stream png = zip.CreateEntry("Star.png").Open()) png.Write(new byte[] { 1, 2, 3 });
        }
        return path;
    }

    [Fact]
    public void AssetBundleLoaderGivesTheAssetFromABundleFileAndNoneWhenItFails()
    {
        Boot();
        string name = Path.GetRandomFileName(), file = Path.Combine(UnityEngine.Application.persistentDataPath, name);
        string url = Util.Unity.Application.PersistentDataFilePath() + name;
        var got = new List<UnityEngine.Object>();
        // With no file there, the callback must still run, and it receives null.
        AssetBundleLoaderHelper.Load(url, "Box", typeof(GameObject), a => got.Add(a)); // no file yet
        FramesUntil(() => got.Count == 1);
        Assert.Null(got[0]);
        File.Copy(Bundle(), file);
        // A failed load is not kept, so this one fetches the file again and finds the bundle.
        AssetBundleLoaderHelper.Load(url, "Box", typeof(GameObject), a => got.Add(a)); // downloads again
        FramesUntil(() => got.Count == 2);
        Assert.Equal("Lid", ((GameObject)got[1]).transform.GetChild(0).name);
        // Unloads and deletes the file so nothing is left for other checks.
        AssetBundleLoaderHelper.UnLoad(url);
        File.Delete(file);
    }

    [Fact]
    public void AssetBundleLoaderDownloadsOncePerPathUntilUnloaded()
    {
        Boot();
        byte[] bundle = File.ReadAllBytes(Bundle());
        // Same trick as in the socket checks: a port with no listener, now taken by the HTTP
        // server.
        Listen(out int port).Stop();
        var server = new HttpListener();
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        int downloads = 0;
        _ = Task.Run(() =>
        {
            // Answers every request with the bundle bytes and counts each one as a download.
            for (HttpListenerContext c; (c = server.GetContext()) != null; c.Response.Close())
            {
                Interlocked.Increment(ref downloads);
                c.Response.OutputStream.Write(bundle);
            }
        });
        string url = $"http://127.0.0.1:{port}/ui.bundle";
        var got = new List<string>();
        AssetBundleLoaderHelper.Load(url, "Box", typeof(GameObject), a => got.Add("box " + a.name));
        // Asked for while the first download is still pending, so both loads must share one
        // download.
        AssetBundleLoaderHelper.Load(url, "Star", typeof(Sprite), a => got.Add("sprite " + a.name)); // while the first loads
        FramesUntil(() => got.Count == 2);
        // The bundle is already loaded, so this request is served without a download.
        AssetBundleLoaderHelper.Load(url, "Star", typeof(Sprite), a => got.Add("loaded " + a.name));
        FramesUntil(() => got.Count == 3);
        Assert.Equal(1, downloads);
        // After UnLoad, the next load downloads again, which makes the count 2.
        AssetBundleLoaderHelper.UnLoad(url);
        AssetBundleLoaderHelper.Load(url, "Box", typeof(GameObject), a => got.Add("reloaded " + a.name));
        FramesUntil(() => got.Count == 4);
        Assert.Equal(2, downloads);
        Assert.Equal("box Box, sprite Star, loaded Star, reloaded Box", string.Join(", ", got));
        AssetBundleLoaderHelper.UnLoad(url);
        server.Stop();
    }

    // ---- ColorHelper ----

    [Fact]
    public void ColorHelperConvertsToHexAndBack()
    {
        // Each channel becomes two uppercase hex digits in RGBA order, so 255, 128, 0, 255 gives
        // "FF8000FF".
        Assert.Equal("FF8000FF", ColorHelper.ConvertColorTo16String(255, 128, 0, 255));
        Color c = ColorHelper.Convert16StringToColor("FF8000FF");
        // Each byte is divided by 255, so 0x80 becomes 128/255.
        Assert.Equal((1f, 128 / 255f, 0f, 1f), (c.r, c.g, c.b, c.a));
        // A string shorter than eight characters throws ArgumentOutOfRangeException, and a non-hex
        // digit throws FormatException.
        Assert.Throws<ArgumentOutOfRangeException>(() => ColorHelper.Convert16StringToColor("FF80"));
        Assert.Throws<FormatException>(() => ColorHelper.Convert16StringToColor("GG8000FF"));
    }

    // ---- async helpers ----

    [Fact]
    public void AsyncCoroutineRunnerIsMadeOnceAndAgainAfterItIsDestroyed()
    {
        Boot();
        AsyncCoroutineRunner first = AsyncCoroutineRunner.Instance;
        Assert.Same(first, AsyncCoroutineRunner.Instance);
        // The destroy takes effect only in a frame, so the next Instance must build a new runner.
        UnityEngine.Object.Destroy(first.gameObject);
        Player.Frame();
        Assert.NotSame(first, AsyncCoroutineRunner.Instance);
        // Assert.True uses the engine object's bool conversion, which holds only for an object
        // that exists and is not destroyed.
        Assert.True(AsyncCoroutineRunner.Instance);
    }

    [Fact]
    public void SyncContextUtilRecordsTheThreadThatBootsTheEngine()
    {
        Boot(); // each boot makes a new context: the one recorded is this boot's
        Assert.Same(SynchronizationContext.Current, SyncContextUtil.UnitySynchronizationContext);
        Assert.Equal(Environment.CurrentManagedThreadId, SyncContextUtil.UnityThreadId);
    }

    private static IEnumerator Await(Task task, List<string> log)
    {
        // The coroutine waits on the task and resumes only after it has finished.
        yield return task.AsIEnumerator();
        log.Add("after");
    }

    [Fact]
    public void AsIEnumeratorWaitsInACoroutineEndsWithTheResultAndThrowsAFault()
    {
        Boot();
        var pending = new TaskCompletionSource<string>();
        var log = new List<string>();
        CoroutineHelper.Run(Await(pending.Task, log));
        Player.Frame();
        Player.Frame();
        // Two frames pass while the task is pending, and the coroutine stays suspended.
        Assert.Empty(log);
        pending.SetResult("done");
        // One frame after the result is set, the coroutine resumes.
        Player.Frame();
        Assert.Equal(new[] { "after" }, log);

        // The typed form yields null while pending, then yields the result once, then ends.
        IEnumerator<string> result = (pending = new TaskCompletionSource<string>()).Task.AsIEnumerator();
        Assert.True(result.MoveNext());
        Assert.Null(result.Current);
        pending.SetResult("done");
        Assert.True(result.MoveNext());
        Assert.Equal("done", result.Current);
        Assert.False(result.MoveNext());

        IEnumerator fault = Task.FromException(new InvalidOperationException("boom")).AsIEnumerator();
        // A faulted task makes MoveNext throw an AggregateException that holds the original error.
        Assert.Equal("boom", Assert.Throws<AggregateException>(() => fault.MoveNext()).InnerException.Message);
    }

    [Fact]
    public async Task AwaitingAProcessGivesItsExitCode()
    {
        using Process running = Process.Start("sh", "-c \"sleep 0.2; exit 3\"");
        // Awaiting the process gives its exit code. Awaiting it again after it has exited still
        // gives the same code.
        Assert.Equal(3, await running);
        Assert.Equal(3, await running); // already exited
    }

    [Fact]
    public void WrapErrorsRethrowsAFaultInTheMainLoop()
    {
        Boot();
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(log); // the engine logs what the loop's posted work throws
        try
        {
            var task = new TaskCompletionSource<int>();
            // WrapErrors posts the fault to the main loop and rethrows it there, so it only
            // appears after frames run.
            task.Task.WrapErrors();
            task.SetException(new InvalidOperationException("wrapped boom"));
            Player.Frame();
            Player.Frame();
        }
        finally { Console.SetError(stderr); }
        Assert.Contains("wrapped boom", log.ToString());
    }

    private static async Task Away(List<string> log)
    {
        // Continues on a pool thread, so the line after it runs with no frame.
        await new WaitForBackgroundThread();
        log.Add("pool " + Thread.CurrentThread.IsThreadPoolThread);
    }

    private static IEnumerator AfterUpdate(List<string> log)
    {
        // Suspends the coroutine until the next frame.
        yield return new WaitForUpdate();
        log.Add("resumed");
    }

    [Fact]
    public void WaitForBackgroundThreadMovesToThePoolAndWaitForUpdateYieldsAFrame()
    {
        Boot();
        var log = new List<string>();
        _ = Away(log);
        Within10s(() => log.Count == 1); // no frame: nothing is posted to the main loop
        Assert.Equal("pool True", log[0]);
        CoroutineHelper.Run(AfterUpdate(log));
        // Run does not resume the coroutine before a frame, so only the first entry is logged.
        Assert.Single(log);
        Player.Frame();
        Assert.Equal("resumed", log[1]);
    }
}
