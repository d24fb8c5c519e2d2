/*
 * Shows either the equipped or the unequipped panel of one outfit slot, depending on whether the
 * avatar's outfit id for that slot resolves to an OutfitTemplate, and passes the equipped id to
 * the slot's outfit info view.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;
using Avatar = Miraren.AdorableGarden.Model.Avatar;

namespace Miraren.AdorableGarden.View
{
    public static class AvatarOutfitSlotViewExt {
        public static void OnInitialize(this AvatarOutfitSlotView slotView, GardenGame game, GardenGameView gameView, 
            System.Func<int, Avatar> getAvatarFunc, int avatarIndex) {
            
            var avatar = getAvatarFunc(avatarIndex);
            bool avatarIsPlayer = avatar.IsPlayerAvatar();

            // Only non-player avatars supply an outfit instance; for the player it stays null, and
            // the last argument to the info view is true only for non-player avatars.
            Outfit outfit = null;
            if (avatar.IsPlayerAvatar() == false) {
                outfit = avatar.GetOutfitInstanceBySlot(game, slotView.outfitSlot);
            }

            var outfitId = avatar.GetOutfitBySlot(slotView.outfitSlot);
            if (OutfitTemplate.GetById(outfitId) == null) {
                slotView.unequippedPanel.SetActive(true);
                slotView.equippedPanel.SetActive(false);
            }
            else {
                slotView.unequippedPanel.SetActive(false);
                slotView.equippedPanel.SetActive(true);
                slotView.outfitInfo.Initialize(game, gameView, outfitId, outfit, avatarIsPlayer == false);
            }
        }
    }
}
