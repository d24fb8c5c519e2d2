namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// What the perk is called and does, as its loot and tooltip show it, and its icon.
    /// </summary>
    public partial class PerkTemplate
    {
        public string perkTitle;
        public string perkDes;
        public SkyAssetSprite iconSprite;
    }
}
