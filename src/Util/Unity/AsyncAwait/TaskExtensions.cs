/*
 * Lets a coroutine wait on a Task by polling it once per frame, rethrowing its AggregateException
 * if it failed.
 */
namespace Util.Unity.AsyncAwait
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;
  using System.Threading.Tasks;

  public static class TaskExtensions
  {
    public static IEnumerator AsIEnumerator (this Task task)
    {
      while (!task.IsCompleted)
      {
        yield return null;
      }
      if (task.IsFaulted)
        throw task.Exception;
    }

    public static IEnumerator<T> AsIEnumerator<T> (this Task<T> task) where T:class
    {
      while (!task.IsCompleted)
      {
        // Yields null (T is a reference type) each frame while waiting; a canceled task makes
        // Result throw.
        yield return default (T);
      }
      if (task.IsFaulted)
        throw task.Exception;
      yield return task.Result;
    }
  }
}
