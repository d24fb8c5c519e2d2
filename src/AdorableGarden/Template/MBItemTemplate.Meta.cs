namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The merge item's name and icon, as loot shows it.
    /// </summary>
    public partial class MBItemTemplate
    {
        public string name;
        public SkyAssetSprite iconSprite;
    }
}
