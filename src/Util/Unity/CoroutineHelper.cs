using System.Collections;
using UnityEngine;
using Util.Unity.AsyncAwait;

namespace Util.Unity
{
  /// <summary>
  /// Called with the asset that an asset bundle request loaded.
  /// </summary>
  public delegate void AssetBundleLoadedCallBack(UnityEngine.Object asset);

  /// <summary>
  /// Runs coroutines on AsyncCoroutineRunner, so they need no object in the scene.
  /// </summary>
  public static class CoroutineHelper
  {
    public static Coroutine Run(IEnumerator routine)
    {
      return AsyncCoroutineRunner.Instance.StartCoroutine(routine);
    }

    /// <summary>
    /// Stops a coroutine started by Run.
    /// </summary>
    public static void Cancel(this Coroutine coroutine)
    {
      AsyncCoroutineRunner.Instance.StopCoroutine(coroutine);
    }
  }
}
