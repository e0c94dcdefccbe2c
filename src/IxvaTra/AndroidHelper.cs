/*
 * Reaches the Android Java side through Unity's bridge by reading a static field from a Java
 * class, which yields the running activity object.
 */
using UnityEngine;

namespace IxvaTra
{
    public class AndroidHelper
    {
        public const string UnityClassName = "com.unity3d.player.UnityPlayer";
        public const string UnityObjectName = "currentActivity";

        public static AndroidJavaObject GetUnityActivity()
        {
            // Android：unity的主Activity
            using (var jc = AndroidHelper.GetJavaClass(AndroidHelper.UnityClassName))
            {
                // The class handle is disposed when the using block ends, but the returned
                // activity object is not, so the caller owns it.
                return AndroidHelper.GetJavaObject(jc, AndroidHelper.UnityObjectName);
            }
        }
        public static AndroidJavaClass GetJavaClass(string className)
        {
            return new AndroidJavaClass(className);
        }
        public static AndroidJavaObject GetJavaObject(AndroidJavaClass jc, string objectName)
        {
            return jc.GetStatic<AndroidJavaObject>(objectName);    // java对象
        }
    }
}
