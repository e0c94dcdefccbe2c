/*
 * Wraps the Google Mobile Ads banner and interstitial behind static calls, with Listener objects
 * that callers hook to hear when an ad closes or fails to load. Init must run first: it creates
 * the listeners, starts the SDK, builds the interstitial and schedules its first load. The
 * interstitial reloads itself, since four of its five events go through DelayToLoadInterstitiwis,
 * a one-second timer with a fixed id. The banner is rebuilt on every ShowBanner, and
 * HasReceiveBanner tracks whether the current one has loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

namespace IxvaTra
{
  public class GoogleAdsHelper
  {
    /// <summary>
    /// Each Init replaces these, so handlers added to the earlier listeners are no longer called.
    /// </summary>
    public static Listener OnFinished { get; private set; }
    public static Listener OnSkipped { get; private set; }
    public static Listener OnFailed { get; private set; }

    private static BannerView _BannerView;
    private static InterstitialAd _Interstitial;

    private static string AppId;
    private static string BannerId;
    private static string InterstitiwisID;

    private static bool HaveVirtualNavigation;
    private static AdPosition BannerPos;
    /// <summary>
    /// Set when the current banner reports loaded and cleared by HideBanner.
    /// </summary>
    private static bool HasReceiveBanner;


    public static void Init(string appId, string bannerId, string interstitiwisID, bool haveVirtualNavigation)
    {
      OnFinished = new Listener();
      OnSkipped = new Listener();
      OnFailed = new Listener();

      AppId = appId;
      BannerId = bannerId;
      HaveVirtualNavigation = haveVirtualNavigation;
      MobileAds.Initialize(AppId);
      InitInterstitial(interstitiwisID);
      DelayToLoadInterstitiwis();
    }

    public static bool BannerIsReady()
    {
      return HasReceiveBanner;
    }
    private static void LoadBanner()
    {
      // With virtual navigation the banner is placed by pixel coordinates instead of BannerPos,
      // e.g. on a 1080x1920 screen w = 43.2 and h = 1430.4, truncated to 43 and 1430.
      if (HaveVirtualNavigation)
      {
        var w = Screen.width * 0.04f;
        var h = Screen.height * 0.745f;
        _BannerView = new BannerView(BannerId, AdSize.Banner, (int)w, (int)h);
      }
      else
      {
        _BannerView = new BannerView(BannerId, AdSize.Banner, BannerPos);
      }
      // The banner is shown only once it has loaded, which is also when BannerIsReady turns true.
      _BannerView.OnAdLoaded += (sender, args) =>
      {
        Debug.Log("Banner, HandleAdLoaded");
        HasReceiveBanner = true;
        _BannerView.Show();
      };
      _BannerView.OnAdFailedToLoad += (sender, args) =>
      {
        Debug.Log("Banner, HandleFailedToReceiveAd, message: " + args.Message);
        // Null only before Init has run.
        if (OnFailed != null)
        {
          OnFailed.Invoke();
        }
            };
      _BannerView.OnAdOpening += (sender, args) =>
      {
        Debug.Log("Banner, HandleAdOpened");
      };
      // A closed banner counts as finished, the same as a closed interstitial.
      _BannerView.OnAdClosed += (sender, args) =>
      {
        Debug.Log("Banner, HandleAdClosed");
        if (OnFinished != null)
        {
          OnFinished.Invoke();
        }
            };
      _BannerView.OnAdLeavingApplication += (sender, args) =>
      {
        Debug.Log("Banner, HandleAdLeavingApplication");
      };
      AdRequest request = new AdRequest.Builder().Build();
      _BannerView.LoadAd(request);
    }
    public static void ShowBanner(AdPosition position)
    {
      // Each call destroys the banner shown before, which resets the flag so BannerIsReady stays
      // false until the new one loads, then builds and loads a new one.
      BannerPos = position;
      HideBanner();
      LoadBanner();
    }
    public static void HideBanner()
    {
      if (_BannerView != null)
      {
        _BannerView.Destroy();
        _BannerView = null;
      }
      HasReceiveBanner = false;
    }
    public static Vector2 GetBannerSize()
    {
      // Zero size when no banner exists, such as after HideBanner; otherwise the view's own pixel
      // size.
      return _BannerView == null ? Vector2.zero : new Vector2(_BannerView.GetWidthInPixels(), _BannerView.GetHeightInPixels());
    }

    public static void ShowInterstitiwis()
    {
      if (_Interstitial != null)
      {
        if (InterstitiwisIsReady())
        {
          _Interstitial.Show();
                }
        else
        {
          Debug.Log("Google Interstitiwis is not ready!");
        }
      }
    }
    public static void HideInterstitiwis()
    {
      if (_Interstitial != null)
      {
        // A destroyed ad is not used again: a fresh one takes its place for the pending reload.
        _Interstitial.Destroy();
        InitInterstitial(InterstitiwisID);
      }
    }
    public static bool InterstitiwisIsReady()
    {
      // Needs Init to have run first, because _Interstitial is null until then.
      return _Interstitial.IsLoaded();
    }




    public static void ShowVideo()
    {
    }
    public static void HideVideo()
    {
    }

    /// <summary>
    /// Each call builds a new ad object with its own handlers and stores the id, so
    /// HideInterstitiwis can rebuild the ad with the same id.
    /// </summary>
    private static void InitInterstitial(string interstitiwisID)
    {
      InterstitiwisID = interstitiwisID;
      _Interstitial = new InterstitialAd(InterstitiwisID);

      _Interstitial.OnAdLoaded += (sender, args) =>
      {
        Debug.Log("Interstitial, HandleAdLoaded");
      };
      _Interstitial.OnAdFailedToLoad += (sender, args) =>
      {
        Debug.Log("Interstitial, HandleFailedToReceiveAd, message: " + args.Message);
        if (OnFailed != null)
        {
          OnFailed.Invoke();
        }
        // A failed load tries again after the one-second delay, so an id that keeps failing
        // retries about once a second and fires OnFailed each time.
        DelayToLoadInterstitiwis();
            };
      _Interstitial.OnAdOpening += (sender, args) =>
      {
        Debug.Log("Interstitial, HandleAdOpened");
        // The reload is scheduled as soon as the ad opens, and LoadInterstitiwis skips the request
        // while the current ad still reports loaded.
        DelayToLoadInterstitiwis();
            };
      _Interstitial.OnAdClosed += (sender, args) =>
      {
        Debug.Log("Interstitial, HandleAdClosed");
        if (OnFinished != null)
        {
          OnFinished.Invoke();
        }
        DelayToLoadInterstitiwis();
            };
      _Interstitial.OnAdLeavingApplication += (sender, args) =>
      {
        Debug.Log("Interstitial, HandleAdLeavingApplication");
        DelayToLoadInterstitiwis();
            };
    }

    /// <summary>
    /// No new wait is scheduled while a timer with this id exists, so several events within one
    /// second lead to a single load. The callback removes the timer after loading, which lets the
    /// next event schedule again.
    /// </summary>
    private static void DelayToLoadInterstitiwis()
    {
      var timerId = "Timer_GoogleAds_Interstitial";
      if (!Util.Unity.UnityTimerManager.Contains(timerId))
      {
        Debug.Log("Check this!");
        Util.Unity.UnityTimerManager.Get(timerId).Wait(1f, () =>
        {
          Debug.Log("Load Interstitiwis!");
          LoadInterstitiwis();
          Util.Unity.UnityTimerManager.Remove(timerId);
                });
      }
    }

    private static void LoadInterstitiwis()
    {
      if (_Interstitial != null)
      {
        // A request is made only when the ad is not loaded, so an ad that is ready is never
        // replaced by a new request.
        if (!InterstitiwisIsReady())
        {
          AdRequest request = new AdRequest.Builder().Build();
          _Interstitial.LoadAd(request);
        }
      }
      else
      {
        Debug.LogError("_Interstitial == null!");
      }
    }
  }
}
