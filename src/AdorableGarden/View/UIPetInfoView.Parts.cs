using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIPetInfoView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the equip and unequip buttons running
        /// their clicks.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            equipYouButton.onClick.AddListener(OnEquipYouButtonClick);
            equipPartnerButton.onClick.AddListener(OnEquipPartnerButtonClick);
            unequipButton.onClick.AddListener(OnUnequipButtonClick);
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
