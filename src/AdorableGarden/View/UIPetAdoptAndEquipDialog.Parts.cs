using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIPetAdoptAndEquipDialog
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the adopt panel's button adopting, the equip panel's
        /// equip and not-equip buttons, the choose-avatar panel's button for each avatar, and the screen's button
        /// skipping the typed line.
        /// </summary>
        void Awake()
        {
            if (petInfo == null)
            {
                BlankPrefabParts.Add(this);
                GardenView.Part<Button>(transform, "ScreenButton").onClick.AddListener(OnScreenButtonPress);
                GardenView.Part<Button>(adoptPanel.transform, "AdoptButton").onClick.AddListener(OnAdoptButtonClick);
                GardenView.Part<Button>(equipPanel.transform, "EquipButton").onClick.AddListener(OnEquipButtonClick);
                GardenView.Part<Button>(equipPanel.transform, "NotEquipButton").onClick.AddListener(OnNotEquipButtonClick);
                GardenView.Part<Button>(chooseAvatarPanel.transform, "Avatar0Button").onClick.AddListener(OnAvatar0ButtonClick);
                GardenView.Part<Button>(chooseAvatarPanel.transform, "Avatar1Button").onClick.AddListener(OnAvatar1ButtonClick);
            }
        }
    }
}
