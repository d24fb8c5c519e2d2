using System;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public partial class AvatarOutfitSlotView
    {
        Func<int, Avatar> getAvatarFunc;
        int avatarIndex;

        /// <summary>
        /// The dressing room's entry: remembers whose slot this is, so RefreshSlot can show it again.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, Func<int, Avatar> getAvatarFunc, int avatarIndex)
        {
            this.getAvatarFunc = getAvatarFunc;
            this.avatarIndex = avatarIndex;
            OnInitialize((GardenGame)game, (GardenGameView)gameView, getAvatarFunc, avatarIndex);
        }

        /// <summary>
        /// Shows the avatar's outfit again when the changed slot is this view's slot.
        /// </summary>
        public void RefreshSlot(BaseGame game, BaseGameView gameView, GearSlot slot)
        {
            if (slot != outfitSlot || getAvatarFunc == null)
                return;
            OnInitialize((GardenGame)game, (GardenGameView)gameView, getAvatarFunc, avatarIndex);
        }
    }
}
