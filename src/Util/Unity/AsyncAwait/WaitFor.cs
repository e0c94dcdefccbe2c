/*
 * Awaitables that continue on a thread-pool thread, and a yield instruction that resumes a
 * coroutine one frame later.
 */
namespace Util.Unity.AsyncAwait
{
  using System.Threading.Tasks;
  using System.Runtime.CompilerServices;
  using System;
  using UnityEngine;

  // usage: await new WaitForBackgroundThread();
  public class WaitForBackgroundThread
  {
    public ConfiguredTaskAwaitable.ConfiguredTaskAwaiter GetAwaiter ()
    {
      // ConfigureAwait(false) keeps the continuation on the pool thread that ran the empty task.
      return Task.Run (delegate
                       {
      }).ConfigureAwait (false).GetAwaiter ();
    }
  }

  public class WaitForUpdate : CustomYieldInstruction
  {
    public override bool keepWaiting
    {
      get
      {
        return false;
      }
    }
  }
}
