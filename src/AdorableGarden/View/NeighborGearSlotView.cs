using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One gear slot of a neighbour avatar: the gear it wears there, or the empty panel.
    /// </summary>
    public class NeighborGearSlotView : MonoBehaviour
    {
        public GearSlot gearSlot;
        public GameObject equippedPanel;
        public GameObject unequippedPanel;
        public UIGearInfo gearInfo;

        public void Initialize(GardenGame game, GardenGameView gameView, NeighborAvatar avatar)
        {
            Gear gear = avatar?.GetGearBySlot(game, gearSlot);
            equippedPanel.SetActive(gear != null);
            unequippedPanel.SetActive(gear == null);
            if (gear != null)
            {
                // A neighbour's gear is not in the player's inventory, so only its template is
                // shown.
                gearInfo.Initialize(game, gameView, gear.templateId);
            }
        }
    }
}
