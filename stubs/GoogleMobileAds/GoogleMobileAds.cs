// Stand-in for the Google Mobile Ads SDK (not rebuilt here): the old GoogleMobileAds.Api surface that
// src/IxvaTra/GoogleAdsHelper.cs calls. No network: a request loads at once. AdFailedToLoadEventArgs
// lives in src/GoogleMobileAds/Api.
using System;

namespace GoogleMobileAds.Api
{
  public static class MobileAds
  {
    public static void Initialize(string appId) => UnityEngine.Debug.Log("[ads] initialized " + appId);
  }

  public class AdSize
  {
    public static readonly AdSize Banner = new AdSize(320, 50);

    public int Width { get; }
    public int Height { get; }

    public AdSize(int width, int height) { Width = width; Height = height; }
  }

  // IxvaTra.BannerPosition mirrors these values.
  public enum AdPosition { Top = 0, Bottom = 1, TopLeft = 2, TopRight = 3, BottomLeft = 4, BottomRight = 5, Center = 6 }

  public class AdRequest
  {
    private AdRequest() { }

    public class Builder
    {
      public AdRequest Build() => new AdRequest();
    }
  }

  public class BannerView
  {
    // A banner opens, closes or leaves the app only when tapped, and nothing taps it here; with no
    // network a load never fails.
#pragma warning disable CS0067
    public event EventHandler<EventArgs> OnAdOpening;
    public event EventHandler<EventArgs> OnAdClosed;
    public event EventHandler<EventArgs> OnAdLeavingApplication;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
    public event EventHandler<EventArgs> OnAdLoaded;

    private readonly string adUnitId;
    private readonly AdSize size;
    private bool loaded, shown;

    public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; size = adSize; }
    public BannerView(string adUnitId, AdSize adSize, int x, int y) { this.adUnitId = adUnitId; size = adSize; }

    public void LoadAd(AdRequest request)
    {
      loaded = true;
      OnAdLoaded?.Invoke(this, EventArgs.Empty);
    }

    // A loaded banner goes on screen; the device log says so once.
    public void Show()
    {
      if (!loaded || shown) return;
      shown = true;
      UnityEngine.Debug.Log("[ads] banner " + adUnitId + " shown, " + size.Width + "x" + size.Height);
    }

    // A banner on screen leaves it; the device log says so.
    public void Destroy()
    {
      if (shown) UnityEngine.Debug.Log("[ads] banner " + adUnitId + " removed");
      loaded = shown = false;
    }

    public float GetWidthInPixels() => size.Width;
    public float GetHeightInPixels() => size.Height;
  }

  public class InterstitialAd
  {
    // An interstitial leaves the app only when its ad is tapped, and nothing taps it here; with no
    // network a load never fails.
#pragma warning disable CS0067
    public event EventHandler<EventArgs> OnAdLeavingApplication;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
    public event EventHandler<EventArgs> OnAdLoaded;
    public event EventHandler<EventArgs> OnAdOpening;
    public event EventHandler<EventArgs> OnAdClosed;

    private readonly string adUnitId;
    private bool loaded, destroyed;

    public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

    // A destroyed ad loads no more.
    public void LoadAd(AdRequest request)
    {
      if (destroyed) return;
      loaded = true;
      OnAdLoaded?.Invoke(this, EventArgs.Empty);
    }

    public bool IsLoaded() => loaded;

    // One use: the ad opens, is watched and closes at once, and must be loaded again.
    public void Show()
    {
      if (!loaded) return;
      loaded = false;
      OnAdOpening?.Invoke(this, EventArgs.Empty);
      OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    public void Destroy() { loaded = false; destroyed = true; }
  }
}
