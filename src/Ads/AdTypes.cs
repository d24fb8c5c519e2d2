namespace Miraren.Ads
{
    /// <summary>
    /// Names of the ad placements, the context an ad is watched in (reported with the ad view).
    /// </summary>
    public static class AdTypes
    {
        public const string PetFloorCrate = "PetFloorCrate";
    }
}
