/// <summary>
/// Holds the ad identifiers as static values: the Unity and Google IDs are read-only properties,
/// while the two Unity placement names are public fields that code can reassign.
/// </summary>
public sealed class AdsConfig
{
    //Unity广告的ID 
    public static string UnityAd_GameId { get { return "YOUR_UNITY_ADS_GAME_ID"; } }

    //Goole广告的ID  
    public static string GoogleAd_GameId { get { return "YOUR_ADMOB_APP_ID"; } }

    public static string GoogleAd_BannerID { get { return "YOUR_ADMOB_BANNER_ID"; } }
    public static string GoogleAd_InterstitiwisID { get { return "YOUR_ADMOB_INTERSTITIAL_ID"; } }

    public static string UnityAd_PlacementId = "video";
    public static string UnityAd_RewardPlacementId = "rewardedVideo";
}
