/*
 * Shows one avatar gear slot. It looks up the gear equipped in the slot's GearSlot and switches
 * between the empty and equipped panels. When gear is present, it shows it by instance id or by
 * template id.
 */
using Miraren.AdorableGarden.Model;
using Gear = Miraren.AdorableGarden.Model.Gear;

namespace Miraren.AdorableGarden.View
{
    // Helper methods for AvatarGearSlotView
    public static class AvatarGearSlotViewExt
    {
        /// <summary>
        /// The avatar comes from the supplied lookup delegate by index rather than being passed in,
        /// so the caller decides how indexes map to avatars.
        /// </summary>
        public static void Initialize(
            GardenGame game,
            GardenGameView gameView,
            AvatarGearSlotView slotView,
            System.Func<int, Avatar> getAvatarFunc,
            int avatarIndex)
        {
            Avatar avatar = getAvatarFunc(avatarIndex);
            Gear gear = avatar.GetGearBySlot(game, slotView.gearSlot);

            if (gear == null)
            {
                slotView.unequippedPanel.SetActive(true);
                slotView.equippedPanel.SetActive(false);
            }
            else
            {
                slotView.unequippedPanel.SetActive(false);
                slotView.equippedPanel.SetActive(true);

                // A gid above 0 marks a real gear instance; otherwise the gear info is built from
                // its template id alone.
                if (gear.gid > 0)
                {
                    slotView.gearInfo.Initialize(game, gameView, gear.gid);
                }
                else 
                {
                    slotView.gearInfo.Initialize(game, gameView, gear.templateId);
                }
                
            }

        }
    }
}
