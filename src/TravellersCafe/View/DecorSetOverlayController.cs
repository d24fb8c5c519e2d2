/*
 * Sets up the decor set overlay. It resolves which room and decor set to show, marks each room tab
 * as locked or open, switches to the resolved room's tab when allowed, then fills the set view and
 * its completion reward. OnTabChanged serves both as the tab callback and as the path OnInitialize
 * uses; it guards CurTabIndex on the overlay.
 */
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View {
    public static class DecorSetOverlayController {
        //! The displayed info will be synced with selected set id if presents, or correct room id or a get decor set
        //! by room id
        public static void OnInitialize(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorSetOverlay overlay, string selectedRoomId, string selectedDecorSetId) {
            var realSelectedRoomId = selectedRoomId;
            var realSelectedDecorSetId = selectedDecorSetId;
            // A given set id wins: the room is taken from that set's data and selectedRoomId is
            // ignored. With no set id, the room's current set is shown.
            if (!string.IsNullOrEmpty(realSelectedDecorSetId)) {
                realSelectedRoomId = Template.DecorSetData.GetDecorSetDataById(realSelectedDecorSetId).roomId;
            } else {
                realSelectedDecorSetId = game.GetCurDecorSetByRoomId(realSelectedRoomId);
            }

            // The tab index is -1 when the tab bar is empty or the room has no tab, and 0 when the
            // room id is empty.
            var toogledTabIndex = GetTabIndexByRoomId(overlay, realSelectedRoomId);


            // Setup TabBar UI states (lock icons, active states)
            for (var i = 0; i < overlay.roomTemplateIds.Length; i++) {
                // roomTemplateIds, lockIcons and the tab bar are indexed together, so lockIcons
                // and the tabs must follow the room order and have at least as many entries as
                // roomTemplateIds.
                var isUnlocked = game.IsRoomUnlocked(overlay.roomTemplateIds[i]);
                overlay.lockIcons[i].SetActive(!isUnlocked);

                overlay.roomTabBar.GetTabToggle(i).text.gameObject.SetActive(isUnlocked);

                if (isUnlocked) {
                    overlay.roomTabBar.EnableTabToggle(i);
                } else {
                    overlay.roomTabBar.DisableTabToggle(i);
                }
            }

            // Handle tab selection logic
            if (toogledTabIndex >= 0) {
                // The tab switches only when none is current or the resolved one differs, and only
                // for an unlocked room.
                if (overlay.CurTabIndex < 0 || toogledTabIndex != overlay.CurTabIndex) {
                    if (game?.IsRoomUnlocked(overlay.roomTemplateIds[toogledTabIndex]) == true) {
                        OnTabChanged(game, gameView, overlay, toogledTabIndex, true);
                    }
                }
            }

            // The set view is filled from the resolved set even when the tab did not switch, for
            // example when the set belongs to a locked room.
            InitializeUI(game, gameView, overlay, realSelectedDecorSetId);
        }

        public static void OnTabChanged(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorSetOverlay overlay, int tabIndex, bool isOn) {
            // CurTabIndex changes only when the room's view exists in RoomsSubView; a missing room
            // view logs an error and keeps the current tab. Turning a toggle off does nothing.
            if (isOn && overlay.CurTabIndex != tabIndex) {
                var room = gameView.GetSubView<RoomsSubView>()?.GetRoomViewByTemplateId(overlay.roomTemplateIds[tabIndex])?.Room;
                if (room != null) {
                    overlay.CurTabIndex = tabIndex;
                } else {
                    SkyDebug.LogError("[DecorSetOverlay].OnTabChanged: Invalid room " + overlay.roomTemplateIds[tabIndex]);
                }
            }
        }

        private static void InitializeUI(Core.CoreGame game, CoreGameView gameView, DecorSetOverlay overlay, string decorSetId) {
            // The room is taken from the set, so the set view prefab always matches the set's
            // room. The set view is told to show unlocked icons.
            var decorSetData = Miraren.TravellersCafe.Template.DecorSetData.GetDecorSetDataById(decorSetId);
            var roomData = Miraren.TravellersCafe.Template.RoomData.GetRoomByTemplateId(decorSetData.roomId);

            overlay.anchorDecorSetView.SetPrefab(roomData.decorSetViewPrefab);
            overlay.anchorDecorSetView.AddOrGetChild<Miraren.TravellersCafe.View.DecorSetView>().Initialize(game, gameView, decorSetId, true);

            // The chest is filled with the set's reward.
            overlay.anchorCompleteReward.AddOrGetChild<Miraren.UI.MetaUI.UIChest>().Initialize(game, gameView, decorSetData.reward, null);
        }

        #region Helper
        private static int GetTabIndexByRoomId(DecorSetOverlay overlay, string roomId) {
            var tabIndex = -1;
            if (overlay.roomTabBar.count == 0) return tabIndex;

            if (string.IsNullOrEmpty(roomId)) {
                // Default to first tab if no room ID is provided
                tabIndex = 0;
            } else {
                for (var i = 0; i < overlay.roomTemplateIds.Length; i++) {
                    if (overlay.roomTemplateIds[i] == roomId) {
                        tabIndex = i;
                        break;
                    }
                }
            }
            return tabIndex;
        }
        #endregion
    }
}
