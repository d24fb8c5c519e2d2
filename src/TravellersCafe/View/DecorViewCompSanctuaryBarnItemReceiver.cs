namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The sanctuary barn's icon, where sent items fly to.
    /// </summary>
    public class DecorViewCompSanctuaryBarnItemReceiver : DecorViewCompUIIcon
    {
        /// <summary>
        /// A blank prefab has no parts: the icon is a blank one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Icon_SanctuaryBarnItemReceiver") { component = typeof(SanctuaryBarnItemReceiver) };
        }
    }
}
