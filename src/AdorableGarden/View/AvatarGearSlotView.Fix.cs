using System;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public partial class AvatarGearSlotView
    {
        Func<int, Avatar> getAvatarFunc;
        int avatarIndex;

        /// <summary>
        /// Shows the avatar's gear again when the changed slot is this view's slot.
        /// </summary>
        public void RefreshSlot(GardenGame game, GardenGameView gameView, GearSlot slot)
        {
            if (slot != gearSlot || getAvatarFunc == null)
                return;
            Initialize(game, gameView, getAvatarFunc, avatarIndex);
        }
    }
}
