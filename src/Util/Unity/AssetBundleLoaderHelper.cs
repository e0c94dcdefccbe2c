/*
 * Loads assets from asset bundles by path. The static helper keeps one AssetBundleLoader per path,
 * queues each request on it, then asks it to load. A loader downloads its bundle once through a
 * coroutine, then starts one LoadAsset coroutine per queued request, which hands the asset or null
 * to that request's callback. UnLoad unloads the bundle, cancels its coroutines and drops the
 * loader, so the next Load for that path starts a fresh download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Util.Unity
{
    public static class AssetBundleLoaderHelper
    {
        /// <summary>
        /// Keyed by the exact path string. Because the dictionary is static, loaders live until
        /// UnLoad removes them.
        /// </summary>
        private static Dictionary<string, AssetBundleLoader> AllAssetBundleLoaders = new Dictionary<string, AssetBundleLoader>();

        public static void Load(string assetPath, string assetName, Type type, AssetBundleLoadedCallBack callBack)
        {
            AssetBundleLoader abloader = null;

            if (!AllAssetBundleLoaders.TryGetValue(assetPath, out abloader))
            {
                abloader = new AssetBundleLoader();
                AllAssetBundleLoaders.Add(assetPath, abloader);
            }
            // The request must be queued before Load, because Load drains the queue right away
            // when the bundle is already present.
            abloader.InvokeAsset(assetName, type, callBack);
            abloader.Load(assetPath);
        }

        public static void UnLoad(string assetPath, bool unloadAllLoadedObjects = false)
        {
            AssetBundleLoader abloader = null;
            if (AllAssetBundleLoaders.TryGetValue(assetPath, out abloader))
            {
                // Passing true also destroys objects already loaded from the bundle, while false
                // keeps them.
                abloader.Unload(unloadAllLoadedObjects);
                abloader.Dispose();
                AllAssetBundleLoaders.Remove(assetPath);
            }
        }
    }

    public class AssetBundleLoader : IDisposable
    {
        private AssetBundle AB;
        /// <summary>
        /// Requests waiting for the bundle. The queue is emptied each time OnLoadFinish runs.
        /// </summary>
        private Queue<AssetInvokedConfig> AllAssetInvokedConfig;
        private Coroutine ABLoadedCoroutine;
        /// <summary>
        /// Never pruned while the loader lives, so it grows by one entry per served request until
        /// Dispose.
        /// </summary>
        private List<Coroutine> AssetCoroutines;
        /// <summary>
        /// True while a download is running or after one has succeeded.
        /// </summary>
        private bool IsLoaded;
        public AssetBundleLoader()
        {
            AllAssetInvokedConfig = new Queue<AssetInvokedConfig>();
            ABLoadedCoroutine = null;
            AssetCoroutines = new List<Coroutine>();
            IsLoaded = false;
        }

        public void Dispose()
        {
            AllAssetInvokedConfig.Clear();
            if (ABLoadedCoroutine != null)
            {
                ABLoadedCoroutine.Cancel();
                ABLoadedCoroutine = null;
            }

            for (int i = 0; i < AssetCoroutines.Count; i++)
            {
                if (AssetCoroutines[i] != null)
                {
                    AssetCoroutines[i].Cancel();
                }
            }
            AssetCoroutines.Clear();
        }

        public void Load(string assetPath)
        {
            if (AB == null)
            {
                // IsLoaded is set before the download coroutine finishes, so repeated Load calls
                // made during the download do not start a second download. Their requests stay
                // queued until the download completes. A failed download clears it, so the next
                // Load downloads again.
                if (IsLoaded)
                {
                    return;
                }
                IsLoaded = true;
                ABLoadedCoroutine = CoroutineHelper.Run(DoLoad(assetPath, (loaded) => {
                    AB = loaded;
                    IsLoaded = AB != null;
                    OnLoadFinish();
                }));
            }
            else
            {
                // The bundle is already present, so queued requests are served at once without
                // another download.
                OnLoadFinish();
            }
        }

        public void Unload(bool unloadAllLoadedObjects = false)
        {
            if(AB != null)
            {
                AB.Unload(unloadAllLoadedObjects);
            }
        }

        public void InvokeAsset(string assetName, Type type, AssetBundleLoadedCallBack callBack)
        {
            AllAssetInvokedConfig.Enqueue(new AssetInvokedConfig() { _AssetName = assetName, _Type = type, _CallBack = callBack });
        }

        private void OnLoadFinish()
        {
            // The count is taken before the loop, so only requests queued at this moment are
            // served.
            int count = AllAssetInvokedConfig.Count;
            for (int i = 0; i < count; i++)
            {
                var config = AllAssetInvokedConfig.Dequeue();
                AssetCoroutines.Add(CoroutineHelper.Run(LoadAsset(config._AssetName, config._Type, config._CallBack)));
            }
        }

        /// <summary>
        /// The callback receives the loaded asset once the request is done, one frame at a time,
        /// or null when the bundle failed to download.
        /// </summary>
        private IEnumerator LoadAsset(string assetName, Type type, AssetBundleLoadedCallBack callBack)
        {
            // With no bundle, no request is made and the loop is skipped, so the callback receives
            // null in the same frame.
            var abRequest = AB == null ? null : AB.LoadAssetAsync(assetName, type);
            while (abRequest != null && !abRequest.isDone)
            {
                yield return null;
            }
            if (callBack != null)
            {
                callBack(abRequest == null ? null : abRequest.asset);
            }
        }

        private IEnumerator DoLoad(string url, Action<AssetBundle> callback)
        {
            // Version 0 is passed, so a cached bundle for the same URL and version is taken from
            // the cache instead of being downloaded.
            WWW www = WWW.LoadFromCacheOrDownload(url, 0);
            yield return www;
            AssetBundle ab = null;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
            }
            else
            {
                ab = www.assetBundle;                
            }
            // The WWW object is disposed once the bundle has been read out. On any download error
            // the callback gets null.
            www.Dispose();
            if (callback != null)
            {
                callback(ab);
            }
        }        
    }

    /// <summary>
    /// Plain holder for one queued request: the asset name, the type and the callback.
    /// </summary>
    public class AssetInvokedConfig
    {
        public string _AssetName;
        public Type _Type;
        public AssetBundleLoadedCallBack _CallBack;
    }
}
