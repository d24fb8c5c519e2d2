/*
 * Connects the fairy management overlay to its scroller and to a detail view. The overlay creates
 * the detail view the first time a fairy is selected and reuses it afterwards. Unlocking a fairy
 * closes the overlay. Shard and upgrade events refresh only the affected fairy through the
 * scroller.
 */
namespace Miraren.TravellersCafe.View {
    using Miraren.TravellersCafe.EventsData;
    using Miraren.TravellersCafe.Model;
    using Miraren.UI.MetaUI;
    using UnityEngine;

    public static class FairyManageOverlayController {
        public static void OnInitialize(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageOverlay overlay) {
            overlay.scroller.Initialize(game, gameView, overlay);
        }

        public static void OnFocus(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageOverlay overlay) {
            FairyManageScrollerController.OnFocus(game, overlay.scroller);
        }

        public static void OnFairySelected(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageOverlay overlay, string fairyId) {
            // The detail view is created through UIOverlayController once and kept on the overlay.
            // The second check covers a failed creation, in which case nothing opens.
            if(overlay.InfoView == null) {
                overlay.InfoView = global::MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<FairyInfoView>(overlay.fairyInfoViewPrefab, null, true, null);
            }
            if(overlay.InfoView != null) {
                overlay.InfoView.Initialize(game, gameView, fairyId);
                overlay.InfoView.Open();
            }
        }

        /// <summary>
        /// The event data is not read: any fairy unlock closes the overlay.
        /// </summary>
        public static void OnModelEventFairyUnlocked(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageOverlay overlay, ModelEventFairyUnlockedData eventData) {
            overlay.Close();
        }

        public static void OnModelEventFairyShardUpdated(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageOverlay overlay, ModelEventFairyShardUpdatedData eventData) {
            overlay.scroller.OnFairyUpdated(eventData.fairyId);
        }

        public static void OnModelEventFairyUpgraded(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageOverlay overlay, ModelEventFairyUpgradedData eventData) {
            overlay.scroller.OnFairyUpdated(eventData.fairyId);
        }
    }
}
