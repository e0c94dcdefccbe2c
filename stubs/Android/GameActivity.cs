// Stand-in for the Android app's main activity (not rebuilt here), reached through
// UnityPlayer.currentActivity: the ad calls the game makes by AndroidJavaObject.Call. Which ad kinds
// are ready is set by ANDROID_ADS_READY, a comma-separated list of banner, interstitial, short, long
// (unset: all; "none": none). A play is printed to stdout; a played interstitial or video ends in
// the next frame with a message to GameObject "UnityRecive", method AndroidToUnity.
using System;
using AndroidHost.com.unity3d.player;

namespace AndroidHost
{
  public class GameActivity
  {
    public bool BannerHasReady() => IsReady("banner");
    public void PlayBanner() => Play("banner", "PlayBanner", null);

    public bool InterstitiwisHasReady() => IsReady("interstitial");
    public void PlayInterstitiwis() => Play("interstitial", "PlayInterstitiwis", "InterstitiwisResp");

    public bool ShortVideoHasReady() => IsReady("short");
    public void PlayShortVideo() => Play("short", "PlayShortVideo", "ShortVideoResp");

    public bool LongVideoHasReady() => IsReady("long");
    public void PlayLongVideo() => Play("long", "PlayLongVideo", "LongVideoResp");

    private static bool IsReady(string kind)
    {
      string setting = Environment.GetEnvironmentVariable("ANDROID_ADS_READY");
      if (setting == null) return true;
      foreach (string name in setting.Split(','))
        if (string.Equals(name.Trim(), kind, StringComparison.OrdinalIgnoreCase)) return true;
      return false;
    }

    // An ad that is not ready does not play, and so never reports its end.
    private static void Play(string kind, string call, string respType)
    {
      if (!IsReady(kind)) { Console.WriteLine("[android] " + call + ": not ready"); return; }
      Console.WriteLine("[android] " + call);
      if (respType != null)
        UnityPlayer.UnitySendMessage("UnityRecive", "AndroidToUnity", "{\"androidType\":\"" + respType + "\",\"data\":true}");
    }
  }
}
