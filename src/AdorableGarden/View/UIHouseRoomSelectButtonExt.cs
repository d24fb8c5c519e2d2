/*
 * Shows one house or room select button as locked or unlocked and relays its clicks. The isHouse
 * flag chooses whether the unlock check and the displayed name use the house or the room variant.
 * An unlocked button shows its name and the selected or unselected background. A locked button
 * shows "???" with only the locked background, and selection is ignored. A click passes
 * HouseType.index to onSelected.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseRoomSelectButtonExt
    {
        // ================================================================
        // COMPOSITION
        public static void Initialize(HouseGame game, HouseGameView gameView,
            UIHouseRoomSelectButton selectButton, HouseType houseType, bool isSelected)
        {
            bool unlocked = false;
            if(selectButton.isHouse)
            {
                unlocked = game.IsHouseUnlocked(houseType);
            }
            else
            {
                unlocked = game.IsRoomUnlocked(houseType);
            }

            // The text colour is set before branching, so it applies in both the locked and
            // unlocked states.
            selectButton.roomText.SetColor(unlocked ? selectButton.unlockedTextColor : selectButton.lockedTextColor);

            if (unlocked)
            {
                selectButton.lockedBg.SetActive(false);

                if(selectButton.isHouse)
                {
                    selectButton.roomText.SetText(HouseViewUtil.GetHouseName(houseType));
                }
                else
                {
                    selectButton.roomText.SetText(HouseViewUtil.GetRoomName(houseType));
                }

                selectButton.selectedBg.SetActive(isSelected);
                selectButton.notSelectedBg.SetActive(!isSelected);
            }
            else
            {
                // When locked, isSelected has no effect: both selection backgrounds are hidden.
                selectButton.roomText.SetText("???");
                selectButton.lockedBg.SetActive(true);
                selectButton.selectedBg.SetActive(false);
                selectButton.notSelectedBg.SetActive(false);
            }
        }

        // ================================================================
        // UI EVENT
        public static void OnButtonClick(UIHouseRoomSelectButton selectButton)
        {
            // Listeners receive the index from the button's HouseType property; with no listeners
            // the click does nothing.
            selectButton.onSelected?.Invoke(selectButton.HouseType.index);
        }
    }
}
