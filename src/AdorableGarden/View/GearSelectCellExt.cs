/*
 * Keeps a selectable equipment cell's look in line with three flags: selected, interactable, and
 * equipped, which is read from the game on initialize. Each setter stores its flag and then
 * recomputes all the visuals together.
 */
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using TMPro;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public static class GearSelectCellExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, GearSelectCell selectCell)
        {
            selectCell.IsSelected = false;
            selectCell.IsInteractable = true;
            selectCell.IsEquipped = game.IsGearEquipped(selectCell.GearId);
        }

        public static void SetIsSelected(GardenGame game, GardenGameView gameView, GearSelectCell selectCell, bool isSelected)
        {
            selectCell.IsSelected = isSelected;
            SetButtonState(selectCell);
        }

        public static void SetIsInteractable(GardenGame game, GardenGameView gameView, GearSelectCell selectCell, bool isInteractable)
        {
            selectCell.IsInteractable = isInteractable;
            SetButtonState(selectCell);
        }

        /// <summary>
        /// Selected cells are dimmed but their button stays enabled when interactable, so they can
        /// be clicked again to deselect. Equipped or non-interactable cells are both dimmed and
        /// disabled.
        /// </summary>
        private static void SetButtonState(GearSelectCell selectCell)
        {
            selectCell.dimPanel.SetActive(selectCell.IsEquipped || selectCell.IsSelected || !selectCell.IsInteractable);
            selectCell.selectedPanel.SetActive(selectCell.IsSelected);
            selectCell.button.buttonState = (selectCell.IsEquipped || !selectCell.IsInteractable) ? UI.ButtonState.Disabled : UI.ButtonState.Default;
        }


    }
}
