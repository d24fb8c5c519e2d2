/*
 * Builds a decor set view: the set's name, one item view per set member placed on its matching
 * placement point, and a progress bar of unlocked members. DecorSetItems holds the created item
 * views and is cleared on both initialize and unload.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View {
    public static class DecorSetViewController {
        //! Initialize the DecorSetView.
        public static void OnInitialize(TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorSetView decorSetView, string decorSetId, bool showUnlockedIocn) {
            // The list is cleared before items are added, so reinitializing does not keep earlier
            // item views in it.
            decorSetView.DecorSetItems.Clear();
            var decorSetData = DecorSetData.GetDecorSetDataById(decorSetId);
            decorSetView.setNameText.SetText(decorSetData.name);
            var decorSetItems = game.GetDecorSetItems(decorSetId);
            InitializeDecorSetItems(game, decorSetView, decorSetItems, showUnlockedIocn);

            var curUnlockedCount = 0;
            foreach (var decorSetItem in decorSetItems) {
                if (game.IsDecorUnlocked(decorSetItem.decorId)) {
                    curUnlockedCount++;
                }
            }
            // Progress is unlocked members over all members; for example, 3 of 5 unlocked sets max
            // 5 and value 3. Members skipped for lack of a placement point still count.
            decorSetView.setProgressBar.UpdateMaxValue(0, decorSetItems.Length);
            decorSetView.setProgressBar.UpdateValue(0, curUnlockedCount);
        }

        //! Clear internal state.
        public static void OnUnload(DecorSetView decorSetView) {
            decorSetView.DecorSetItems.Clear();
        }

        //! Initializes the decor set items.
        private static void InitializeDecorSetItems(
                TravellersCafe.Core.CoreGame game, DecorSetView decorSetView, DecorSetItem[] decorSetItems, bool showUnlockedIocn) {
            foreach (var decorSetItem in decorSetItems) {
                // Each member's slot is mapped to its Decor placement id. The member is skipped
                // when the view has no point with that id.
                var decorSlotId = DecorSlotData.GetDecorSlotByTemplateId(decorSetItem.decorSlotId).GetPlacementIdByType(PlacementType.Decor);
                var placementPoint = GetPlacementPoint(decorSetView, decorSlotId);
                if (placementPoint == null) continue;
                var decorSetItemView = DecorData.GetDecorById(decorSetItem.decorId).decorSetPrefab.Instantiate<DecorSetItemView>();
                decorSetItemView.transform.SetParent(placementPoint.transform, false);
                decorSetView.DecorSetItems.Add(decorSetItemView);
                var isUnlocked = game.IsDecorUnlocked(decorSetItem.decorId);
                // The unlocked icon needs both the caller's flag and an unlocked decor.
                decorSetItemView.unlockedIcon.SetActive(showUnlockedIocn && isUnlocked);
                foreach (var colorOverride in decorSetItemView.lockedColorOverrides) {
                    // Locked items get the override color, and the image is mirrored when the
                    // item's facing differs from the point's facing.
                    colorOverride.enableOverrideColor = !isUnlocked;
                    colorOverride.GetComponent<UIImage>().flipX = (decorSetItemView.isFaceRight != placementPoint.isFaceRight);
                }
            }
        }

        /// <summary>
        /// Returns the first point with a matching id, or null.
        /// </summary>
        private static PlacementPoint GetPlacementPoint(DecorSetView decorSetView, string placementId) {
            foreach (var point in decorSetView.placementPoints) {
                if (point.placementId == placementId) {
                    return point;
                }
            }
            return null;
        }
    }
}
