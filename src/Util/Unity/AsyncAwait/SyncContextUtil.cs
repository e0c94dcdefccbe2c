/*
 * Before the first scene loads, records the main thread's SynchronizationContext and managed
 * thread id so other code can post back to that thread or check which thread it is running on.
 */
namespace Util.Unity.AsyncAwait
{
  using System.Threading;
  using UnityEngine;
  public static class SyncContextUtil
  {
    [RuntimeInitializeOnLoadMethod (RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Install()
    {
      UnitySynchronizationContext = SynchronizationContext.Current;
      UnityThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    public static int UnityThreadId { get; private set; }

    public static SynchronizationContext UnitySynchronizationContext { get; private set; }
  }
}
