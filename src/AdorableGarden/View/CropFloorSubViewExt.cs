/*
 * Keeps one crop floor's visuals in step with the garden model. At setup it chooses a floor mask,
 * builds the locked or unlocked overlay, spawns the crop set, sets whether the floor can be
 * selected and links the floor to the lounge floor for flying avatars. Model events call the same
 * helpers again: coin changes refresh the locked overlay, and a floor level-up either rebuilds the
 * floor on first unlock or updates the level label, then applies that level's prop rule. Clicks
 * open an unlock view or, in manual-upgrade mode, hover widgets; these are held on the shared
 * GardenSubView, so each new one replaces the previous one. Prefab descriptors are cached in
 * static fields on first use and shared by every crop floor.
 */
using DG.Tweening;
using Pathfinding;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class CropFloorSubViewExt
    {
        /// <summary>
        /// Created on first use and then reused by all crop floors. CropSetViewPrefab serves
        /// InitializeCrop, and the other three serve the unlock view and the two manual widgets.
        /// </summary>
        static SkyAssetPrefab CropSetViewPrefab;
        static SkyAssetPrefab UnlockViewPrefab;
        static SkyAssetPrefab UnlockHoverWidgetPrefab;
        static SkyAssetPrefab LevelUpWidgetPrefab;
        /// <summary>
        /// Runs every setup step once. OnModelEventFloorLvlUp later reruns the lock display, crop
        /// and interactable steps when the floor unlocks, while the mask and fly links are set only
        /// here.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            InitializeMask(game, gameView, cropFloorView);
            InitializeLockDisplay(game, gameView, cropFloorView);
            InitializeCrop(game, gameView, cropFloorView);

            InitializeInteractable(game, gameView, cropFloorView);
            InitializeFlyConnectors(game, gameView, cropFloorView);
        }

        public static void InitializeFlyConnectors(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            // The crop-floor side reuses an existing link through GetOrAdd, while the lounge side
            // always adds a fresh NodeLink2.
            NodeLink2 cropFloorNodeLink = cropFloorView.FloorView.GetPlacementPoint("PlacementFly").GetOrAddComponent<NodeLink2>();

            // connect the crop floor to living room
            NodeLink2 gardenNodeLink = gameView.GetSubView<GardenSubView>().GardenView.GetFloorView("LoungeFloorDef")
                .GetPlacementPoint("PlacementFly").gameObject.AddComponent<NodeLink2>();

            // Each link points at the other one and both carry the AvatarFly tag, so a path
            // between this floor and the lounge floor exists in both directions for agents allowed
            // that tag.
            cropFloorNodeLink.end = gardenNodeLink.transform;
            cropFloorNodeLink.pathfindingTag = PathfindingTag.FromName("AvatarFly");

            gardenNodeLink.end = cropFloorNodeLink.transform;
            gardenNodeLink.pathfindingTag = PathfindingTag.FromName("AvatarFly");
        }

        public static void InitializeMask(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(cropFloorView.FloorView.GardenTemplateId);
            int floorIndex = gardenTemplate.GetFloorIndex(cropFloorView.FloorId);
            // The top floor has the last index; with 4 floors, index 3 gets the dedicated top mask
            // initialized with its index, and indices 0 to 2 use the floor's own mask.
            bool isTopFloor = floorIndex == gardenTemplate.GetNumFloors() - 1;
            if (!isTopFloor)
            {
                cropFloorView.FloorView.floorMask.gameObject.SetActive(true);
                cropFloorView.topFloorMask.gameObject.SetActive(false);
            }
            else
            {
                cropFloorView.FloorView.floorMask.gameObject.SetActive(false);
                cropFloorView.topFloorMask.gameObject.SetActive(true);
                FloorViewExt.InitializeMask(cropFloorView.topFloorMask, floorIndex);
            }
        }

        public static void OnFloorClick(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            // Locked floors react only when they can be unlocked now. Unlocked floors react only
            // in manual-upgrade mode, so in automatic mode a click on an unlocked floor does
            // nothing here.
            if (!game.IsFloorUnlocked(cropFloorView.FloorId))
            {
                if (game.IsCanUnlockFloor(cropFloorView.FloorId, false))
                {
                    if (ConfigUtilExt.IsUpgradeManual())
                    {
                        OpenFloorUnlockView_Manual(game, gameView, cropFloorView);
                    }
                    else
                    {
                        OpenFloorUnlockView(game, gameView, cropFloorView);
                    }
                }
            }
            else
            {
                if (ConfigUtilExt.IsUpgradeManual())
                {
                    OpenFloorLevelUpView_Manual(game, gameView, cropFloorView);
                }
            }
        }

        public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView, ModelEventResourceUpdatedData eventData)
        {
            // Only coin changes matter, because coins are the unlock currency checked by
            // InitializeLockDisplay; other resource types leave the overlay as it is.
            switch (eventData.specType)
            {
                case SpecType.Coin:
                    InitializeLockDisplay(game, gameView, cropFloorView);
                    break;
            }
        }

        public static void OnModelEventFloorLvlUp(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView, ModelEventFloorLvlUpData eventData)
        {
            // Level-up events arrive for every floor, so each crop floor handles only its own.
            if (eventData.floorId == cropFloorView.FloorId)
            {
                // A negative old level means the floor was locked until this event. The locked
                // overlay is then swapped for the level button, and the crops and interactivity
                // are built for the first time. Later level-ups only refresh the label.
                if (eventData.oldLvl < 0)
                {
                    InitializeLockDisplay(game, gameView, cropFloorView);
                    InitializeCrop(game, gameView, cropFloorView);
                    InitializeInteractable(game, gameView, cropFloorView);
                }
                else
                {
                    UpdateLevelText(cropFloorView, eventData.newLvl);
                }

                // The prop rule is looked up by the new level on this floor's crop floor
                // definition; a level with no rule still gets the floor level-up effect.
                GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(cropFloorView.FloorView.GardenTemplateId);
                CropFloorDef cropFloorDef = gardenTemplate.GetFloorDefById(cropFloorView.FloorId) as CropFloorDef;
                LvlPropIdRule lvlPropIdRule = cropFloorDef.GetLvlPropIdRule(eventData.newLvl);
                if (lvlPropIdRule == null)
                {
                    ShowLevelUpVfx(gameView, cropFloorView);
                    return;
                }

                PropType propType = lvlPropIdRule.GetPropType();

                // An initial-prop rule upgrades one prop, chosen by its index into initialProps,
                // and plays no floor effect. For example, index 2 with three props upgrades the
                // last prop, while index 3 only logs an error.
                if (propType == PropType.InitialProp)
                {
                    PropView[] props = cropFloorView.FloorView.initialProps;
                    int index = lvlPropIdRule.index;
                    if (index >= 0 && index < props.Length)
                    {
                        props[index].UpgradeProp();
                    }
                    else
                    {
                        Debug.LogError($"[CropFloorSubViewExt] OnModelEventFloorLvlUp Invalid prop index: {index}", cropFloorView);
                    }
                }
                else if (propType == PropType.CropSet)
                {
                    // A crop-set rule first grows or swaps the crops for the new level, then plays
                    // the floor effect as well.
                    CropSetViewExt.OnCropEvolve(game, gameView, cropFloorView.CropSetView, eventData.newLvl);
                    ShowLevelUpVfx(gameView, cropFloorView);
                }
                else
                {
                    Debug.LogError($"[CropFloorSubViewExt] OnModelEventFloorLvlUp Invalid prop id rule type: {propType}", cropFloorView);
                    return;
                }

            }
        }

        //-------------------------------------------------------------------------------
        // INITIALIZE FUNCTIONS
        //-------------------------------------------------------------------------------

        private static void InitializeLockDisplay(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            // A floor counts as locked when the model has no record of it or its level is
            // negative; InitializeCrop uses the same test in reverse.
            Floor floor = game.floorManager.GetFloor(cropFloorView.FloorId);
            if (floor == null || floor.lvl < 0) //locked
            {
                bool isUnlockableFloor = game.IsCanUnlockFloor(cropFloorView.FloorId, false);
                IdleNum unlockCost = game.GetFloorUnlockCost(cropFloorView.FloorId);
                SpecType unlockCoinType = SpecType.Coin;

                Anchor anchorFloorLocked = cropFloorView.anchorFloorLocked.AddOrGetChild<Anchor>();
                if (isUnlockableFloor)
                {
                    // The alert child appears only when the floor is unlockable and the coin count
                    // is at least the unlock cost. With a cost of 500, 499 coins removes it and
                    // 500 coins shows it.
                    if (game.GetResourceCount(unlockCoinType) >= unlockCost) anchorFloorLocked.AddChild(); //show an exclamation point for unlocking the floor
                    else anchorFloorLocked.RemoveChild();
                }
                else anchorFloorLocked.RemoveChild();

                // In automatic mode the cost label is built once, the first time the floor is seen
                // as unlockable. It is then re-initialized on every call, so coin changes and cost
                // changes show up on it.
                if (!ConfigUtilExt.IsUpgradeManual())
                {
                    if (isUnlockableFloor && cropFloorView.UnlockCostView == null)
                    {
                        SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { "gardengame/ui/floor/prefabs", "UIFloorUnlockCostView" });
                        // The label is anchored to the crop placement point and placed through the
                        // target camera.
                        UIResourceInfo view = ViewUIUtil.InstantiateUI<UIResourceInfo>(gameView.roomUiParent, cropFloorView.UnlockCostView, prefab,
                            cropFloorView.FloorView.GetPlacementPoint(CropFloorDef.GetCropPlacementId()).transform,
                            gameView.GetSubView<CameraSubView>().targetCamera);
                        
                        cropFloorView.UnlockCostView = view;
                        
                    }
                    cropFloorView.UnlockCostView?.Initialize(game, unlockCoinType, unlockCost);
                }

                // A locked floor must not keep a level button. Any existing one is unloaded and
                // destroyed, and the field is cleared so the unlocked branch can build it again.
                if (cropFloorView.LevelButton != null)
                {
                    cropFloorView.LevelButton.Unload();
                    GameObject.Destroy(cropFloorView.LevelButton.gameObject);
                    cropFloorView.LevelButton = null;
                }
            }
            else //unlocked
            {
                // Once the floor is unlocked, the alert and the cost label are removed. Unload
                // runs before Destroy, and the field is nulled so later calls do not touch a
                // destroyed view.
                cropFloorView.anchorFloorLocked.RemoveChild();
                if (cropFloorView.UnlockCostView != null)
                {
                    cropFloorView.UnlockCostView.Unload();
                    GameObject.Destroy(cropFloorView.UnlockCostView.gameObject);
                    cropFloorView.UnlockCostView = null;
                }

                if (cropFloorView.LevelButton == null)
                {
                    // The level button is anchored at locLevelView and wired to the same click
                    // handler as the floor itself.
                    UIFloorLevelButton view = ViewUIUtil.InstantiateUI<UIFloorLevelButton>(gameView.roomUiParent, cropFloorView.LevelButton, cropFloorView.levelViewPrefab, cropFloorView.locLevelView,
                        gameView.GetSubView<CameraSubView>().targetCamera);

                    view.Initialize(game, gameView, cropFloorView.FloorView);
                    // Removing the handler before adding it keeps it subscribed exactly once, even
                    // if this line runs again for the same view.
                    view.onClick -= cropFloorView.OnFloorClick;
                    view.onClick += cropFloorView.OnFloorClick;
                    cropFloorView.LevelButton = view;
                }
                else
                {
                    // An existing button is only refreshed with the current level and its alert
                    // state, for example after a coin change.
                    UpdateLevelText(cropFloorView, floor.lvl);
                    UpdateLevelAlert(game, gameView, cropFloorView);
                }
            }
        }

        private static void InitializeCrop(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            Floor floor = game.floorManager.GetFloor(cropFloorView.FloorId);
            // Crops exist only on unlocked floors. The CropSetView is built once and reused, while
            // Initialize reruns on every call so the crops match the current level.
            if (floor != null && floor.lvl >= 0) //hide crop if locked
            {
                if (cropFloorView.CropSetView == null)
                {
                    if (CropSetViewPrefab == null) CropSetViewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { "gardengame/crops/shared/prefabs", "CropSetView" });
                    cropFloorView.CropSetView = CropSetViewPrefab.Instantiate<CropSetView>();
                    // Passing false keeps the prefab's local position, so the set sits relative to
                    // this floor.
                    cropFloorView.CropSetView.transform.SetParent(cropFloorView.transform, false);
                }
               
                PlacementCropSet cropSet = cropFloorView.FloorView.GetPlacementPoint(CropFloorDef.GetCropPlacementId()) as PlacementCropSet;
                cropFloorView.CropSetView.Initialize(game, gameView, cropFloorView.FloorView, cropSet, cropFloorView.FloorId);
            }
        }

        private static void InitializeInteractable(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            bool isUnlocked = game.IsFloorUnlocked(cropFloorView.FloorId);
            bool isUnlockable = game.IsCanUnlockFloor(cropFloorView.FloorId, false);
            // The floor is clickable when it is unlocked or can be unlocked now, which matches the
            // cases OnFloorClick acts on.
            cropFloorView.FloorView.selectableObj.SetIsInteractable(isUnlocked || isUnlockable);
        }

        private static void UpdateLevelText(CropFloorSubView cropFloorView, int floorLevel)
        {
            if (cropFloorView.LevelButton != null)
            {
                cropFloorView.LevelButton.SetLevel(floorLevel);
            }
        }

        private static void UpdateLevelAlert(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            if (cropFloorView.LevelButton != null)
            {
                UIFloorLevelButtonExt.UpdateAlert(game, gameView, cropFloorView.LevelButton);
            }
        }

        private static void OpenFloorUnlockView(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            GardenSubView gardenSubView = gameView.GetSubView<GardenSubView>();
            string id = null;
            // One unlock view is shared by all floors. Any open view is closed first, and a new
            // one opens only when the closed one belonged to another floor, so clicking the same
            // floor twice closes it.
            if (gardenSubView.FloorUnlockView != null)
            {
                id = gardenSubView.FloorUnlockView.FloorId;
                gardenSubView.FloorUnlockView.RequestClose();
                gardenSubView.FloorUnlockView = null;
            }

            if (id != cropFloorView.FloorId)
            {
                if (UnlockViewPrefab == null) UnlockViewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { "gardengame/ui/floor/prefabs", "FloorUnlockView" });
                OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // The view is created and opened through the global overlay layer rather than this
                // game view.
                gardenSubView.FloorUnlockView = overlaySubView.Create<FloorUnlockView>(UnlockViewPrefab);
                gardenSubView.FloorUnlockView.Initialize(game, gameView, cropFloorView.FloorId);
                overlaySubView.Open(gardenSubView.FloorUnlockView);

                // The camera is moved so the whole floor's bounds are visible.
                GardenCameraControl cameraCtrl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
                cameraCtrl.MakeVisible(cropFloorView.FloorView.GetBounds());
            }
        }

        private static void OpenFloorUnlockView_Manual(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            GardenSubView gardenSubView = gameView.GetSubView<GardenSubView>();
            string id = null;
            // Both manual widgets are destroyed first so that at most one of them is shown. Only
            // the previous unlock widget's floor id decides whether clicking again closes it.
            if (gardenSubView.FloorUnlockHoverWidget != null)
            {
                id = gardenSubView.FloorUnlockHoverWidget.FloorId;
                GameObject.Destroy(gardenSubView.FloorUnlockHoverWidget.gameObject);
                gardenSubView.FloorUnlockHoverWidget = null;
            }

            if (gardenSubView.FloorLevelUpWidget != null)
            {
                GameObject.Destroy(gardenSubView.FloorLevelUpWidget.gameObject);
                gardenSubView.FloorLevelUpWidget = null;
            }

            if (id != cropFloorView.FloorId)
            {
                // The unlock widget is anchored to the floor's crop placement point.
                Transform parent = cropFloorView.FloorView.GetPlacementPoint(CropFloorDef.GetCropPlacementId()).transform;
                if (gardenSubView.FloorUnlockHoverWidget == null)
                {
                    if (UnlockHoverWidgetPrefab == null) UnlockHoverWidgetPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { "gardengame/ui/floor/prefabs", "UIFloorUnlockWidget_Manual" });
                    gardenSubView.FloorUnlockHoverWidget = ViewUIUtil.InstantiateUI<UIFloorUnlockWidget>(gameView.roomUiParent, gardenSubView.FloorUnlockHoverWidget, UnlockHoverWidgetPrefab,
                        parent, gameView.GetSubView<CameraSubView>().targetCamera);
                }
                else
                {
                    ViewUIUtil.AttachUI(gameView.roomUiParent, gardenSubView.FloorUnlockHoverWidget.transform, parent, gameView.GetSubView<CameraSubView>().targetCamera);
                }
                gardenSubView.FloorUnlockHoverWidget.Initialize(game, gameView, cropFloorView.FloorId);

                GardenCameraControl cameraCtrl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
                cameraCtrl.MakeVisible(cropFloorView.FloorView.GetBounds());
            }

            // Display runs only when a widget was just built; after a click that closes it, the
            // field is null and nothing is shown.
            gardenSubView.FloorUnlockHoverWidget?.Display();
        }

        private static void OpenFloorLevelUpView_Manual(GardenGame game, GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            GardenSubView gardenSubView = gameView.GetSubView<GardenSubView>();
            string id = null;
            if (gardenSubView.FloorUnlockHoverWidget != null)
            {
                GameObject.Destroy(gardenSubView.FloorUnlockHoverWidget.gameObject);
                gardenSubView.FloorUnlockHoverWidget = null;
            }

            if (gardenSubView.FloorLevelUpWidget != null)
            {
                // Here only the previous level-up widget's floor id decides whether clicking again
                // closes it, and any unlock widget is always removed.
                id = gardenSubView.FloorLevelUpWidget.FloorId;
                GameObject.Destroy(gardenSubView.FloorLevelUpWidget.gameObject);
                gardenSubView.FloorLevelUpWidget = null;
            }

            if (id != cropFloorView.FloorId)
            {
                // The widget anchors to the level button's widget slot when the button exists;
                // otherwise it falls back to the crop placement point.
                Transform parent = default;
                if(cropFloorView.LevelButton != null)
                {
                    parent = cropFloorView.LevelButton.locLevelUpWidget;
                }
                else
                {
                    parent = cropFloorView.FloorView.GetPlacementPoint(CropFloorDef.GetCropPlacementId()).transform;
                }
                
                if (gardenSubView.FloorLevelUpWidget == null)
                {
                    if (LevelUpWidgetPrefab == null) LevelUpWidgetPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { "gardengame/ui/floor/prefabs", "UIFloorLevelUpWidget" });
                    gardenSubView.FloorLevelUpWidget = ViewUIUtil.InstantiateUI<UIFloorLevelUpWidget>(gameView.roomUiParent, gardenSubView.FloorLevelUpWidget, LevelUpWidgetPrefab,
                        parent, gameView.GetSubView<CameraSubView>().targetCamera);
                }
                else
                {
                    ViewUIUtil.AttachUI(gameView.roomUiParent, gardenSubView.FloorLevelUpWidget.transform, parent, gameView.GetSubView<CameraSubView>().targetCamera);
                }
                gardenSubView.FloorLevelUpWidget.Initialize(game, gameView, cropFloorView.FloorId);

                GardenCameraControl cameraCtrl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
                cameraCtrl.MakeVisible(cropFloorView.FloorView.GetBounds());
            }

            if (gardenSubView.FloorLevelUpWidget != null)
            {
                gardenSubView.FloorLevelUpWidget.Display();
            }
        }

        private static void ShowLevelUpVfx(GardenGameView gameView, CropFloorSubView cropFloorView)
        {
            // Skipped while a scene is loading, and limited per floor. With the last effect at
            // 5.00 s, a call at 5.05 s fails the test 5.00 < 4.95 and is dropped, while a call at
            // 5.20 s passes.
            if (!MetaManager.instance.skySceneManager.isLoading && cropFloorView.LastLevelUpVfxTime < Time.time - 0.1f)    //Throttling VFX to once every 1/10th of  second.
            {

                GardenSubView gardenSubView = gameView.GetSubView<GardenSubView>();
                GardenView gardenView = gardenSubView.GardenView;
                ReferencePool<GameObjectPoolable>.Data referenceData;

                GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(cropFloorView.FloorView.GardenTemplateId);
                int floorIndex = gardenTemplate.GetFloorIndex(cropFloorView.FloorId);
                bool isTopFloor = floorIndex == gardenTemplate.GetNumFloors() - 1;

                // The top floor draws from its own effect pool. Both effects are parented to the
                // floor's background effect parent, and their local values are kept.
                if (isTopFloor)
                {
                    referenceData = gardenView.vfxFloorTopLevelUpPool.Get();
                    referenceData.transform.SetParent(cropFloorView.FloorView.bgVfxParent, false);
                }
                else
                {
                    referenceData = gardenView.vfxFloorLevelUpPool.Get();
                    referenceData.transform.SetParent(cropFloorView.FloorView.bgVfxParent, false);
                }

                AudioUtil.PlaySound("SFX_ItemUnlocked");
                // The time is recorded only when an effect actually plays, so dropped calls do not
                // push the limit window forward.
                cropFloorView.LastLevelUpVfxTime = Time.time;
            }
        }
    }
}
