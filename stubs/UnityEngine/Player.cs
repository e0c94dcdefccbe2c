// Stand-in for the Unity engine (not rebuilt here): the player loop. The host (examples/Play, or a
// test) boots it and runs frames; Time.deltaTime is 1/targetFrameRate of simulated time.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        private static readonly ConcurrentQueue<(string, string, string)> messages = new ConcurrentQueue<(string, string, string)>();
        private static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static MainThreadContext context;
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool quitRequested;

        public static bool HasQuit { get; private set; }

        /// <summary>Installs the main thread's SynchronizationContext and runs the [RuntimeInitializeOnLoadMethod] methods.</summary>
        public static void Boot(params Assembly[] assemblies)
        {
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (Assembly a in assemblies)
                foreach (Type t in a.GetTypes())
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
        }

        public static void KeyUp(KeyCode key) { keysUp.Add(key); }

        /// <summary>UnitySendMessage from the Android side: delivered in the next frame.</summary>
        internal static void SendMessageNextFrame(string objectName, string methodName, string message)
        {
            messages.Enqueue((objectName, methodName, message));
        }

        public static void Frame()
        {
            if (HasQuit) return;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            for (int n = messages.Count; n > 0 && messages.TryDequeue(out var m); n--)
            {
                GameObject target = GameObject.Find(m.Item1);
                if (target != null) target.SendMessage(m.Item2, m.Item3);
                else Debug.LogError("UnitySendMessage: no GameObject " + m.Item1);
            }
            foreach (Behaviour b in Scene.ActiveBehaviours())
                if (!b.started && b.enabledCalled) { b.started = true; Scene.Call(b, "Start"); }
            // Called exactly once a frame; Unity runs FixedUpdate on its own fixed timestep, zero
            // or more times a frame.
            Call("FixedUpdate");
            Triggers();
            Call("Update");
            context?.Drain();
            foreach (Behaviour b in Scene.ActiveBehaviours())
                if (b is MonoBehaviour mb)
                    foreach (Coroutine c in mb.coroutines.ToArray())
                    {
                        if (!c.done && c.Ready()) c.Step();
                        if (c.done) mb.coroutines.Remove(c);
                    }
            Call("LateUpdate");
            foreach (Object o in Scene.destroyQueue.ToArray()) Scene.DestroyNow(o);
            Scene.destroyQueue.Clear();
            keysUp.Clear();
            if (quitRequested)
            {
                foreach (Behaviour b in Scene.ActiveBehaviours()) Scene.Call(b, "OnApplicationQuit");
                PlayerPrefs.Save();
                HasQuit = true;
            }
        }

        private static void Call(string message)
        {
            foreach (Behaviour b in Scene.ActiveBehaviours()) if (b.started && b.go.activeInHierarchy) Scene.Call(b, message);
        }

        /// <summary>OnTriggerEnter2D to both objects when two active colliders begin to overlap.</summary>
        private static void Triggers()
        {
            // Unity sends trigger messages only when a trigger collider and a Rigidbody2D on at
            // least one side are involved, and also sends OnTriggerStay2D and OnTriggerExit2D;
            // here any two overlapping boxes get only the enter message.
            var colliders = new List<BoxCollider2D>();
            foreach (GameObject root in Scene.roots.ToArray()) if (root.activeSelf) Scene.Collect(root, colliders);
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    Vector2 sa = ((RectTransform)a.transform).sizeDelta, sb = ((RectTransform)b.transform).sizeDelta;
                    if (Math.Abs(pa.x - pb.x) * 2 >= sa.x + sb.x || Math.Abs(pa.y - pb.y) * 2 >= sa.y + sb.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Scene.Send(a.gameObject, "OnTriggerEnter2D", new object[] { b });
                    Scene.Send(b.gameObject, "OnTriggerEnter2D", new object[] { a });
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>Posted work runs in the frame loop on the main thread, as in Unity.</summary>
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> work = new ConcurrentQueue<(SendOrPostCallback, object)>();
            private readonly int mainThread = Thread.CurrentThread.ManagedThreadId;

            public override void Post(SendOrPostCallback d, object state) { work.Enqueue((d, state)); }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread.ManagedThreadId == mainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { d(s); done.Set(); }, state);
                    done.Wait();
                }
            }

            internal void Drain()
            {
                for (int n = work.Count; n > 0 && work.TryDequeue(out var w); n--)
                {
                    try { w.Item1(w.Item2); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        internal bool done;
        private object waitingOn;
        private float resumeAt;
        private int yieldedAt;

        internal Coroutine(IEnumerator routine, string methodName)
        {
            stack.Push(routine);
            this.methodName = methodName;
        }

        internal bool Ready()
        {
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case WaitUntil w: return w.predicate();
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine c: return c.done;
                default: return Time.frameCount > yieldedAt;
            }
        }

        /// <summary>Runs to the next yield; a nested IEnumerator runs at once, and a throw is logged and ends the coroutine.</summary>
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitingOn = current;
                yieldedAt = Time.frameCount;
                if (current is WaitForSeconds ws) resumeAt = Time.time + ws.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }
}
