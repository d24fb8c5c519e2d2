namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The sanctuary fence's icon button.
    /// </summary>
    public class DecorViewCompSanctuaryFenceButton : DecorViewCompUIIcon
    {
        public int updateFrameCount;

        /// <summary>
        /// A blank prefab has no parts: the icon is a blank button.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            isIconButton = true;
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Icon_SanctuaryFence") { component = typeof(UICafeObjectButton) };
        }
    }
}
