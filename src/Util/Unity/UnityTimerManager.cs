using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util.Unity.AsyncAwait;

namespace Util.Unity
{
  /// <summary>
  /// Named timers counting game time. Get makes a timer on first use; Remove drops it together
  /// with its pending wait.
  /// </summary>
  public static class UnityTimerManager
  {
    private static Dictionary<string, UnityTimer> AllTimers = new Dictionary<string, UnityTimer>();

    public static bool Contains(string id)
    {
      return AllTimers.ContainsKey(id);
    }

    public static UnityTimer Get(string id)
    {
      UnityTimer timer;
      if (!AllTimers.TryGetValue(id, out timer))
      {
        timer = new UnityTimer();
        AllTimers.Add(id, timer);
      }
      return timer;
    }

    public static void Remove(string id)
    {
      UnityTimer timer;
      if (AllTimers.TryGetValue(id, out timer))
      {
        timer.Stop();
        AllTimers.Remove(id);
      }
    }
  }

  public class UnityTimer
  {
    private Coroutine WaitCoroutine;

    /// <summary>
    /// Calls back on the main thread once that much game time has passed.
    /// </summary>
    public void Wait(float seconds, Action callback)
    {
      WaitCoroutine = AsyncCoroutineRunner.Instance.StartCoroutine(DoWait(seconds, callback));
    }

    internal void Stop()
    {
      if (WaitCoroutine != null)
      {
        AsyncCoroutineRunner.Instance.StopCoroutine(WaitCoroutine);
        WaitCoroutine = null;
      }
    }

    private IEnumerator DoWait(float seconds, Action callback)
    {
      yield return new WaitForSeconds(seconds);
      // Cleared first, so a Remove made by the callback does not stop the coroutine running it.
      WaitCoroutine = null;
      callback();
    }
  }
}
