namespace Miraren.AdorableGarden.Template
{
    public partial class ItemBoxDef
    {
        /// <summary>
        /// The room's placement point the box stands at.
        /// </summary>
        public string placementId;
        /// <summary>
        /// The box's view (an ItemBoxView); a box without one is not shown.
        /// </summary>
        public SkyAssetPrefab viewPrefab;
    }
}
