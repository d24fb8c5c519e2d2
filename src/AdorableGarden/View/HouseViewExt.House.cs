/*
 * Applies a model flip to the matching object in the shown house, inverting its current facing.
 * The object is looked up by instance id, and the handling differs for a decor container and for a
 * unit.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static partial class HouseViewExt
    {
        /// <summary>
        /// Mirrors the decor or unit the model flipped, when it is in this house view.
        /// </summary>
        static void FlipHouseItem(HouseGame game, HouseGameView gameView, HouseView houseView, HouseType houseType, long instanceId)
        {
            // Flip events for another house type, or with no house view shown, are ignored.
            if (houseView == null || houseView.HouseType != houseType)
            {
                return;
            }
            IHouseObjectView objectView = GetHouseObjectView(houseView, instanceId);
            if (objectView is HouseDecorContainer decorContainer)
            {
                // The new value comes from the container's current flag, so each event toggles the
                // facing. Two events for the same item leave it as it was.
                decorContainer.SetFlip(houseView, !decorContainer.isFlipped);
            }
            else if (objectView is UnitView unitView && unitView.UnitSprite != null)
            {
                // A unit without a sprite is skipped, and so is any other kind of object view.
                // Otherwise the sprite is set to the opposite of its current facing.
                unitView.UnitSprite.SetOrientation(!unitView.UnitSprite.IsFacingRight);
            }
        }
    }
}
