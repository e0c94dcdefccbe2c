/*
 * Wraps UnityEngine.Application and Cursor. It builds URL-style folder paths with a trailing
 * slash, locks and hides the cursor or frees and shows it, reports network reachability, and frees
 * memory.
 */
using System;
using UnityEngine;

namespace Util.Unity
{
    public static class Application
    {
        public static string StreamingAssetsFilePath()
        {
            return "jar:file://" + UnityEngine.Application.streamingAssetsPath + "/";
        }

        public static string PersistentDataFilePath()
        {
            return "file://" + UnityEngine.Application.persistentDataPath + "/";
        }

        public static string TemporaryCacheFilePath()
        {
            return "file://" + UnityEngine.Application.temporaryCachePath + "/";
        }

        public static void EnableCursor()
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        public static void DisableCursor()
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        public static bool NetAvailable
        {
            get
            {
                // Reachability only reports that some network type is available, not that any
                // server will answer.
                return UnityEngine.Application.internetReachability != NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// 是否是无线网络
        /// </summary>
        public static bool IsWifi
        {
            get
            {
                // Local area network reachability covers WiFi or cable, while mobile data returns
                // false.
                return UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        /// <summary>
        /// 清理内存
        /// </summary>
        public static void ClearMemory()
        {
            // Managed garbage is collected first, so assets that were held only by freed objects
            // can then be unloaded. UnloadUnusedAssets runs asynchronously, so memory may not yet
            // be freed when this returns.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }

    }
}
