/*
 * Static helpers that views call to build and refresh UI. They open the speed-up and
 * missing-ingredient dialogs, push current counts into heads-up display and overlay resource
 * views, and fill pooled text rows with unlock requirements and bonuses. They also attach world UI
 * under a room's parent, place locators around a unit, and keep TextMeshPro's global fallback
 * sprite list. Resource syncing runs from a chest or spec type down to HandleSyncResourceView,
 * which picks the count source by spec category. Apart from one weak table of locator offsets, the
 * class keeps no state and works through passed objects or singletons such as
 * UIOverlayController.instance and TMP_Settings.
 */
using Miraren.Loot;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.UI.MetaUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Chest = LootData.Chest;

namespace Miraren.TravellersCafe.View
{
    public static class ViewUtil
    {
        /// <summary>
        /// Needs a current EventSystem that carries a SelectiveInputModule; if either is missing,
        /// reading isSelectiveMode throws instead of returning false.
        /// </summary>
        public static bool IsInputLockedByTutorial()
        {
            return EventSystem.current.GetComponent<SelectiveInputModule>().isSelectiveMode;
        }

        /// <summary>
        /// Each call builds a new overlay through CreateOverlay, sets the icon and ad button,
        /// initializes the dialog and opens it, then hands the opened dialog back to the caller.
        /// </summary>
        public static SpeedUpActionDialog OpenSpeedUpActionDialog(CoreGame game, CoreGameView gameView, SkyAssetPrefab iconPrefab,
            DateTimeOffset actionEndAt, bool isCanWatchAds, int secSpeedUpPerAd, Func<Chest> iapCostFunc, Action iapRequestedCallback, Action watchAdsRequestedCallback)
        {
            SkyAssetPrefab dialogAssetPrefab = new SkyAssetPrefab(AssetLoadType.Resources, "ui/shared/prefabs", "SpeedUpActionDialog");
            SpeedUpActionDialog dialog = UIOverlayController.instance.CreateOverlay<SpeedUpActionDialog>(dialogAssetPrefab);

            dialog.anchorIcon.SetPrefab(iconPrefab);
            dialog.anchorIcon.AddChild();

            // The ad button's visibility follows isCanWatchAds, and its label is only filled in
            // when the button is shown.
            dialog.watchAdsButton.gameObject.SetActive(isCanWatchAds);
            if (isCanWatchAds)
            {
                // Seconds per ad become a formatted span; for example, 300 becomes a five-minute
                // TimeSpan in PrettyTimeFull form, which is inserted as the first parameter of the
                // localized description.
                string sec = TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(secSpeedUpPerAd), TimeUtil.TimeSpanFormat.PrettyTimeFull);
                dialog.watchAdsButton.buttonText.SetText((string)new StringParamLoc(I2.Loc.ScriptLocalization.Common.SpeedUpDesc, new object[] { sec }));
            }

            // Initialize runs after the button text is set and before Open, so the dialog is
            // configured before it is shown.
            dialog.Initialize(game, gameView, actionEndAt, iapCostFunc, iapRequestedCallback, watchAdsRequestedCallback);

            dialog.Open();

            return dialog;
        }

        public static SanctuaryMissingIngredientsDialog OpenMissingIngredientsDialog(CoreGame game, CoreGameView gameView,
            MissingItemResult missingItemResult)
        {
            SkyAssetPrefab dialogAssetPrefab = new SkyAssetPrefab(AssetLoadType.Resources, "sanctuary/prefabs",
                "SanctuaryMissingIngredientsDialog");
            // Unlike the speed-up dialog, this uses CreateOrOpenOverlay and never calls Open;
            // whatever overlay comes back is initialized with the given result and returned.
            SanctuaryMissingIngredientsDialog dialog = UIOverlayController.instance.CreateOrOpenOverlay<SanctuaryMissingIngredientsDialog>(dialogAssetPrefab);

            dialog.Initialize(game, gameView, missingItemResult);

            return dialog;
        }

        /// <summary>
        /// A null chest does nothing. Otherwise only its spec type is used, so two chests of the
        /// same type refresh the same views.
        /// </summary>
        public static void SyncAllResourceViewsByChest(CoreGame game, CoreGameView gameView, Chest chest)
        {
            if (chest == null)
            {
                return;
            }

            SyncAllResourceViewsBySpecType(game, gameView, chest.specType);
        }

        /// <summary>
        /// Refreshes once per chest, so duplicate spec types repeat the same refresh. A null
        /// collection is ignored, but a null element throws when its specType is read.
        /// </summary>
        public static void SyncAllResourceViewsByChests(CoreGame game, CoreGameView gameView, IEnumerable<Chest> chests)
        {
            if (chests == null)
            {
                return;
            }

            foreach (var chest in chests)
            {
                SyncAllResourceViewsBySpecType(game, gameView, chest.specType);
            }
        }

        /// <summary>
        /// Works in two passes. First, each HUD resource view for this spec type gets its count
        /// recomputed here. Then each opened overlay's resources sub-view refreshes itself through
        /// RefreshResource.
        /// </summary>
        public static void SyncAllResourceViewsBySpecType(CoreGame game, CoreGameView gameView, SpecType specType)
        {
            IEnumerable<UIResourceView> resourceViewArr = gameView.GetSubView<HeadsUpDisplaySubView>().GetResourceViewsBySpecType(specType);
            if (resourceViewArr != null)
            {
                foreach (UIResourceView resourceView in resourceViewArr)
                {
                    HandleSyncResourceView(gameView, game, resourceView, specType);
                }
            }

            var overlayArr = UIOverlayController.instance.GetAllOpenedOverlays();
            foreach (UIOverlay overlay in overlayArr)
            {
                // A pooled list avoids allocating once per overlay. GetComponents clears and
                // refills it, and it is returned to the pool after each overlay, so it must not be
                // kept past the release.
                List<UIOverlaySubView> subViewList = ListPool<UIOverlaySubView>.Get();
                overlay.GetComponents(subViewList);
                foreach (UIOverlaySubView subView in subViewList)
                {
                    // Sub-views of other types are skipped, and a resources sub-view without a
                    // list is skipped by the null-conditional call.
                    if (subView is UIOverlayResourcesSubView)
                    {
                        (subView as UIOverlayResourcesSubView).resourceViewList?.RefreshResource(game, gameView, specType);
                    }
                }

                ListPool<UIOverlaySubView>.Release(subViewList);
            }
        }

        /// <summary>
        /// Chooses the count source in a fixed order: resource or inventory counts first, then
        /// live-event token counts, and any other spec type falls back to its perk value rounded to
        /// a whole number.
        /// </summary>
        private static void HandleSyncResourceView(CoreGameView gameView, CoreGame game, UIResourceView resourceView, SpecType specType)
        {
            long finalCount = 0;
            if (specType.IsResource() || specType.IsInventory())
            {
                finalCount = game.GetResourceCount(specType);
            }
            else if (specType.IsEventToken())
            {
                finalCount = game.liveEventManager.GetTokenCount(specType);
            }
            else
            {
                finalCount = game.CountPerkValue(specType).RoundToInt();
            }
            // The count is sent together with the current server time; a null view is tolerated
            // and simply not updated.
            resourceView?.UpdateResource(finalCount, ServerTimeSubManager.serverTimeUtc);
        }

        /// <summary>
        /// Every pooled row is released first, so rows from an earlier call vanish even when the
        /// new requirements are null. After that, one row is taken per requirement that is not yet
        /// met; for example, three requirements with one met give two rows. Null requirements get
        /// no row.
        /// </summary>
        public static void DisplayUnlockRequirements(CoreGame game, IEnumerable<Chest> unlockRequirements, UIObjectPool reqTextPool)
        {
            if (reqTextPool != null)
            {
                reqTextPool.ReleaseAll();

                if (unlockRequirements != null)
                {
                    foreach (Chest unlockRequirement in unlockRequirements)
                    {
                        if (unlockRequirement != null && game.IsUnlockRequirementMet(unlockRequirement) == false)
                        {
                            UIDescriptionView reqText = reqTextPool.Get<UIDescriptionView>();
                            HandleDisplayUnlockRequirement(game, unlockRequirement, reqText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-requirement form with the same rules: the pool is cleared, then at most one row
        /// is shown, and only if the requirement is unmet.
        /// </summary>
        public static void DisplayUnlockRequirements(CoreGame game, Chest unlockRequirement, UIObjectPool reqTextPool)
        {
            if (reqTextPool != null)
            {
                reqTextPool.ReleaseAll();

                if (unlockRequirement != null && game.IsUnlockRequirementMet(unlockRequirement) == false)
                {
                    UIDescriptionView reqText = reqTextPool.Get<UIDescriptionView>();
                    HandleDisplayUnlockRequirement(game, unlockRequirement, reqText);
                }
            }
        }

        /// <summary>
        /// If the requirement string is null or empty, the row already taken from the pool keeps
        /// whatever text it had.
        /// </summary>
        private static void HandleDisplayUnlockRequirement(CoreGame game, Chest unlockRequirement, UIDescriptionView reqText)
        {
            if (unlockRequirement != null && reqText != null)
            {
                string reqString = unlockRequirement.GetUnlockRequirementString();
                if (string.IsNullOrEmpty(reqString) == false)
                {
                    reqText.descText?.SetText(reqString);
                }
            }
        }

        /// <summary>
        /// Unlike requirements, bonuses have no met check: every non-null bonus gets a row after
        /// the pool is cleared.
        /// </summary>
        public static void DisplayUnlockBonuses(CoreGame game, IEnumerable<Chest> unlockBonus, UIObjectPool bonusTextPool)
        {
            if (bonusTextPool != null)
            {
                bonusTextPool.ReleaseAll();

                if (unlockBonus != null)
                {
                    foreach (Chest unlockBonus1 in unlockBonus)
                    {
                        if (unlockBonus1 != null)
                        {
                            UIDescriptionView bonusText = bonusTextPool.Get<UIDescriptionView>();
                            HandleDisplayUnlockBonuses(game, unlockBonus1, bonusText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-bonus form: the pool is cleared, then one row is taken unless the bonus is null.
        /// </summary>
        public static void DisplayUnlockBonus(CoreGame game, Chest unlockBonus, UIObjectPool bonusTextPool)
        {
            if (bonusTextPool != null)
            {
                bonusTextPool.ReleaseAll();

                if (unlockBonus != null)
                {
                    UIDescriptionView bonusText = bonusTextPool.Get<UIDescriptionView>();
                    HandleDisplayUnlockBonuses(game, unlockBonus, bonusText);
                }
            }
        }

        /// <summary>
        /// Text comes from ChestExt.GetBonusString; an empty result leaves the pooled row's text as
        /// it was.
        /// </summary>
        private static void HandleDisplayUnlockBonuses(CoreGame game, Chest unlockBonus, UIDescriptionView bonusText)
        {
            if (unlockBonus != null && bonusText != null)
            {
                string bonusString = ChestExt.GetBonusString(unlockBonus);
                if (string.IsNullOrEmpty(bonusString) == false)
                {
                    bonusText.descText?.SetText(bonusString);
                }
            }
        }

        /// <summary>
        /// Returns the same constant vector on every call; nothing here derives it from the scene.
        /// </summary>
        public static Vector2 GetWorldMaxExtent()
        {
            return new Vector2(8.5f, 14.0f);
        }

        #region Instantiate & Remove

        /// <summary>
        /// Checks run in order. An existing instance is returned as is and is not re-attached. A
        /// null prefab or a failed instantiation returns null. Only a newly created object is
        /// parented and positioned through AttachUI.
        /// </summary>
        public static GameObject InstantiateUI(CoreGameView gameView, GameObject instance, SkyAssetPrefab prefab, RoomView roomView, Transform followTransform = null)
        {
            if (instance != null)
            {
                return instance;
            }
            if (prefab == null)
            {
                return null;
            }

            GameObject uiGameObject = prefab.Instantiate();
            if (uiGameObject == null)
            {
                return null;
            }

            AttachUI(gameView, uiGameObject?.transform, roomView, followTransform);
            return uiGameObject;
        }

        /// <summary>
        /// Same flow as the prefab overload, but the object comes from the pool, so RemoveUI will
        /// later send it back to the pool instead of destroying it.
        /// </summary>
        public static GameObject InstantiateUI(CoreGameView gameView, GameObject instance, UIObjectPool objectPool, RoomView roomView, Transform followTransform = null)
        {
            if (instance != null)
            {
                return instance;
            }
            if (objectPool == null)
            {
                return null;
            }

            GameObject uiGameObject = objectPool.Get();
            if (uiGameObject == null)
            {
                return null;
            }

            AttachUI(gameView, uiGameObject?.transform, roomView, followTransform);
            return uiGameObject;
        }

        /// <summary>
        /// Passes the existing instance's GameObject down, so an existing instance comes back
        /// unchanged. A new object returns its T component, which is null if the prefab lacks one.
        /// </summary>
        public static T InstantiateUI<T>(CoreGameView gameView, T instance, SkyAssetPrefab prefab, RoomView roomView, Transform followTransform = null) where T : MonoBehaviour
        {
            GameObject containerGameObject = InstantiateUI(gameView, instance?.gameObject, prefab, roomView, followTransform);
            if (containerGameObject == null)
            {
                return null;
            }

            return containerGameObject.GetComponent<T>();
        }

        /// <summary>
        /// Pool-based generic form; the same rules apply, with the pool in place of the prefab.
        /// </summary>
        public static T InstantiateUI<T>(CoreGameView gameView, T instance, UIObjectPool objectPool, RoomView roomView, Transform followTransform = null) where T : MonoBehaviour
        {
            GameObject containerGameObject = InstantiateUI(gameView, instance?.gameObject, objectPool, roomView, followTransform);
            if (containerGameObject == null)
            {
                return null;
            }

            return containerGameObject.GetComponent<T>();
        }

        /// <summary>
        /// Objects carrying GameObjectPoolChild are released back to their pool; all others are
        /// destroyed, and Unity defers that destruction to the end of the frame.
        /// </summary>
        public static void RemoveUI(GameObject ui)
        {
            if (ui != null)
            {
                GameObjectPoolChild gameObjectPoolChild = ui.GetComponent<GameObjectPoolChild>();
                if (gameObjectPoolChild != null)
                {
                    gameObjectPoolChild.Release();
                }
                else
                {
                    UnityEngine.Object.Destroy(ui);
                }
            }
        }

        /// <summary>
        /// This is a coroutine and only runs when started with StartCoroutine. WaitForSeconds uses
        /// scaled time, so a time scale of zero holds the call back.
        /// </summary>
        public static IEnumerator DelayedCall(float delay, Action call)
        {
            yield return new WaitForSeconds(delay);

            call?.Invoke();
        }

        /// <summary>
        /// The parent is set with worldPositionStays false, so the prefab's local layout is kept
        /// relative to uiParent; a null roomView puts the object at the scene root. With a follow
        /// target, a FollowObject keeps tracking it; without one, the position is copied once.
        /// Without a target, the object keeps its local position.
        /// </summary>
        private static void AttachUI(CoreGameView gameView, Transform uiTransform, RoomView roomView, Transform followTransform = null)
        {
            if (uiTransform != null)
            {
                uiTransform.SetParent(roomView?.uiParent, false);
                FollowObject follow = uiTransform.GetComponent<FollowObject>();
                if (followTransform != null)
                {
                    if (follow != null)
                    {
                        follow.SetTarget(followTransform);
                    }
                    else
                    {
                        uiTransform.transform.position = followTransform.position;
                    }
                }
            }
        }
        #endregion Instantiate & Remove

        #region UnitView locator Position
        /// <summary>
        /// Maps each locator transform to the absolute local x it had on its first horizontal
        /// placement. The weak keys let a collected transform drop its entry, and StrongBox wraps
        /// the float because the table only holds reference-type values.
        /// </summary>
        private static readonly ConditionalWeakTable<Transform, StrongBox<float>> s_locatorBaseX = new ConditionalWeakTable<Transform, StrongBox<float>>();

        /// <summary>
        /// Moves only the world y: the unit's y plus a fraction of its height, scaled for aspect
        /// ratio. For example, a unit at y 2 with height 5, percent 0.8 and scale 1 puts the
        /// locator at 6. X and z stay unchanged.
        /// </summary>
        public static void SetUnitViewLocatorVerticalPos(UnitView unitView, Transform locator, float percent = 0.8f)
        {
            if (unitView == null || locator == null)
            {
                return;
            }

            // 높이 설정
            Vector2 size = unitView.GetSize();
            float scaleY = AspectRatioScale.GetScale(AspectRatioScale.ScaleMode.AspectRatioFit, new Vector2(1536.75f, 2732.0f));
            float posY = unitView.transform.position.y + (size.y) * percent * scaleY;
            locator.position = new Vector3(locator.position.x, posY, locator.position.z);
        }

        public static void SetUnitViewLocatorHorizontalPos(Transform locator, bool isFacingRight)
        {
            if (locator == null)
            {
                return;
            }

            // Uses the same aspect-fit reference size as the vertical placement, so both axes
            // scale alike.
            float scaleX = AspectRatioScale.GetScale(AspectRatioScale.ScaleMode.AspectRatioFit, new Vector2(1536.75f, 2732.0f));
            // Abs keeps the authored distance from the unit and only chooses its side. For
            // example, a localPosition.x of -30 with a scale of 1 becomes +30 when facing right
            // and -30 when facing left. The authored distance is remembered on the first call, so
            // repeated calls apply the scale to that distance only once.
            float baseX = s_locatorBaseX.GetValue(locator, l => new StrongBox<float>(Mathf.Abs(l.localPosition.x))).Value;
            float posX = (isFacingRight ? 1 : -1) * baseX * scaleX;
            locator.localPosition = new Vector3(posX, locator.localPosition.y, locator.localPosition.z);
        }
        #endregion UnitView locator Position

        #region Sprite Asset for Text
        /// <summary>
        /// Uses the loaded asset, loading it if needed, and does nothing if loading fails. It then
        /// scans the global fallback list backward so that RemoveAt does not skip entries, and
        /// matches by hashCode. The scan stops at the first match, so null entries before it stay
        /// in place. The asset is appended only when no match was found, which keeps the list free
        /// of duplicates.
        /// </summary>
        public static void AddTextSpriteAsset(AssetData spriteAsset)
        {
            TMP_SpriteAsset spriteAssetObj = spriteAsset.GetLoadedAsset<TMP_SpriteAsset>();
            if (spriteAssetObj == null)
            {
                spriteAssetObj = spriteAsset.Load<TMP_SpriteAsset>();
            }

            if (spriteAssetObj != null)
            {
                bool isExist = false;
                // Assumes TMP_Settings has a default sprite asset; the fallback list is edited in
                // place and is shared by all text.
                List<TMP_SpriteAsset> fallbackSpriteAssets = TMP_Settings.GetSpriteAsset().fallbackSpriteAssets;
                for (int i = fallbackSpriteAssets.Count - 1; i >= 0; i--)
                {
                    TMP_SpriteAsset spriteAssetItem = fallbackSpriteAssets[i];
                    /* Event에 의해 texture가 이미 삭제 되었을 수 있기 때문에 삭제하고 다시 추가한다. */
                    if (spriteAssetItem == null)
                    {
                        fallbackSpriteAssets.RemoveAt(i);
                    }
                    else if (spriteAssetItem.hashCode == spriteAssetObj.hashCode)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (isExist == false)
                {
                    TMP_Settings.GetSpriteAsset().fallbackSpriteAssets.Add(spriteAssetObj);
                }
            }
        }

        /// <summary>
        /// Never loads the asset: if it is not loaded, nothing is removed. Otherwise the backward
        /// scan removes every entry with a matching hashCode, along with every null entry.
        /// </summary>
        public static void RemoveTextSpriteAsset(AssetData spriteAsset)
        {
            TMP_SpriteAsset spriteAssetObj = spriteAsset.GetLoadedAsset<TMP_SpriteAsset>();
            if (spriteAssetObj != null)
            {
                List<TMP_SpriteAsset> fallbackSpriteAssets = TMP_Settings.GetSpriteAsset().fallbackSpriteAssets;
                for (int i = fallbackSpriteAssets.Count - 1; i >= 0; i--)
                {
                    TMP_SpriteAsset fallbackSpriteAsset = fallbackSpriteAssets[i];
                    if (fallbackSpriteAsset == null ||
                        fallbackSpriteAsset.hashCode == spriteAssetObj.hashCode)
                    {
                        fallbackSpriteAssets.RemoveAt(i);
                    }
                }
            }
        }
        #endregion
    }
}
