namespace Miraren.Ads
{
    /// <summary>
    /// Where in the game a rewarded ad is offered (tracked with the ad, and named on a watch-ad cost).
    /// </summary>
    public enum SkyAdsCategory
    {
        GeneralStore,
        Extra_FreeGems,
    }
}
