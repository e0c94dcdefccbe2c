/*
 * Supplies one lazily created MonoBehaviour host on a hidden GameObject that persists across scene
 * loads.
 */
using UnityEngine;

namespace Util.Unity.AsyncAwait
{
    public class AsyncCoroutineRunner : MonoBehaviour
    {
        private static AsyncCoroutineRunner _instance;

        public static AsyncCoroutineRunner Instance
        {
            get
            {
                // Unity's null check is also true after the object has been destroyed, so a new
                // host is created in that case.
                if (_instance == null)
                {
                    _instance = new GameObject("AsyncCoroutineRunner").AddComponent<AsyncCoroutineRunner>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            // HideAndDontSave keeps the object out of the hierarchy and out of saved scenes.
            gameObject.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(gameObject);
        }
    }
}
