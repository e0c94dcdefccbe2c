namespace IxvaTra
{
  /// <summary>
  /// Where a banner sits. AdsManager.PlayBanner casts this to GoogleMobileAds.Api.AdPosition, so
  /// each value must equal AdPosition's value of the same name.
  /// </summary>
  public enum BannerPosition
  {
    Top = 0,
    Bottom = 1,
    TopLeft = 2,
    TopRight = 3,
    BottomLeft = 4,
    BottomRight = 5,
    Center = 6
  }
}
