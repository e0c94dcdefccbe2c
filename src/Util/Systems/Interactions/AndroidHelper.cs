/*
 * Reaches the Android Java side through Unity's JNI wrappers. GetUnityActivity opens the player
 * class named by the first constant and reads the static field named by the second.
 */
using UnityEngine;

namespace Util.Systems.Interactions
{
    public class AndroidHelper
    {
        public const string UnityClassName = "com.unity3d.player.UnityPlayer"; //指定Unity的类名

        public const string UnityObjectName = "currentActivity"; //指定Unity的类里面的对象


        public AndroidHelper()
        {

        }

        /// <summary>
        /// 获取Android端Unity的Activity对象
        /// </summary>
        public static AndroidJavaObject GetUnityActivity()
        {
            // The class wrapper is disposed when the using block ends. The returned activity
            // object is not disposed here, so the caller owns it.
            using (AndroidJavaClass jc = GetJavaClass(UnityClassName))
            {
                return GetJavaObject(jc, UnityObjectName);
            }
        }

        public static AndroidJavaClass GetJavaClass(string className)
        {
            return new AndroidJavaClass(className);
        }

        public static AndroidJavaObject GetJavaObject(AndroidJavaClass jc, string objectName)
        {
            return jc.GetStatic<AndroidJavaObject>(objectName);
        }
    }
}
