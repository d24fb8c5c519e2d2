using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIPetInfoView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the equip and unequip buttons running
        /// their clicks, in the buttons panel that a pet not the player's own hides, and the name edit button
        /// its click.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            foreach (Button button in new[] { equipYouButton, equipPartnerButton, unequipButton })
                button.transform.SetParent(buttonsPanel.transform, false);
            equipYouButton.onClick.AddListener(OnEquipYouButtonClick);
            equipPartnerButton.onClick.AddListener(OnEquipPartnerButtonClick);
            unequipButton.onClick.AddListener(OnUnequipButtonClick);
            nameEditButton.onClick.AddListener(OnNameEditButtonClick);
        }
    }

    public partial class UIPetInfo
    {
        /// <summary>
        /// A blank prefab has no parts: the pet's icon is made here.
        /// </summary>
        void Awake()
        {
            if (Find<UIPetInfoIcon>() == null)
            {
                GardenView.Part<UIPetInfoIcon>(transform, "PetInfoIcon");
            }
        }
    }
}
