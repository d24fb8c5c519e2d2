namespace Miraren.AdorableGarden.Template
{
    public partial class MBItemTemplate
    {
        /// <summary>
        /// A prefab shown instead of the icon sprite, when the item has one.
        /// </summary>
        public SkyAssetPrefab overridePrefab;
    }
}
