namespace Miraren.AdorableGarden.View
{
    public partial class GardenSubView
    {
        /// <summary>
        /// The open floor unlock overlay (automatic upgrade mode), or null.
        /// </summary>
        public FloorUnlockView FloorUnlockView;
        /// <summary>
        /// The floor unlock widget shown over a locked floor (manual upgrade mode), or null.
        /// </summary>
        public UIFloorUnlockWidget FloorUnlockHoverWidget;
        /// <summary>
        /// The level-up widget shown over a crop floor (manual upgrade mode), or null.
        /// </summary>
        public UIFloorLevelUpWidget FloorLevelUpWidget;
    }
}
