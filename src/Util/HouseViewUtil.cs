using Miraren.Numeric;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

using Miraren.AdorableGarden.View;
using Miraren.View;

using UnityEngine;
using Miraren.Analytics;

namespace Miraren.Util
{
    /// <summary>
    /// Name, camera, placement, unit-view and decor-position helpers for house and room views. Each
    /// method reads the house from the game model and its view from the game view.
    /// </summary>
    public static class HouseViewUtil
    {
        /// <summary>
        /// Each category takes its name from a different source. Any category not listed, such as
        /// Event, falls through to an empty name.
        /// </summary>
        public static StringParamLoc GetHouseName(HouseType houseType)
        {
            switch (houseType.category)
            {
                case HouseCategory.None:
                {
                    return new StringParamLoc(string.Format("HouseType/{0}", houseType));
                }
                case HouseCategory.OurHouse:
                {
                    return OurHouseDef.GetHouseDefByIndex(houseType.index).houseName;
                }
                case HouseCategory.Request:
                {
                    return new StringParamLoc("HouseType/Request");
                }
            }
            // Converted implicitly to StringParamLoc, so unhandled categories show an empty name
            // rather than a key.
            return string.Empty;
        }

        /// <summary>
        /// Only OurHouse has a separate room definition. Every other category reuses its house
        /// name.
        /// </summary>
        public static StringParamLoc GetRoomName(HouseType houseType)
        {
            if (houseType.category == HouseCategory.OurHouse)
            {
                return OurRoomDef.GetRoomDefByIndex(houseType.index).roomName;
            }
            return GetHouseName(houseType);
        }

        /// <summary>
        /// Converts the given string to Decor Tag enum value.
        /// </summary>
        /// <param name="decorTagString"></param>
        /// <returns></returns>
        public static HouseDecorTags StringToHouseDecorTag(string decorTagString)
        {
            HouseDecorTags ret;
            // Any string that does not parse to a HouseDecorTags value maps to None.
            if (EnumUtil.TryParseEnum(decorTagString, out ret))
            {
                return ret;
            }
            return HouseDecorTags.None;
        }

        /// <summary>
        /// Returns the camera if the given house is visible
        /// </summary>
        /// <param name="gameView">game view object</param>
        /// <param name="houseType">house type</param>
        /// <returns></returns>
        public static Camera GetHouseCamera(HouseGameView gameView, HouseType houseType)
        {
            // Check if it is event house type. Event house type does not have view
            // If so, get the first opened Event overlay view and return its camera
            if (houseType.category == HouseCategory.Event)
            {
                // Event houses have no house view, so the camera comes from the first opened
                // festival event overlay.
                var eventListOverlay = MetaManager.instance.view.GetSubView<OverlaySubView>()
                                                                .GetOpenedOverlay<UIFestivalEventView>();
                // Uses Unity object truthiness, so a missing or destroyed overlay gives null.
                return eventListOverlay ? eventListOverlay.Canvas.worldCamera : null;
            }

            // Any missing link gives a null camera, including a camera controller that is not a
            // HouseCameraControl.
            var houseCamCtrl = gameView?.GetSubView<CameraSubView>()?.cameraCtrl as HouseCameraControl;
            return houseCamCtrl?.GetCameraByHouseType(houseType);
        }

        /// <summary>
        /// Returns null when the house is absent from the model or has no view. The placement id
        /// depends on both the decor template and the decor index.
        /// </summary>
        public static PlacementPt GetPlacementPt(HouseGame game, HouseGameView gameView, HouseType houseType, string decorTemplateId, int decorIndex)
        {
            var house = game.houseManager.GetHouse(houseType);
            if (house == null)
            {
                return null;
            }

            var houseView = gameView.GetSubView<HouseSubView>().GetHouseView(houseType);
            if (houseView == null)
            {
                return null;
            }

            var ht = HouseTemplate.GetById(house.houseTemplateId);
            string placementId = ht.GetDecorPlacementId(decorTemplateId, decorIndex);

            return houseView.GetPlacementPoint(placementId);
        }

        /// <summary>
        /// Checks all decors in current house with the given template id and returns the index of the first available
        /// placement point. Returns -1 if none available.
        /// </summary>
        /// <param name="game"></param>
        /// <param name="houseType"></param>
        /// <param name="decorTemplateId"></param>
        /// <returns></returns>
        public static int GetNextAvailableDecorIndex(HouseGame game, HouseGameView gameView, HouseType houseType, string decorTemplateId)
        {
            var house = game.houseManager.GetHouse(houseType);
            if (house == null)
            {
                return -1;
            }

            // Slots fill from index 0, so the number of this decor already placed is the next free
            // index. For example, a template allowing 3 with 2 placed gives 2, and with 3 placed
            // gives -1.
            var ht = HouseTemplate.GetById(house.houseTemplateId);
            int maxAvailDecors = ht.GetDecorCount(decorTemplateId);

            // Is there any space for additional Decor?
            int decorIndex = house.CountHouseDecor(decorTemplateId);
            if (decorIndex >= maxAvailDecors)
            {
                return -1;
            }

            return decorIndex;
        }

        /// <summary>
        /// For example, unitIndex 2 gives "Placement_Unit3".
        /// </summary>
        public static string GetUnitPlacementId(int unitIndex)
        {
            // unitIndex is zero-based, but the placement id is 1-based. 
            return $"Placement_Unit{unitIndex + 1}";
        }

        /// <summary>
        /// Creates a UnitView using the defined unit and houseUnit as blueprints. The UnitView will be kept
        /// around the house view lifespan.
        /// </summary>
        /// <param name="game"></param>
        /// <param name="gameView"></param>
        /// <param name="unit"></param>
        /// <param name="houseUnit"></param>
        /// <param name="placementSettings">(Optional) Information required to work with placements. Eg. Placement id and point</param>
        /// <returns></returns>
        public static UnitView CreateOrGetUnitViewInHouse(HouseGame game, HouseGameView gameView,
                                                          HouseView houseView, Unit unit, HouseUnit houseUnit,
                                                          PlacementSettings placementSettings)
        {
            // Both are required. Nothing is created when either is null.
            if (unit == null || houseUnit == null)
            {
                return null;
            }

            var unitsCtrl = gameView.GetSubView<UnitsSubView>();
            // Only create the view if it does not currently have one for the unit
            UnitView unitView = unitsCtrl.GetUnitView(unit.instanceId);
            // Views are keyed by unit instance id, so a unit has at most one view. An existing
            // view is returned unchanged, without reparenting or renaming.
            if (unitView == null)
            {
                // Create a view for this unit and set it to be parented at the houseview's altasView within its unitContainer.
                unitView = unitsCtrl.CreateUnitViewInRoomView(game, gameView, unit, houseView, placementSettings, houseUnit);
                // Adds category and index to the name, e.g. "..._OurHouse_2", so views of the same
                // unit type in different houses can be told apart.
                unitView.name = $"{unitView.name}_{houseView.HouseType.category}_{houseView.HouseType.index}";

                // The move controller is added only for categories that allow units to move.
                if (houseView.HouseType.category.IsSupportUnitMove())
                {
                    unitView.CreateOrGetUnitViewCtrl<UnitViewCtrlHouse>(game, gameView);
                }
                houseView?.AddUnitView(unitView);
            }

            return unitView;
        }

        public static void RemoveUnitViewFromHouse(HouseGame game, HouseGameView gameView,
                                                   HouseView houseView, Unit unit, long houseUnitInstanceId)
        {
            if (unit == null)
            {
                return;
            }

            var unitsCtrl = gameView.GetSubView<UnitsSubView>();
            UnitView unitView = unitsCtrl.GetUnitView(unit.instanceId);
            // Does nothing when the unit has no view.
            if (unitView != null)
            {
                HouseViewExt.RemoveUnitView(game, gameView, houseView, unitView, houseUnitInstanceId);
                unitsCtrl.RemoveUnitView(game, gameView, unit);
            }
        }

        public static string ToShortString(this HouseDecorType decorType)
        {
            return HouseUtil.ToShortString(decorType);
        }

        public static bool IsWallOrFloor(this HouseDecorType decorType)
        {
            // Only Flooring and Wallpaper count. IsCanMoveDecor and GetNewDecorRoomPosition rely
            // on this split.
            return decorType == HouseDecorType.Flooring || decorType == HouseDecorType.Wallpaper;
        }

        /// <summary>
        /// Checks whether the given decor type can be move by the user.
        /// </summary>
        /// <param name="decorType"></param>
        /// <returns></returns>
        public static bool IsCanMoveDecor(HouseDecorType decorType)
        {
            // Keep in sync with IsWallOrFloor: wall and floor decor are fixed in place.
            switch (decorType)
            {
                case HouseDecorType.Flooring:
                case HouseDecorType.Wallpaper:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Checks whether the given decor type can be removed by the user.
        /// </summary>
        public static bool IsCanRemoveDecor(HouseGame game, HouseGameView houseGameView, HouseType houseType, long decorInstanceId)
        {
            // A missing house or decor logs an error and reports the decor as not removable.
            var house = game.houseManager.GetHouse(houseType);
            var houseDecor = house?.GetHouseDecor(decorInstanceId);
            if (houseDecor == null)
            {
                SkyDebug.LogError($"[UIChallengeDesignView].OnHouseDecorEditStart HouseDecor not found [{decorInstanceId}]");
                return false;
            }

            return houseDecor.isCanRemove;
        }

        /// <summary>
        /// Size is the sprite texture rect in pixels, raised per axis to minPixelSize when that is
        /// positive, divided by pixelsPerUnit, times the aspect ratio scale. For example, 200x50 px
        /// with min 64, 100 ppu and scale 1 gives (2.0, 0.64).
        /// </summary>
        public static UnityEngine.Vector2 GetDecorWorldSize(HouseGameView gameView, HouseDecorContainer decorContainer, float minPixelSize = -1)
        {
            if (decorContainer?.spriteRndr.sprite != null)
            {
                var spr = decorContainer.spriteRndr.sprite;
                var textureRect = decorContainer.spriteRndr.sprite.textureRect;
                var houseSubView = gameView.GetSubView<HouseSubView>();
                var houseType = decorContainer.HouseView.HouseType;
                // Prefers the category-level scaler and falls back to the nearest one among the
                // container's parents. With neither, the scale stays 1.
                var asCtrl = houseSubView.GetInternalHouseData(houseType.category).aspectRatioScale; // Top parent has a controller
                if (asCtrl == null)
                {
                    asCtrl = decorContainer.transform.GetComponentInParentRecursive<AspectRatioScaler>();
                }

                float scale = 1f;
                if (asCtrl != null)
                {
                    scale = AspectRatioScale.GetScale(asCtrl.scaleMode, asCtrl.refScreenSize);
                }

                var size = textureRect.size;
                if (minPixelSize > 0)
                {
                    float minSize = minPixelSize;
                    if (size.x < minSize)
                    {
                        size.x = minSize;
                    }
                    if (size.y < minSize)
                    {
                        size.y = minSize;
                    }
                }

                return size / spr.pixelsPerUnit * scale;
            }

            // Vector2.zero when there is no container or sprite.
            return default;
        }

        public static HouseDecorContainer CreateDecorContainer(HouseGame game, HouseGameView gameView, HouseView houseView, string decorTemplateId, Vector3 scale, long instanceId = default)
        {
            var decorObj = new GameObject($"Container_{decorTemplateId}_{instanceId}");
            var container = decorObj.AddComponent<HouseDecorContainer>();
            // A negative x scale is passed on as the flip flag. Only its sign is used here.
            container.Initialize(game, gameView, houseView, decorTemplateId, instanceId, scale.x < 0);

            return container;
        }

        /// <summary>
        /// Same calculation as the overload above, but with the scaler and sprite passed in. Keep
        /// the two in step.
        /// </summary>
        public static Vector2 GetDecorWorldSize(AspectRatioScaler aspectRatioScaler, Sprite sprite, float minPixelSize = -1)
        {
            if (sprite != null)
            {
                var textureRect = sprite.textureRect;

                float scale = 1f;
                if (aspectRatioScaler != null)
                {
                    scale = AspectRatioScale.GetScale(aspectRatioScaler.scaleMode, aspectRatioScaler.refScreenSize);
                }

                var size = textureRect.size;
                if (minPixelSize > 0)
                {
                    float minSize = minPixelSize;
                    if (size.x < minSize)
                    {
                        size.x = minSize;
                    }
                    if (size.y < minSize)
                    {
                        size.y = minSize;
                    }
                }

                return size / sprite.pixelsPerUnit * scale;
            }

            return default;
        }

        /// <summary>
        /// Returns the position (in room space) where the given Decor should be placed in the
        /// current house
        /// </summary>
        /// <param name="game"></param>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="houseType"></param>
        /// <param name="decorId"></param>
        /// <returns></returns>
        public static Vector2 GetNewDecorRoomPosition(HouseGame game, HouseGameView gameView, HouseView houseView, HouseType houseType, string decorId, out Vector2 scale)
        {
            // Only wall and floor decor change the scale. Everything else keeps one.
            scale = Vector2.one;
            var decorTemplate = HouseDecorTemplate.GetById(decorId);
            // Wall and floor always use placement index 0, taking both position and scale from
            // that point.
            if (IsWallOrFloor(decorTemplate.decorType))
            {
                // Requires the house to be present in the house manager.
                var ht = HouseTemplate.GetById(game.houseManager.GetHouse(houseType).houseTemplateId);
                string placementId = ht.GetDecorPlacementId(decorId, 0);
                
                var placementPt = houseView.GetPlacementPoint(placementId);
                scale = placementPt.GetScale();
                return placementPt.GetPositionInRoomSpace();
            }

            // Get use drag bound for decor position
            Bounds containerBound = new Bounds();
            // Gets the specified area of the room view
            if (houseView.DragBoundsColl != null)
            {
                // Converts the collider's offset and size to world space. Abs is applied because a
                // negative transform scale flips the sign of the size. Without a collider the
                // bounds stay zero-sized at the origin, and no clamping happens below.
                var bounds = houseView.DragBoundsColl;
                var center = bounds.transform.TransformPoint(bounds.offset);
                var size = bounds.transform.TransformVector(bounds.size);
                size.x = Mathf.Abs(size.x);
                size.y = Mathf.Abs(size.y);
                containerBound = new Bounds(center, size);
            }

            // Uses the scaler above the house view, not the per-category one used in the other
            // size overload.
            var aspectRatioScaler = houseView.transform.GetComponentInParentRecursive<AspectRatioScaler>();
            var decorSprite = decorTemplate.decorSprite.GetSprite();
            if(decorSprite == null)
            {
                SkyDebug.LogError("[HouseViewUtil].GetNewDecorRoomPosition Failed to load decor sprite [" + decorId + "]");
                // Returns before anything is loaded, so there is nothing to unload here.
                return Vector2.zero;
            }

            var worldSize = GetDecorWorldSize(aspectRatioScaler, decorSprite);
            // Note: We are not using the pivot position since the unity Sprite center position overlaps it.
            var rect = decorSprite.textureRect;
            var localRect = decorSprite.rect;
            // Pivot is normalized against the packed texture rect, after removing the trim offset
            // between textureRect and rect. For example, pivot (50,50) in an untrimmed 100x100
            // rect gives (0.5,0.5).
            var pivotWorld = new Vector2((decorSprite.pivot.x - (rect.min.x - localRect.min.x)) / rect.size.x, 
                                         (decorSprite.pivot.y - (localRect.max.y - rect.max.y)) / rect.size.y); // Normalized pivot in world size
            // Move pos center to sprite center (instead of pivot)

            var posNew = new Vector2(containerBound.center.x, containerBound.center.y);

            // Shifts the pivot so the sprite's center lands on the area center. For example, pivot
            // (0.5,0) on a 2x4 sprite gives offset (0,2), so the pivot sits 2 below center.
            var posOffset = new Vector2((0.5f - pivotWorld.x) * worldSize.x, (0.5f - pivotWorld.y) * worldSize.y);
            posNew -= posOffset;

            // World-space corners of the sprite, measured from its pivot.
            Vector3 worldLeftBottom = posNew + new Vector2(-worldSize.x * pivotWorld.x, -worldSize.y * pivotWorld.y);
            Vector3 worldRightTop = posNew + new Vector2((1f - pivotWorld.x) * worldSize.x, (1f - pivotWorld.y) * worldSize.y);

            // Adjust position such that it is placed within the container area
            if (worldSize.x <= containerBound.size.x)
            {
                // Reached only when the decor fits the area's width. A wider decor stays centered
                // and overhangs both sides. When it fits, at most one side can be out, so one
                // shift is enough. For example, area min x -5 with left edge at -6 moves it +1.
                if (worldLeftBottom.x < containerBound.min.x)
                {
                    // Left is out of bounds, move to right
                    posNew.x += containerBound.min.x - worldLeftBottom.x;
                }
                else if (worldRightTop.x > containerBound.max.x)
                {
                    // Right is out of bounds, move to left
                    posNew.x -= worldRightTop.x - containerBound.max.x;
                }
            }

            if (worldSize.y <= containerBound.size.y)
            {
                // Same rule vertically: clamped only when the decor is no taller than the area.
                if (worldLeftBottom.y < containerBound.min.y)
                {
                    // Bottom is out of bounds, move to top
                    posNew.y += containerBound.min.y - worldLeftBottom.y;
                }
                else if (worldRightTop.y > containerBound.max.y)
                {
                    // Top is out of bounds, move to bottom
                    posNew.y -= worldRightTop.y - containerBound.max.y;
                }
            }

            // Releases the sprite loaded above. A new exit after the load must also unload it.
            decorTemplate.decorSprite.UnloadSprite(decorSprite);
            // Position is computed in world space and returned in room space.
            return houseView.WorldToRoomPosition(posNew);
        }

        /// <summary>
        /// Shared static icon handles, one per decor type.
        /// </summary>
        private static SkyAssetSprite TypeIcon_Flooring = new SkyAssetSprite(AssetLoadType.InPlugin, new[] { "housegame/ui/textures.hd", "Icon_Decor_Floor" });
        private static SkyAssetSprite TypeIcon_Wallpaper = new SkyAssetSprite(AssetLoadType.InPlugin, new[] { "housegame/ui/textures.hd", "Icon_Decor_Wall" });
        private static SkyAssetSprite TypeIcon_FloorItem = new SkyAssetSprite(AssetLoadType.InPlugin, new[] { "housegame/ui/textures.hd", "Icon_Decor_FloorItems" });
        private static SkyAssetSprite TypeIcon_WallItem = new SkyAssetSprite(AssetLoadType.InPlugin, new[] { "housegame/ui/textures.hd", "Icon_Decor_WallItems" });
        private static SkyAssetSprite TypeIcon_Accessories = new SkyAssetSprite(AssetLoadType.InPlugin, new[] { "housegame/ui/textures.hd", "Icon_Decor_Accessories" });


        /// <summary>
        /// Returns null for decor types without an icon.
        /// </summary>
        public static SkyAssetSprite GetDecorTypeIconSprite(this HouseDecorType decorType)
        {
            switch (decorType)
            {
                case HouseDecorType.Flooring:
                    return TypeIcon_Flooring;
                case HouseDecorType.Wallpaper:
                    return TypeIcon_Wallpaper;
                case HouseDecorType.FloorItem:
                    return TypeIcon_FloorItem;
                case HouseDecorType.WallItem:
                    return TypeIcon_WallItem;
                case HouseDecorType.Accesories:
                    return TypeIcon_Accessories;
            }

            return null;
        }

    }
}
