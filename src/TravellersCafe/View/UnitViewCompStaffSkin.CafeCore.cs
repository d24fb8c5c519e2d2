using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    public partial class UnitViewCompStaffSkin
    {
        /// <summary>
        /// The skin the sprite shows, and the one it should show; UnitViewCompStaffSkinController swaps the sprite
        /// when they differ.
        /// </summary>
        public string curSkinId;
        public string targetSkinId;

        /// <summary>
        /// The staff put on another skin: the sprite follows on the controller's next update.
        /// </summary>
        public void OnModelEventSkinEquipped(ModelEventSkinEquippedData eventData)
        {
            targetSkinId = eventData.newSkinId;
        }
    }
}
