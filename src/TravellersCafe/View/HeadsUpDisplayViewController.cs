/*
 * Keeps the heads-up display in step with the game: OnInitialize hands the game and view to each
 * HUD button and resource view, then a per-frame OnUpdate and a slower OnUpdateFourFPS pass
 * refresh notifications, buttons and alert badges. The upgrade alert needs a scan over rooms and
 * decor, so OnUpdate only runs it when a countdown on the upgrade button runs out, and the
 * model-event handlers reset that countdown. State that must last between calls sits on the views:
 * NextAlertUpdateTime, DelayUpdateCount and alertCachedCrewBreadCount. Hidden resource receivers
 * are created, registered, unregistered and destroyed per SpecType on request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace Miraren.TravellersCafe.View
{
    public static class HeadsUpDisplayViewController
    {
        /// <summary>
        /// Each named button is initialized directly, while null entries in resourceViews are
        /// skipped; the guided-task button gets the quest manager's guided task, or null when
        /// questManager is null.
        /// </summary>
        public static void OnInitialize(
            CoreGameView gameView,
            CoreGame game,
            HeadsUpDisplaySubView hudView)
        {
            hudView.promoteButton.Initialize(gameView, game);
            hudView.upgradeButton.Initialize(gameView, game);
            hudView.staffManageButton.Initialize(gameView, game);
            hudView.guestManageButton.Initialize(gameView, game);
            hudView.guidedTaskButton.Initialize(gameView, game, game.questManager?.guidedTask);
            hudView.battlePassButton.Initialize(gameView, game);
            hudView.storeButton.Initialize(gameView, game);

            foreach (UIResourceView uiResourceView in hudView.resourceViews)
            {
                uiResourceView?.Initialize(game, gameView);
            }

        }
        
        public static void Display(HeadsUpDisplaySubView hudView)
        {
            // Needs an Animator on the HUD object whose controller has a Display trigger; Hide
            // below does the same with a Hide trigger.
            hudView.GetComponent<Animator>().SetTrigger("Display");
        }
        
        public static void Hide(HeadsUpDisplaySubView hudView)
        {
            hudView.GetComponent<Animator>().SetTrigger("Hide");
        }

        /// <summary>
        /// Runs each frame: snapshots the bread count while staff screens are open, ticks whichever
        /// notification anchors hold a child, and counts down the upgrade-alert timer.
        /// </summary>
        public static void OnUpdate(
            CoreGameView gameView,
            CoreGame game,
            HeadsUpDisplaySubView hudView,
            float deltaTime)
        {
            //Staff/Upgrade Alert Update
            if (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null)
            {
                // While the staff manage or staff info overlay is frontmost, the current bread
                // count is stored every frame, so IsCanFeedCrew only turns true for bread gained
                // after those screens were last open; e.g. closing them at 3 breads and later
                // reaching 4 lights the feed badge.
                if (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is StaffManageView ||
                    MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is StaffInfoView)
                {
                    hudView.alertCachedCrewBreadCount = game.CountBreads();
                }
            }

            //Notifications
            if (hudView.anchorOfferPopupNotify.hasChild)
            {
                hudView.anchorOfferPopupNotify.GetChild<HudNotificationView>().OnUpdate(game,gameView,deltaTime);
            }
            
            if (hudView.anchorLiveEventNotify.hasChild)
            {
                hudView.anchorLiveEventNotify.GetChild<HudNotificationView>().OnUpdate(game,gameView,deltaTime);
            }
            
            if (hudView.anchorBuffNotify.hasChild)
            {
                hudView.anchorBuffNotify.GetChild<HudNotificationView>().OnUpdate(game,gameView,deltaTime);
            }
            
            if (hudView.anchorNotification.hasChild)
            {
                hudView.anchorNotification.GetChild<HudNotificationView>().OnUpdate(game,gameView,deltaTime);
            }
            
            // When the countdown reaches zero the upgrade scan runs; if it returns false because
            // an overlay is in front, the timer stays at or below zero and the scan is retried
            // every frame until the overlays are gone.
            hudView.upgradeButton.NextAlertUpdateTime -= deltaTime;
            if (hudView.upgradeButton.NextAlertUpdateTime <= 0f)
            {
                if (UpdateUpgradeAlert(gameView, game, hudView, false))
                {
                    // A finished scan parks the timer at float.MaxValue so no further scans run
                    // until an event resets it, and clears the postpone count used by
                    // OnModelEventResourceUpdated.
                    hudView.upgradeButton.NextAlertUpdateTime = float.MaxValue;
                    hudView.upgradeButton.DelayUpdateCount = 0;
                }
            }
        }
        
        /// <summary>
        /// Slower refresh pass: buttons are forwarded only when assigned, notifications update
        /// their timers, and the store and crew badges are recomputed from current game state each
        /// time.
        /// </summary>
        public static void OnUpdateFourFPS(
            CoreGameView gameView,
            CoreGame game,
            HeadsUpDisplaySubView hudView)
        {
            if (hudView.promoteButton != null)
            {
                PromoteButtonViewController.OnUpdateFourFPS(gameView, game, hudView.promoteButton);
            }
            
            if (hudView.staffManageButton != null)
            {
                StaffManageButtonViewController.OnUpdateFourFPS(gameView, game, hudView.staffManageButton);
            }

            if (hudView.battlePassButton != null)
            {
                BattlePassButtonViewController.OnUpdateFourFPS(game,gameView,hudView.battlePassButton);
            }
            
            //Notifications
            if (hudView.anchorOfferPopupNotify.hasChild)
            {
                hudView.anchorOfferPopupNotify.GetChild<HudNotificationView>().OnUpdateFourFPS(game,gameView);
            }
            
            if (hudView.anchorLiveEventNotify.hasChild)
            {
                hudView.anchorLiveEventNotify.GetChild<HudNotificationView>().OnUpdateFourFPS(game,gameView);
            }
            
            if (hudView.anchorBuffNotify.hasChild)
            {
                hudView.anchorBuffNotify.GetChild<HudNotificationView>().OnUpdateFourFPS(game,gameView);
            }
            
            if (hudView.anchorNotification.hasChild)
            {
                hudView.anchorNotification.GetChild<HudNotificationView>().OnUpdateFourFPS(game,gameView);
            }
            
            //Store Alert Update
            {
                UpdateStoreAlert(gameView, game, hudView);
            }

            //Crew Alert Update
            {
                UpdateCrewAlerts(gameView, game, hudView);
            }
        }

        /// <summary>
        /// Resource changes debounce the upgrade scan: each one restarts a 0.75 s countdown, so a
        /// steady stream of changes keeps pushing the scan back, but only six times; after the
        /// sixth postponement further changes leave the countdown alone. E.g. changes every 0.5 s
        /// restart it six times, then it fires 0.75 s after the sixth.
        /// </summary>
        public static void OnModelEventResourceUpdated(
            CoreGameView gameView,
            CoreGame game,
            HeadsUpDisplaySubView hudView,
            ModelEventResourceUpdatedData eventData)
        {
            hudView.promoteButton?.OnModelEventResourceUpdated(eventData);

            //Update Upgrade Alert
            if (hudView.upgradeButton.DelayUpdateCount < 6)
            {
                // The count is cleared only when a scan completes in OnUpdate.
                hudView.upgradeButton.DelayUpdateCount++;
                hudView.upgradeButton.NextAlertUpdateTime = 0.75f;
            }
        }

        /// <summary>
        /// Decor shard changes bypass the debounce: a zero timer makes the next OnUpdate run the
        /// scan at once.
        /// </summary>
        public static void OnModelEventDecorShardUpdated(
            CoreGameView gameView,
            CoreGame game,
            HeadsUpDisplaySubView hudView,
            ModelEventDecorShardUpdatedData eventData)
        {
            //Update Upgrade Alert
            hudView.upgradeButton.NextAlertUpdateTime = 0f;
        }
        
        /// <summary>
        /// Like shard updates, a decor unlock schedules the upgrade scan for the very next OnUpdate
        /// frame.
        /// </summary>
        public static void OnModelEventDecorUnlocked(
            CoreGameView gameView,
            CoreGame game,
            HeadsUpDisplaySubView hudView,
            ModelEventDecorUnlockedData eventData)
        {
            //Update Upgrade Alert
            hudView.upgradeButton.NextAlertUpdateTime = 0f;
        }

        /// <summary>
        /// Does nothing while any overlay is in front, so the store badges keep their last state.
        /// </summary>
        private static void UpdateStoreAlert(CoreGameView gameView, CoreGame game, HeadsUpDisplaySubView hudView)
        {
            if (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null)
            {
                return;
            }
            
            // New alerts outrank exclamation alerts: the first offer type with a new alert shows
            // the new panel and hides the exclamation badge; only when no type has one does the
            // second loop run, so the two badges are never shown together.
            var allTypes = EnumUtil.GetValues<SkySpecialOfferType>();
            bool isHaveNewAlert = false;
            foreach (SkySpecialOfferType type in allTypes)
            {
                if (StoreOverlayController.IsHaveNewAlertByType(game,gameView,type))
                {
                    isHaveNewAlert = true;
                    break;
                }
            }

            if (isHaveNewAlert)
            {
                hudView.storeButton.anchorNewPanel.AddOrRemoveChild(true);
                hudView.storeButton.anchorAlert.AddOrRemoveChild(false);
                return;
            }

            bool isHaveExclamationAlert = false;
            foreach (SkySpecialOfferType type in allTypes)
            {
                if (StoreOverlayController.IsHaveExclamationAlertByType(game, gameView,type))
                {
                    isHaveExclamationAlert = true;
                    break;
                }
            }
                            
            hudView.storeButton.anchorNewPanel.AddOrRemoveChild(false);
            hudView.storeButton.anchorAlert.AddOrRemoveChild(isHaveExclamationAlert);
        }

        /// <summary>
        /// Returns false only when an overlay is in front, after clearing the badge; otherwise it
        /// sets the badge and returns true, which OnUpdate takes as a completed scan.
        /// </summary>
        private static bool UpdateUpgradeAlert(CoreGameView gameView, CoreGame game, HeadsUpDisplaySubView hudView, bool useCache)
        {
            UIAnchor anchorAlert = hudView.upgradeButton.anchorAlert;

            if (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null)
            {
                if (anchorAlert.hasChild)
                {
                    anchorAlert.RemoveChild();
                }
                return false;
            }
            
            string firstDecorIdCanUnlock = null;
            //try find result
            {
                string[] roomIds = CoreGameSettings.GetSettings().roomIds;
                // Walks rooms in settings order, skipping locked ones, then each upgradeable slot
                // of a room, and stops at the first decor that is shown in the list and passes
                // IsCanUnlockDecor; the loop conditions test firstDecorIdCanUnlock, so the inner
                // break also ends the outer loops.
                for (int r = 0; r < roomIds.Length && firstDecorIdCanUnlock == null; r++)
                {
                    string roomId = roomIds[r];
                    if (game.IsRoomUnlocked(roomId))
                    {
                        string[] decorSlotTemplateIds = RoomData.GetRoomByTemplateId(roomId).decorSlotTemplateIds.ToArray();
                        for (int d = 0; d < decorSlotTemplateIds.Length && firstDecorIdCanUnlock == null; d++)
                        {
                            DecorSlotData decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorSlotTemplateIds[d]);
                            if (decorSlotData.isUpgradeable)
                            {
                                foreach (string decorId in decorSlotData.decorTemplateIds)
                                {
                                    DecorData decorData = DecorData.GetDecorById(decorId);
                                    if (DecorViewUtil.IsShowDecorInList(game, decorId) &&
                                        game.IsCanUnlockDecor(decorId, true, true))
                                    {
                                        firstDecorIdCanUnlock = decorId;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //check is result good
            bool isGood = true;
            // Only that first candidate is tested for affordability: every requirement chest must
            // be held and its costs covered. No candidate, or an unaffordable first one, hides the
            // badge even if a later decor could be bought.
            if (string.IsNullOrEmpty(firstDecorIdCanUnlock))
            {
                isGood = false;
            }
            else
            {
                var decor = DecorData.GetDecorById(firstDecorIdCanUnlock);
                var requirements = decor.requirements;
                if (requirements != null)
                {
                    foreach (var chest in requirements)
                    {
                        if (!game.IsHaveEnough(chest))
                        {
                            isGood = false;
                            break;
                        }
                    }
                }

                isGood = isGood && game.IsHaveEnough(decor.GetCosts(game));
            }

            anchorAlert.AddOrRemoveChild(isGood);
            return true;
        }
        
        /// <summary>
        /// Builds a number from the unlocked rooms: starting at 7, each room in GetAll multiplies
        /// by 7 and unlocked rooms add their template id hash, so both the set of unlocked rooms
        /// and their order matter; with two rooms and only the second unlocked the result is 343
        /// plus that id's hash.
        /// </summary>
        private static int GetUnlockedRoomsHash(CoreGame game)
        {
            int hash = 7;
            foreach (RoomData roomData in RoomData.GetAll())
            {
                hash *= 7;
                if (game.IsRoomUnlocked(roomData.templateId))
                {
                    hash += roomData.templateId.GetHashCode();
                }
            }

            return hash;
        }

        /// <summary>
        /// Badges follow a fixed priority: a hireable crew member, then an upgradable skin, show
        /// the alert badge and hide the feed badge; otherwise feedable bread shows only the feed
        /// badge, and if none applies both are cleared. Unlike the store and upgrade alerts, this
        /// runs even with an overlay in front.
        /// </summary>
        private static void UpdateCrewAlerts(CoreGameView gameView, CoreGame game, HeadsUpDisplaySubView hudView)
        {
            if (IsCanHireCrew(game))
            {
                hudView.staffManageButton.anchorAlert.AddChild();
                hudView.staffManageButton.anchorFeedBread.RemoveChild();
                return;
            }

            if (StaffUtil.IsCanUpgradeSkin(game))
            {
                hudView.staffManageButton.anchorAlert.AddChild();
                hudView.staffManageButton.anchorFeedBread.RemoveChild();
                return;
            }
            
            if (IsCanFeedCrew(game, hudView))
            {
                hudView.staffManageButton.anchorAlert.RemoveChild();
                hudView.staffManageButton.anchorFeedBread.AddChild();
                return;
            }

            hudView.staffManageButton.anchorAlert.RemoveChild();
            hudView.staffManageButton.anchorFeedBread.RemoveChild();
        }

        /// <summary>
        /// True as soon as one staff template from settings is not yet recruited and all its unlock
        /// requirement chests plus its unlock cost are held; recruited staff are skipped and an
        /// empty list gives false.
        /// </summary>
        private static bool IsCanHireCrew(CoreGame game)
        {
            string[] staffIds = CoreGameSettings.GetSettings().staffTemplateIds;
            bool isGood = false;
            for (int i = 0; i < staffIds.Length; i++)
            {
                string staffId = staffIds[i];
                if (game.staffManager.Get(staffId) == null /*not recruited*/)
                {
                    StaffUnitData staffData = UnitData.GetUnitById(staffId) as StaffUnitData;
                    
                    bool isCanHire = true;
                    if (staffData.unlockRequirements != null)
                    {
                        foreach (LootData.Chest chest in staffData.unlockRequirements)
                        {
                            if (!game.IsHaveEnough(chest))
                            {
                                isCanHire = false;
                                break;
                            }
                        }
                    }

                    isCanHire = isCanHire && game.IsHaveEnough(staffData.unlockCost);

                    if (isCanHire)
                    {
                        isGood = true;
                        break;
                    }
                }
            }

            return isGood;
        }

        private static bool IsCanFeedCrew(CoreGame game, HeadsUpDisplaySubView hudView)
        {
            // Compares the live bread count with the snapshot OnUpdate keeps while the staff
            // screens are open: snapshot 3 and 5 now gives true, 3 and 3 gives false.
            return game.CountBreads() > hudView.alertCachedCrewBreadCount;
        }
        
        /// <summary>
        /// Adds at most one hidden receiver per SpecType; if the HUD already has a view for that
        /// type the call does nothing.
        /// </summary>
        public static void AddHiddenResourceView(CoreGame game, CoreGameView gameView, SpecType specType,
            SkyAssetPrefab receiverPrefab = null)
        {
            HeadsUpDisplaySubView hudView = gameView.GetSubView<HeadsUpDisplaySubView>();
            if (hudView.GetResourceViewBySpecType(specType) == null)
            {
                // Without a prefab argument the default hidden-resource receiver is loaded;
                // parenting with worldPositionStays false keeps its local layout under
                // hiddenResourcesParent, and both spec types are set before Initialize so it
                // starts on the right resource.
                UIResourceView uiResourceReceiver = (receiverPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable,
                    "coregame/prefabs", "LootReceiver_Hidden_Resource")).Instantiate<UIResourceView>();
                uiResourceReceiver.transform.SetParent(hudView.hiddenResourcesParent,false);
                uiResourceReceiver.uiResource.specType = specType;
                uiResourceReceiver.lootGainReceiver.specType = specType;
                uiResourceReceiver.Initialize(game, gameView);

                // Registering it lets later lookups by spec type find it, so a repeat call is a
                // no-op and RemoveHiddenResourceView can reach it.
                hudView.RegisterResourceView(uiResourceReceiver);
            }
        }

        /// <summary>
        /// Every view the HUD returns for the spec type is unregistered and its GameObject
        /// destroyed; a null result means there is nothing to remove.
        /// </summary>
        public static void RemoveHiddenResourceView(CoreGame game, CoreGameView gameView, SpecType specType)
        {
            HeadsUpDisplaySubView hudView = gameView.GetSubView<HeadsUpDisplaySubView>();
            IEnumerable<UIResourceView> uiResourceViews = hudView.GetResourceViewsBySpecType(specType);
              
            if (uiResourceViews == null)
            {
                return;
            }

            foreach (var uiResourceView in uiResourceViews)
            {
                hudView.UnregisterResourceView(uiResourceView);
                // Unity destroys the object at the end of the frame, so unregistering first stops
                // same-frame lookups from handing out a view about to disappear.
                UnityEngine.Object.Destroy(uiResourceView.gameObject);
            }
        }
    }
}
