/*
 * Drives the daily decor shop overlay, which renders its own decor shop HouseView through the
 * overlay's camera into the preview image's RenderTexture. Initialize registers that camera, sets
 * up the resource bar, points the camera at the preview texture and builds the shop HouseView.
 * That HouseView is cached in HouseSubView and announced with a created event. OnOpen then
 * initialises the store view, and each four-FPS tick reapplies the stage layer to everything under
 * the house view. OnUnload undoes these steps and raises a removed event only when destroying the
 * cached shop HouseView succeeds.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIDailyDecorShopOverlay 的 UI 与渲染逻辑。
    /// 商店使用独立的 HouseView，由 overlay 的相机渲染到预览 RT。
    /// </summary>
    public static class UIDailyDecorShopOverlayExt
    {
        // 渲染 RT 的相机层名
        private const string STAGE_LAYER_NAME = "RenderTexture";
        // 装饰品墙面物理层名，设置层级时保留
        private const string SURFACE_LAYER_NAME = "HouseDecorSurface";

        // 从 OverlaySubView 取当前打开的礼店 overlay
        public static UIDailyDecorShopOverlay GetOpenedOverlay()
        {
            // A missing OverlaySubView yields null instead of throwing, so callers must null-check
            // the result.
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            if (overlaySubView == null)
            {
                return null;
            }
            return overlaySubView.GetOpenedOverlay<UIDailyDecorShopOverlay>();
        }

        public static void Initialize(HouseGame game, HouseGameView gameView, UIDailyDecorShopOverlay overlay)
        {
            // 商店独立相机：按 Category 注册
            (gameView.GetSubView<CameraSubView>().cameraCtrl as HouseCameraControl).RegisterCamera(HouseCategory.DecorShop, overlay.houseCamera);
            // 资源栏
            overlay.anchorResourceList.AddOrGetChild<ResourceViewList>().Initialize(game, gameView);
            // 预览图 RT 统一使用 ARGB32
            RenderTexture rt = overlay.storeView.previewImage.texture as RenderTexture;
            if (rt.format != RenderTextureFormat.ARGB32)
            {
                rt.format = RenderTextureFormat.ARGB32;
            }
            overlay.houseCamera.targetTexture = rt;
            // ResetAspect clears any manually set aspect, so the camera goes back to its
            // automatically computed ratio after getting its new target.
            overlay.houseCamera.ResetAspect();
            // 商店独立 HouseView
            overlay.storeView.HouseView = CreateHouseView(game, gameView, overlay);
        }

        public static void OnOpen(HouseGame game, HouseGameView gameView, UIDailyDecorShopOverlay overlay)
        {
            // The store view is set up for the DecorShop category each time the overlay opens,
            // while its HouseView was built once in Initialize.
            overlay.storeView.Initialize(game, gameView, HouseCategory.DecorShop);
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIDailyDecorShopOverlay overlay)
        {
            overlay.storeView.OnUpdateFourFPS();
            // Reapplying the layer on every tick also moves objects added under the house view
            // after it was created onto the stage layer.
            ApplyStageLayer(overlay.storeView.HouseView);
        }

        public static void OnCloseButtonClick(HouseGame game, HouseGameView gameView, UIDailyDecorShopOverlay overlay)
        {
            overlay.RequestClose();
        }

        // 卸载时解绑相机、销毁商店 HouseView 并清理各 anchor
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIDailyDecorShopOverlay overlay)
        {
            if (overlay == null)
            {
                return;
            }
            // Every teardown step is null-guarded, so unload can run after a partial Initialize or
            // without a game view.
            if (overlay.storeView != null)
            {
                overlay.storeView.Unload();
            }
            if (gameView != null)
            {
                (gameView.GetSubView<CameraSubView>()?.cameraCtrl as HouseCameraControl)?.UnregisterCamera(HouseCategory.DecorShop, overlay.houseCamera);
                HouseSubView houseSubView = gameView.GetSubView<HouseSubView>();
                // The removed event is raised only when a DecorShop house view was actually
                // destroyed, so nothing is announced if none was cached.
                if (houseSubView.DestroyHouseView(HouseType.DecorShop))
                {
                    gameView.ViewEventHouseViewRemoved?.Invoke(EventDataPool.instance.GetViewEventHouseViewRemovedData(HouseType.DecorShop));
                }
            }
            // 断开共享 RT 的相机引用
            if (overlay.houseCamera != null)
            {
                overlay.houseCamera.targetTexture = null;
            }
            if (overlay.anchorResourceList != null)
            {
                overlay.anchorResourceList.Unload();
            }
            if (overlay.anchorHouseView != null)
            {
                overlay.anchorHouseView.Unload();
            }
        }

        public static void ApplyStageLayer(HouseView houseView)
        {
            if (houseView == null)
            {
                return;
            }
            // LayerMask.NameToLayer returns -1 for an undefined name, so both layer names must
            // exist in the project's layer settings.
            houseView.gameObject.SetLayerInHierarchy(LayerMask.NameToLayer(STAGE_LAYER_NAME), new[] { LayerMask.NameToLayer(SURFACE_LAYER_NAME) });
        }

        private static HouseView CreateHouseView(HouseGame game, HouseGameView gameView, UIDailyDecorShopOverlay overlay)
        {
            // Clears any earlier child of the anchor before the prefab is set and the new house
            // view is added.
            overlay.anchorHouseView.RemoveChild();
            HouseType houseType = HouseType.DecorShop;
            // The template id is read from the DecorShop house model, so that house must already
            // exist in the house manager.
            string houseTemplateId = game.houseManager.GetHouse(houseType).houseTemplateId;
            HouseTemplate houseTemplate = HouseTemplate.GetById(houseTemplateId);
            overlay.anchorHouseView.SetPrefab(houseTemplate.viewPrefab);
            HouseView houseView = overlay.anchorHouseView.AddOrGetChild<HouseView>();
            houseView.Initialize(game, gameView, houseTemplateId, houseType);
            // Caching the view here is what lets DestroyHouseView(HouseType.DecorShop) in OnUnload
            // find and remove it later.
            gameView.GetSubView<HouseSubView>().CacheHouseView(houseView);
            gameView.ViewEventHouseViewCreated?.Invoke(EventDataPool.instance.GetViewEventHouseViewCreatedData(houseType));
            // Applying the layer right after creation puts the new view on the stage layer before
            // the first four-FPS tick runs.
            ApplyStageLayer(houseView);
            return houseView;
        }
    }
}
