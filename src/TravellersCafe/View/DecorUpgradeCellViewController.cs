/*
 * Fills one decor slot cell of the upgrade list from the slot's current state: its name, a
 * room-locked panel, an empty panel, an upgrade-available panel and a thumbnail of the current
 * decor. Nothing changes when the id has no slot.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View {
    public static class DecorUpgradeCellViewController {
        public static void OnInitialize(TravellersCafe.Core.CoreGame game, DecorUpgradeCellView cellView, string decorSlotTemplateId) {
            var decorSlot = game.GetDecorSlot(decorSlotTemplateId);
            if (decorSlot == null) {
                return;
            }
            var decorSlotData = decorSlot.GetDecorSlotData();
            cellView.decorSlotNameText.SetText(decorSlotData.name);

            var room = game.GetRoomByDecorSlot(decorSlot?.templateId);
            cellView.isRoomUnlocked = game.IsRoomUnlocked(room?.templateId);
            cellView.roomLockedPanel.SetActive(cellView.isRoomUnlocked == false);

            var curDecorData = DecorData.GetDecorById(decorSlot.curDecorId);
            // A slot counts as empty when its current decor id has no data or that decor is not
            // for the player. Empty slots have their thumbnail removed.
            var isEmpty = (curDecorData == null || curDecorData.isForPlayer == false);
            cellView.emptyPanel.SetActive(isEmpty);

            var isHaveUpgradeableDecor = DecorViewUtil.IsDecorSlotHaveUpgradeableDecor(game, decorSlotTemplateId);
            cellView.canUpgradePanel.SetActive(isHaveUpgradeableDecor);

            if (isEmpty) {
                cellView.anchorThumbnail.RemoveChild();
            } else {
                cellView.anchorThumbnail.SetPrefab(curDecorData.decorThumbnailPrefab);
                cellView.anchorThumbnail.AddChild();
            }
        }
    }
}
