// Stand-in for the Android app's Java class com.unity3d.player.UnityPlayer (not rebuilt here): the
// game's activity and the way back from Java to Unity. Compiled into the UnityEngine stand-in, whose
// AndroidJavaClass finds it as "AndroidHost." + the Java class name.
namespace AndroidHost.com.unity3d.player
{
  public static class UnityPlayer
  {
    // The running activity; AndroidJavaClass.GetStatic("currentActivity") hands it to the game.
    public static object currentActivity = new global::AndroidHost.GameActivity();

    // Java's UnityPlayer.UnitySendMessage: delivered in the next frame to GameObject.Find(name).
    public static void UnitySendMessage(string gameObjectName, string methodName, string message) =>
      global::UnityEngine.Player.SendMessageNextFrame(gameObjectName, methodName, message);
  }
}
