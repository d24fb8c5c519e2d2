namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A camping guest's icon.
    /// </summary>
    public class UnitViewCompCamping : UnitViewCompUIIcon
    {
        public SkyAssetPrefab iconPrefab;
        public SkyAssetPrefab iconPrefabPay;
    }
}
