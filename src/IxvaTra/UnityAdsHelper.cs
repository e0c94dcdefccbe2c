using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxvaTra
{
    /// <summary>
    /// 如果该合作方未开放某个调用点，那么请使用：
    /// public static void ShowXXX()
    /// {
    ///     Debug.LogWarning("XXX Ads does not opened!");
    /// }
    /// public static bool IsReadyXXX()
    /// {
    ///     Debug.LogWarning("XXX Ads does not opened!");
    ///     return false;
    /// }
    /// and UnityAdsController will not call this point forever!


    /// If the cooperator does not have a callpoint, use：
    /// public static void ShowXXX()
    /// {
    ///     Debug.LogWarning("XXX Ads does not opened!");
    /// }
    /// public static bool IsReadyXXX()
    /// {
    ///     Debug.LogWarning("XXX Ads does not opened!");
    ///     return false;
    /// }
    /// and UnityAdsController will not call this point forever!
    /// </summary>
    public sealed class UnityAdsHelper
    {
        /// <summary>
        /// Placeholder network: every call only logs a warning. IsReady always returns false, so
        /// ShowAds always takes its not-ready branch.
        /// </summary>
        public static Listener OnFinished { get; private set; }
        public static Listener OnSkipped { get; private set; }
        public static Listener OnFailed { get; private set; }

        /// <summary>
        /// 合作方插屏广告的 ID.
        /// </summary>
        /// <remarks>合作方应该提供一个包名到广告位 ID 的映射列表.</remarks>
        public static string GameId { get; set; }
        /// <summary>
        /// Guards listener creation, so repeated InitAds calls keep existing subscribers. gameId is
        /// not used.
        /// </summary>
        private static bool HasInit { get; set; }

        public static bool IsReady(string placementId = null)
        {
            Debug.LogWarning("Unity Ads does not opened!");
            return false;
        }
        public static void ShowAds(string placementId = null)
        {
            if (IsReady(placementId))
            {
                Debug.LogWarning("Unity Ads does not opened!");
            }
            else
            {
                Debug.Log(placementId + " is not ready.");
            }
        }

        public static void InitAds(string gameId = null)
        {
            if (HasInit == false)
            {
                OnFinished = new Listener();
                OnSkipped = new Listener();
                OnFailed = new Listener();
                HasInit = true;
            }
            Debug.LogWarning("Unity Ads does not opened!");
        }
    }
}
