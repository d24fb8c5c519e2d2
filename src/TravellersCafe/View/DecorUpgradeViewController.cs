/*
 * Runs the decor upgrade screen: room tabs, a per-room scroller of decor slots, markers on rooms
 * that have something unlockable, and the purchase overlay for a slot. OnInitialize sets each
 * tab's lock state, then picks a room through SetRoom, which calls OnTabChanged to fill
 * roomScroller. CurTabIndex on the view records the loaded tab and prevents reloading the same
 * one. OnUpdateFourFPS rescans the unlocked rooms for decors the player can unlock. If a purchase
 * view opens without a chosen decor, GetDecorToSelect picks one by falling through a series of
 * preferences.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using DG.Tweening;

namespace Miraren.TravellersCafe.View
{
    public static class DecorUpgradeViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, DecorUpgradeView upgradeView, string selectedRoomId, string recommendedDecorSlotId, string recommendedDecorId)
        {
            //tabs
            for (var i = 0; i < upgradeView.roomTemplateIds.Length; i++)
            {
                bool isRoomUnlocked = game.IsRoomUnlocked(upgradeView.roomTemplateIds[i]);
                //lock icon
                upgradeView.lockIcons[i].SetActive(!isRoomUnlocked);
                
                //text
                upgradeView.roomTabBar.GetTabToggle(i).text.gameObject.SetActive(isRoomUnlocked);

                //interactable button
                if (isRoomUnlocked)
                {
                    upgradeView.roomTabBar.EnableTabToggle(i);
                }
                else
                {
                    upgradeView.roomTabBar.DisableTabToggle(i);
                }
            }

            // Tab states are set first so SetRoom works against the current lock state.
            SetRoom(game, gameView, upgradeView, selectedRoomId);
            // Coroutines already on the view are stopped so an earlier routine cannot keep running
            // after a re-initialize.
            upgradeView.StopAllCoroutines();
            upgradeView.StartCoroutine(SetRecommendedDecor(game, upgradeView, recommendedDecorSlotId, recommendedDecorId));
        }
        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, DecorUpgradeView upgradeView)
        {
            // Every call rescans every room's slots.
            CheckAndUpdateUpgradeStatus(game, gameView, upgradeView);
        }

        public static void OnTabChanged(CoreGame game, CoreGameView gameView, DecorUpgradeView upgradeView, int tabIndex, bool isOn, bool isDelayLoad)
        {
            // The room reloads only when the toggle turns on for a tab other than the loaded one;
            // toggle-off events and re-selecting the same tab do nothing.
            if (isOn && upgradeView.CurTabIndex != tabIndex)
            {
                SkyDebug.Log($"[{nameof(DecorUpgradeView)}].{nameof(OnTabChanged)}: {upgradeView.roomTemplateIds[tabIndex]}, delayLoad: {isDelayLoad}",
                    upgradeView);

                var roomView = gameView.GetSubView<RoomsSubView>()?.GetRoomViewByTemplateId(upgradeView.roomTemplateIds[tabIndex]);
                if (roomView?.Room != null)
                {
                    // The last argument is true only on the first load, while CurTabIndex is still
                    // below 0. CurTabIndex changes only after a successful load, so a failed
                    // lookup keeps the previous tab recorded.
                    upgradeView.roomScroller.Initialize(game, roomView?.Room, true, upgradeView.CurTabIndex < 0);
                    upgradeView.CurTabIndex = tabIndex;
                }
                else
                {
                    SkyDebug.LogError($"[{nameof(DecorUpgradeView)}].{nameof(OnTabChanged)}: Invalid room " + upgradeView.roomTemplateIds[tabIndex]);
                }
            }
        }

        /// <summary>
        /// Switches to the room that owns the slot, then lets the scroller move to the slot and
        /// returns the cell it gives back.
        /// </summary>
        public static DecorUpgradeCellView ScrollTo(CoreGame game, CoreGameView gameView, DecorUpgradeView upgradeView, string decorSlotId)
        {
            var decorSlot = game.GetRoomByDecorSlot(decorSlotId);
            SetRoom(game, gameView, upgradeView, decorSlot.templateId);

            return upgradeView.roomScroller.ScrollTo(decorSlotId);
        }

        /// <summary>
        /// Preference order: the first listed decor that is locked and can be unlocked now;
        /// otherwise the first listed locked decor; otherwise the slot's current decor if it is a
        /// player decor; otherwise the first listed decor; otherwise null. Example: with A
        /// unlocked, B locked but affordable, and C locked, it returns B; if B cannot be unlocked
        /// now, the second loop still returns B.
        /// </summary>
        private static string GetDecorToSelect(CoreGame game, string decorSlotId)
        {
            var decorSlot = game.decorSlotsManager.GetDecorSlotById(decorSlotId);
            // A slot without data gives 0, so all three loops are skipped and only the
            // current-decor check can return a value.
            int numDecors = decorSlot.GetDecorSlotData()?.GetNumDecorTemplatesForPlayer() ?? 0;

            //find first ownable decor
            string firstOwnableDecor = null;
            for (int i = 0; i < numDecors; i++)
            {
                string decorTemplateId = decorSlot.GetDecorSlotData().GetDecorTemplateIdForPlayerByIndex(i); 
                if (!DecorViewUtil.IsShowDecorInList(game, decorTemplateId)) continue;
                
                //if can afford, select
                if (!game.IsDecorUnlocked(decorTemplateId) && game.IsCanUnlockDecor(decorTemplateId, true, true))
                {
                    firstOwnableDecor = decorTemplateId;
                    break;
                }
            }
            
            if (!string.IsNullOrEmpty(firstOwnableDecor))
            {
                return firstOwnableDecor;
            }
            
            //else select first locked decor
            firstOwnableDecor = null;
            for (int i = 0; i < numDecors; i++)
            {
                string decorTemplateId = decorSlot.GetDecorSlotData().GetDecorTemplateIdForPlayerByIndex(i);
                
                if (!game.IsDecorUnlocked(decorTemplateId) && DecorViewUtil.IsShowDecorInList(game, decorTemplateId))
                {
                    firstOwnableDecor = decorTemplateId;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(firstOwnableDecor))
            {
                return firstOwnableDecor;
            }
            
            //else select cur decor
            firstOwnableDecor = decorSlot.curDecorId;
            // The current decor is used only if its data exists and is flagged for the player.
            var decorData = DecorData.GetDecorById(firstOwnableDecor);

            if (decorData != null && decorData.isForPlayer)
                return firstOwnableDecor;
            
            //return player decor templates
            for (int i = 0; i < numDecors; i++)
            {
                string decorTemplateId = decorSlot.GetDecorSlotData().GetDecorTemplateIdForPlayerByIndex(i);
                if (DecorViewUtil.IsShowDecorInList(game, decorTemplateId))
                {
                    return decorTemplateId;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the slot id is unknown. It also returns null, without initializing
        /// anything, if the overlay could not be created. A non-empty selectedDecorId is used as
        /// given, without the checks GetDecorToSelect applies.
        /// </summary>
        public static DecorPurchaseView OpenDecorPurchaseView(CoreGame game, CoreGameView gameView, DecorUpgradeView upgradeView, string decorSlotId, string selectedDecorId)
        {
            var decorSlot = game.decorSlotsManager.GetDecorSlotById(decorSlotId);
            if (decorSlot != null)
            {
                DecorPurchaseView decorPurchaseView =
                    UIOverlayController.instance.CreateOverlay<DecorPurchaseView>(upgradeView.purchaseViewPrefab);
                if(decorPurchaseView != null)
                {
                    string decorId = selectedDecorId;
                    if (string.IsNullOrEmpty(decorId))
                    {
                        decorId = GetDecorToSelect(game, decorSlotId);
                    }
                    decorPurchaseView.Initialize(game, gameView, decorSlot, decorId);
                    decorPurchaseView.Open();
                }
                return decorPurchaseView;
            }
            return null;
        }

        #region Util

        /// <summary>
        /// Maps a room id to a tab index. An empty id means the first tab, and an id not found in
        /// roomTemplateIds leaves -1, so nothing changes. The tab is switched only if no tab is
        /// loaded yet or the index differs, and only if the room is unlocked; a null game also
        /// leaves the tab unchanged.
        /// </summary>
        private static void SetRoom(CoreGame game, CoreGameView gameView, DecorUpgradeView upgradeView, string roomId)
        {
            //tab index
            int tabIndex = -1;
            if (upgradeView.roomTabBar.count != 0)
            {
                if (string.IsNullOrEmpty(roomId))
                {
                    tabIndex = 0;
                }
                else
                {
                    for (var i = 0; i < upgradeView.roomTemplateIds.Length; i++)
                    {
                        if (upgradeView.roomTemplateIds[i] == roomId)
                        {
                            tabIndex = i;
                            break;
                        }
                    }
                }

                if (tabIndex >= 0)
                {
                    if (upgradeView.CurTabIndex < 0 || tabIndex != upgradeView.CurTabIndex)
                    {
                        if (game?.IsRoomUnlocked(upgradeView.roomTemplateIds[tabIndex]) == true)
                        {
                            upgradeView.roomTabBar.SetTabDisplay(tabIndex, true);
                            // OnTabChanged is called directly with isOn true to load the room
                            // scroller, instead of waiting for a toggle event.
                            OnTabChanged(game, gameView, upgradeView, tabIndex, true, true);
                        }
                    }
                }
            }
        }
        
        private static IEnumerator SetRecommendedDecor(CoreGame game, DecorUpgradeView upgradeView, string recommendedDecorSlotId, string recommendedDecorId)
        {
            upgradeView.recommendView.gameObject.SetActive(false);
            yield break;

        }
        
        /// <summary>
        /// For each unlocked room, checks its upgradeable slots for any listed decor the player can
        /// unlock now, and adds or removes that room's marker to match. Locked rooms have their
        /// marker removed.
        /// </summary>
        private static void CheckAndUpdateUpgradeStatus(CoreGame game, CoreGameView gameView, DecorUpgradeView upgradeView)
        {
            var roomIds = upgradeView.roomTemplateIds;
            for (var i = 0; i < roomIds.Length; i++)
            {
                string roomId = roomIds[i];
                if (game.IsRoomUnlocked(roomId))
                {
                    bool hasUpgradeable = false;
                    var room = RoomData.GetRoomByTemplateId(roomId);
                    string[] decorSlotTemplateIds = room.decorSlotTemplateIds.ToArray();
                    // The !hasUpgradeable condition stops the slot scan once a match is found; the
                    // inner break only leaves the decor loop.
                    for (int j = 0; j < decorSlotTemplateIds.Length && !hasUpgradeable; j++)
                    {
                        string decorSlotTemplateId = decorSlotTemplateIds[j];
                        var decorSlot = DecorSlotData.GetDecorSlotByTemplateId(decorSlotTemplateId);
                        if (decorSlot.isUpgradeable)
                        {
                            // This walks all of the slot's decorTemplateIds; non-player ids are
                            // filtered out by IsShowDecorInList, which rejects decors not flagged
                            // for the player.
                            string[] decorTemplateIds = decorSlot.decorTemplateIds;
                            foreach (var decorTemplateId in decorTemplateIds)
                            {
                                if (!DecorViewUtil.IsShowDecorInList(game, decorTemplateId)) continue;

                                if (game.IsCanUnlockDecor(decorTemplateId, true, true))
                                {
                                    hasUpgradeable = true;
                                    break;
                                }
                            }
                        }
                    }
                    
                    upgradeView.anchorUpgradeables[i].AddOrRemoveChild(hasUpgradeable);
                }
                else
                {
                    upgradeView.anchorUpgradeables[i].RemoveChild();
                }
            }
        }
        
        #endregion
    }
}
