using System;

namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Event args for when an ad failed to load.
  /// </summary>
  public class AdFailedToLoadEventArgs : EventArgs
  {
    /// <summary>
    /// Gets the error message.
    /// </summary>
    public string Message { get; set; }
  }
}
