/*
 * Bridges Unity and the Android activity. Jo fetches UnityPlayer's currentActivity for outgoing
 * calls, and AndroidToUnity parses incoming JSON into AndroidHelp and fires the static Action
 * matching androidType. Callers assign those Actions before an ad shows, and the code shown here
 * never clears them after they fire.
 */
using System;
using UnityEngine;
/// <summary>
/// 来自Android的回传类型说明文件
/// </summary>

[Serializable]
public class AndroidHelp
{
    public string androidType;
    public bool data;
}
[Serializable]
public class AndroidType
{
    public const string InterstitiwisResp = "InterstitiwisResp";
    public const string ShortVideoResp = "ShortVideoResp";
    public const string LongVideoResp = "LongVideoResp";

}
public class UnityRecive : MonoBehaviour
{
    private static AndroidJavaClass jc;
    private static AndroidJavaObject jo;
    public static Action InterstitiwisResp { get; set; } = null;
    public static Action ShortVideoResp { get; set; } = null;
    public static Action LongVideoResp { get; set; } = null;

    public static AndroidJavaObject Jo {
        get {
            // The activity is fetched on first access and reused; AndroidJavaClass works only on
            // the Android player.
            if (jo == null) {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            Debug.Log("-----------JO---------------");
            return jo;
        }
    }

    void Awake() {
        // Keeping this object across scene loads means incoming Android messages still find a
        // receiver after scene changes.
        DontDestroyOnLoad(this);
    }

    //接收Android发送过来的消息
    public void AndroidToUnity(string str) {
        Debug.Log("AndroidToUnity----->str--->" + str);
        AndroidHelp androidHelp = JsonUtility.FromJson<AndroidHelp>(str);
        Debug.Log("androidHelp.andooidType---------->" + androidHelp.androidType);
        // An unknown androidType matches no case and is ignored, and ?.Invoke skips an Action that
        // is null.
        switch (androidHelp.androidType) {
            case AndroidType.InterstitiwisResp:
                Debug.Log("------------>插屏回掉");
                InterstitiwisResp?.Invoke();
                break;
            case AndroidType.ShortVideoResp:
                Debug.Log("------------>短视频回掉");
                ShortVideoResp?.Invoke();
                break;
            case AndroidType.LongVideoResp:
                Debug.Log("------------>长视频回掉");
                LongVideoResp?.Invoke();
                break;
        }
    }
    public void UnitySendMsgToAndroid(string str) {
        Jo.Call("", str);//调用Android方法，向Android发送消息
    }
}
