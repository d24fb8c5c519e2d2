namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary pot's icon while what grows in it can be harvested.
    /// </summary>
    public class DecorViewCompSanctuaryPotCanHarvest : DecorViewCompUIIcon
    {
        /// <summary>
        /// A blank prefab has no parts: the icon is a blank one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Icon_SanctuaryPotCanHarvest");
        }
    }
}
