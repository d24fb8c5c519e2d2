using I2.Loc;
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class AlertRoomViewController
    {
        const string State_BakeryHideLock = "BakeryHideLock";
        const string State_CampHideLock = "CampHideLock";
        const string State_SanctuaryHideLock = "SanctuaryHideLock";
        const string State_BakeryTips = "BakeryTips";
        const string State_BakeryCanBake = "BakeryCanBake";
        const string State_CampAdmission = "CampAdmission";
        const string State_CampClaimShovel = "CampClaimShovel";
        const string State_SanctuaryHatchEgg = "SanctuaryHatchEgg";
        const string State_SanctuaryUpgradeFairy = "SanctuaryUpgradeFairy";
        const string State_SanctuaryHarvestGrowItem = "SanctuaryHarvestGrowItem";
        const string State_SanctuaryClaimCraftItem = "SanctuaryClaimCraftItem";

        #region Generic
        public static SkyAssetPrefab genericAlertPrefab = new SkyAssetPrefab(AssetLoadType.Assetbundle, "alerts/prefabs", "Alert_RoomGeneric");
        public static SkyAssetPrefab roomLockedPrefab = new SkyAssetPrefab(AssetLoadType.Assetbundle, "alerts/prefabs", "Alert_RoomLocked");
        public static SkyAssetPrefab roomHaveCompletedPrefab = new SkyAssetPrefab(AssetLoadType.Assetbundle, "alerts/prefabs", "Alert_RoomHaveCompleted");
        #endregion

        #region Bakery  
        static SkyAssetPrefab bakeryFlourTipsPrefab = null;
        static SkyAssetPrefab bakeryBakePrefab = null;
        #endregion

        #region Camp  
        static SkyAssetPrefab campAdmitTentPrefab = null;
        static SkyAssetPrefab campClaimShovelPrefab = null;
        #endregion

        #region Sanctuary  
        static SkyAssetPrefab sanctuaryFairyPrefab = null;
        #endregion

        #region Methods

        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, AlertView alertView)
        {
            AlertRoomView alertRoomView = alertView as AlertRoomView;
            if (game.CurRoomId != alertRoomView.curRoomId)
            {
                UpdateRoomStatus(game, gameView, alertRoomView, alertRoomView.curRoomId); // Last room update last time
                alertRoomView.curRoomId = game.CurRoomId;
                OnRoomChanged(game, gameView, alertRoomView, alertRoomView.curRoomId); // Current room because we are entering
            }

            UpdateRoomStatus(game, gameView, alertRoomView, game.CurRoomId);
        }

        static void UpdateRoomStatus(CoreGame game, CoreGameView gameView, AlertRoomView alertRoomView, string roomId)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            if (roomId == settings.bakeryRoomId)
            {
                alertRoomView.SetState(State_BakeryCanBake, IsBakeryCanBakeBread(game));
            }
        }

        static void OnRoomChanged(CoreGame game, CoreGameView gameView, AlertRoomView alertRoomView, string roomId)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            if (roomId == settings.bakeryRoomId)
            {
                alertRoomView.SetState(State_BakeryHideLock, true);
            }
            else if (roomId == settings.campRoomId)
            {
                alertRoomView.SetState(State_CampHideLock, true);
            }
            else if (roomId == settings.sanctuaryRoomId)
            {
                alertRoomView.SetState(State_SanctuaryHideLock, true);
            }
        }

        public static bool IsShowAlert(CoreGame game, CoreGameView gameView, AlertView alertView)
        {
            return GetAlertPrefab(game, gameView, alertView) != null;
        }

        public static void ShowAlert(CoreGame game, CoreGameView gameView, AlertView alertView)
        {
            AlertRoomView alertRoomView = alertView as AlertRoomView;

            if (alertRoomView.anchorAlert != null)
            {
                SkyAssetPrefab alertAssetPrefab = GetAlertPrefab(game, gameView, alertView);
                if (alertAssetPrefab != alertRoomView.anchorAlert.prefab)
                {
                    alertRoomView.anchorAlert.SetPrefab(alertAssetPrefab);
                    alertRoomView.anchorAlert.AddChild();
                }
            }

            switch (alertRoomView.roomDir)
            {
                case RoomData.RoomDir.L:
                    alertRoomView.transform.localScale = new Vector3(1, 1, 1);
                    break;

                case RoomData.RoomDir.R:
                    alertRoomView.transform.localScale = new Vector3(-1, 1, 1);
                    break;

                case RoomData.RoomDir.B:
                    alertRoomView.transform.localScale = new Vector3(1, -1, 1);
                    break;

                case RoomData.RoomDir.T:
                    alertRoomView.transform.localScale = new Vector3(1, 1, 1);
                    break;
            }
        }

        public static void HideAlert(CoreGame game, CoreGameView gameView, AlertView alertView)
        {
            AlertRoomView alertRoomView = alertView as AlertRoomView;
            if (alertRoomView.anchorAlert != null)
            {
                alertRoomView.anchorAlert.Unload();
                alertRoomView.anchorAlert.SetPrefab(null);
            }
        }

        static SkyAssetPrefab GetAlertPrefab(CoreGame game, CoreGameView gameView, AlertView alertView)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            AlertRoomView alertRoomView = alertView as AlertRoomView;

            string foundRoomTemplateId = RoomData.GetRoomByTemplateId(game.CurRoomId).GetRoomTemplateIdByScrollDirection(alertRoomView.roomDir);
            while (!string.IsNullOrEmpty(foundRoomTemplateId))
            {
                if (!game.IsRoomUnlocked(foundRoomTemplateId))
                {
                    if (game.IsCanUnlockRoom(foundRoomTemplateId))
                    {
                        // Show alert generic
                        return genericAlertPrefab;
                    }
                    else
                    {
#if UNITY_EDITOR
                        if (Application.isPlaying)
                        {
#endif
                            if (game.liveEventManager.liveEventSeasonData?.IsActive() ?? false)
                            {
                                SkyLiveEventController controller = SkyLiveEventController.GetControllerByEventType(game.liveEventManager.liveEventSeasonData.eventType);
                                SkyAssetPrefab alertAssetPrefab = controller.GetRoomAlertPrefab(game, gameView, foundRoomTemplateId);
                                if (alertAssetPrefab != null)
                                {
                                    return alertAssetPrefab;
                                }
                            }
#if UNITY_EDITOR
                        }
#endif

                        if (foundRoomTemplateId == settings.bakeryRoomId)
                        {
                            if (!game.IsRoomUnlocked(foundRoomTemplateId))
                            {
                                // Show alert locked
                                if (!alertRoomView.GetState(State_BakeryHideLock)) return roomLockedPrefab;
                            }
                        }
                        else if (foundRoomTemplateId == settings.campRoomId)
                        {
                            if (!game.IsRoomUnlocked(foundRoomTemplateId))
                            {
                                // Show alert locked
                                if (!alertRoomView.GetState(State_CampHideLock)) return roomLockedPrefab;
                            }
                        }
                        else if (foundRoomTemplateId == settings.sanctuaryRoomId)
                        {
                            if (!game.IsRoomUnlocked(foundRoomTemplateId))
                            {
                                // Show alert locked
                                if (!alertRoomView.GetState(State_SanctuaryHideLock)) return roomLockedPrefab;
                            }
                        }
                    }
                }
                else
                {
                    // IMPORTANT: Because we are also checking the has completed alert state,
                    // if this returns non-null we must show regardless of has completed alert state
#if UNITY_EDITOR
                    if (Application.isPlaying)
                    {
#endif
                        if (game.liveEventManager.liveEventSeasonData?.IsActive() ?? false)
                        {
                            SkyLiveEventController controller = SkyLiveEventController.GetControllerByEventType(game.liveEventManager.liveEventSeasonData.eventType);
                            SkyAssetPrefab alertAssetPrefab = controller.GetRoomAlertPrefab(game, gameView, foundRoomTemplateId);
                            if (alertAssetPrefab != null)
                            {
                                return alertAssetPrefab;
                            }
                        }
#if UNITY_EDITOR
                    }
#endif

                    if (foundRoomTemplateId == settings.bakeryRoomId)
                    {
                        SkyAssetPrefab alertAssetPrefab = GetAlertPrefabNotDismissed_Bakery(game, alertView);
                        if (alertAssetPrefab != null)
                        {
                            return alertAssetPrefab;
                        }
                    }
                    else if (foundRoomTemplateId == settings.campRoomId)
                    {
                        SkyAssetPrefab alertAssetPrefab = GetAlertPrefabNotDismissed_Camp(game, alertView);
                        if (alertAssetPrefab != null)
                        {
                            return alertAssetPrefab;
                        }
                    }
                    else if (foundRoomTemplateId == settings.sanctuaryRoomId)
                    {
                        SkyAssetPrefab alertAssetPrefab = GetAlertPrefabNotDismissed_Sanctuary(game, alertView);
                        if (alertAssetPrefab != null)
                        {
                            return alertAssetPrefab;
                        }
                    }
                }

                foundRoomTemplateId = RoomData.GetRoomByTemplateId(foundRoomTemplateId).GetRoomTemplateIdByScrollDirection(alertRoomView.roomDir);
            }

            return null;
        }

        #region Room Bakery

        static bool IsBakeryTipsMaxed(CoreGame game)
        {
            long tipValue = game.GetTotalTips(SpecType.Room);
            long maxValue = game.CountPerkValue(SpecType.PerkMaxTips).RoundToLong();
            return maxValue > 0 && tipValue >= maxValue;
        }

        static bool IsBakeryCanBakeBread(CoreGame game)
        {
            LootData.Chest bakeCost = game.GetBakeCost();
            return bakeCost.dropCount.RoundToInt() > 0 && game.IsHaveEnough(bakeCost);
        }

        private static SkyAssetPrefab GetAlertPrefabNotDismissed_Bakery(CoreGame game, AlertView alertView)
        {
            AlertRoomView alertRoomView = alertView as AlertRoomView;
            if (IsBakeryTipsMaxed(game) && !alertRoomView.GetState(State_BakeryTips))
            {
                return bakeryFlourTipsPrefab ?? (bakeryFlourTipsPrefab = new SkyAssetPrefab(AssetLoadType.Assetbundle, "alerts/prefabs", "Alert_BakeryFlourTips"));
            }
            else if (IsBakeryCanBakeBread(game) && !alertRoomView.GetState(State_BakeryCanBake))
            {
                return bakeryBakePrefab ?? (bakeryBakePrefab = new SkyAssetPrefab(AssetLoadType.Assetbundle, "alerts/prefabs", "Alert_BakeryBake"));
            }
            return null;
        }
        #endregion

        #region Room Camp

        private static SkyAssetPrefab GetAlertPrefabNotDismissed_Camp(CoreGame game, AlertView alertView)
        {
            AlertRoomView alertRoomView = alertView as AlertRoomView;
            if (IsCampNeedToAdmit(game) && !alertRoomView.GetState(State_CampAdmission))
            {
                return campAdmitTentPrefab ?? (campAdmitTentPrefab = new SkyAssetPrefab(AssetLoadType.Assetbundle, "alerts/prefabs", "Alert_CampAdmitTent"));
            }
            if (IsCampClaimShovel(game) && !alertRoomView.GetState(State_CampClaimShovel))
            {
                return campClaimShovelPrefab ?? (campClaimShovelPrefab = new SkyAssetPrefab(AssetLoadType.Assetbundle, "alerts/prefabs", "Alert_CampClaimShovel"));
            }
            return null;
        }
        static bool IsCampNeedToAdmit(CoreGame game)
        {
            foreach (Unit unit in game.GetRoomByTemplateId(CoreGameSettings.GetSettings().campRoomId).GetAllUnits())
            {
                if (unit.unitState != null && unit.unitState is UnitStateCampWaitAtTent)
                {
                    return true;
                }
            }
            return false;
        }

        static bool IsCampClaimShovel(CoreGame game)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            foreach (Unit unit in game.GetRoomByTemplateId(settings.campRoomId).GetAllUnits())
            {
                if (unit.unitState != null && unit.unitState is UnitStateCampWaitToPay)
                {
                    return true;
                }
            }
            if (game.staffManager.Get(settings.staffIcebreakerTemplateId) != null)
            {
                Unit unit = game.GetUnitByTemplateId(settings.staffIcebreakerTemplateId);
                if (unit?.unitState != null && unit?.unitState is UnitStateIcebreakerWaitToPay)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Room Sanctuary

        private static SkyAssetPrefab GetAlertPrefabNotDismissed_Sanctuary(CoreGame game, AlertView alertView)
        {
            AlertRoomView alertRoomView = alertView as AlertRoomView;
            if (IsSanctuaryCanHatchEgg(game) && !alertRoomView.GetState(State_SanctuaryHatchEgg))
            {
                return genericAlertPrefab;
            }
            if (IsSanctuaryCanUpgradeFairy(game) && !alertRoomView.GetState(State_SanctuaryUpgradeFairy))
            {
                return sanctuaryFairyPrefab ?? (sanctuaryFairyPrefab = new SkyAssetPrefab(AssetLoadType.Assetbundle, "alerts/prefabs", "Alert_SanctuaryUpgradeFairy"));
            }
            if (IsSanctuaryCanHarvestGrowItem(game) && !alertRoomView.GetState(State_SanctuaryHarvestGrowItem))
            {
                return roomHaveCompletedPrefab;
            }
            if (IsSanctuaryCanClaimCraftItem(game) && !alertRoomView.GetState(State_SanctuaryClaimCraftItem))
            {
                return roomHaveCompletedPrefab;
            }
            return null;
        }

        static bool IsSanctuaryCanHatchEgg(CoreGame game)
        {
            return game.IsHaveHatchableEgg();
        }

        static bool IsSanctuaryCanUpgradeFairy(CoreGame game)
        {
            return game.IsFairyAlertCached();
        }

        static bool IsSanctuaryCanHarvestGrowItem(CoreGame game)
        {
            return game.IsCanHarvestCached();
        }

        static bool IsSanctuaryCanClaimCraftItem(CoreGame game)
        {
            return game.IsCanClaimItemCached();
        }

        #endregion

        #endregion
    }
}
