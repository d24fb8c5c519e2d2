using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// Once the floors have their placement points, each floor's coin box as its prefab would hold
        /// it (FloorViewExt.InitializeItemBox makes none without a view prefab): a grid item box at its
        /// placement point, with its items' pool and its tap label (a tap on the label presses it), kept by
        /// the items sub view under its box id, its views following the box's model events; the camera the
        /// labels place through, the pool the dropped items' views come from, and the HUD's canvas the
        /// claimed coins fly to (its coin counter is made with the resources). In a garden reloaded after
        /// a prestige, a box the items sub view already keeps ends its drops under way (as a scene load
        /// would), unloads and follows its new floor.
        /// </summary>
        void AddGardenItemBoxes(GardenView gardenView, GardenTemplate gardenTemplate)
        {
            if (context.View.GetSubView<CameraSubView>() == null)
            {
                AddPart<CameraSubView>(context.View.transform, "CameraSubView").targetCamera = AddPart<Camera>(context.View.transform, "Camera");
            }
            if (context.View.GetSubView<ObjectPoolSubView>() == null)
            {
                AddPart<ObjectPoolSubView>(context.View.transform, "ObjectPoolSubView");
            }
            HeadsUpDisplaySubView hud = context.View.GetSubView<HeadsUpDisplaySubView>();
            (hud.GetComponent<Canvas>() ?? hud.gameObject.AddComponent<Canvas>()).worldCamera = context.View.GetSubView<CameraSubView>().targetCamera;
            ItemsSubView itemsSubView = context.View.GetSubView<ItemsSubView>();
            itemsSubView.dropCurvePool = itemsSubView.dropCurvePool ?? AddPart<UIObjectPool>(itemsSubView.transform, "DropCurvePool");
            itemsSubView.dropMidPtHeight = 1f;
            itemsSubView.dropSpeedMult = 10f;
            for (int i = 0; i < gardenTemplate.GetNumFloors(); i++)
            {
                ItemBoxDef itemBoxDef = gardenTemplate.GetFloorByIndex(i).itemBoxDef;
                FloorView floorView = i == 0 ? gardenView.LoungeFloorView : gardenView.CropFloorViews[i - 1];
                PlacementPt placementPt = AddPlacementPt<PlacementPt>(floorView, "Placement" + itemBoxDef.itemBoxId, new Vector2(2f, 0.2f));
                if (itemsSubView.ItemBoxViews.TryGetValue(itemBoxDef.itemBoxId, out ItemBoxView reloadedBoxView))
                {
                    reloadedBoxView.StopAllCoroutines();
                    reloadedBoxView.OnUnload();
                    reloadedBoxView.Initialize(context.Game, context.View, floorView, itemBoxDef, placementPt.ToPlacementSettings());
                    continue;
                }
                ItemBoxMultiView itemBoxView = AddItemBoxView(context.Game, context.View, itemsSubView, floorView, itemBoxDef, placementPt);
                context.Game.ModelEventItemBoxUpdated += itemBoxView.OnModelEventItemBoxUpdated;
                context.Game.ModelEventItemBoxUpdated += itemBoxView.UiItemBoxView.OnModelEventItemBoxUpdated;
                context.Game.ModelEventItemBoxOverflow += itemBoxView.OnModelEventItemBoxOverflow;
                context.Game.ModelEventItemBoxMultiDrop += itemBoxView.OnModelEventItemBoxMultiDrop;
            }
        }

        /// <summary>
        /// The yard's item boxes (the honey box its visitors drop into) as the floors' coin boxes are made: each a grid
        /// item box at its placement point in the yard view with its tap label, kept by the yard's items sub view (with
        /// the pool its dropped items' curves come from), its views following the yard's box updates.
        /// </summary>
        void AddYardItemBoxes(YardGame yardGame, YardGameView gameView, YardView yardView, YardTemplate yardTemplate)
        {
            ItemsSubView itemsSubView = AddPart<ItemsSubView>(gameView.transform, "ItemsSubView");
            itemsSubView.dropCurvePool = AddPart<UIObjectPool>(itemsSubView.transform, "DropCurvePool");
            itemsSubView.dropMidPtHeight = 1f;
            itemsSubView.dropSpeedMult = 10f;
            foreach (ItemBoxDef itemBoxDef in yardTemplate.itemBoxDefs)
            {
                ItemBoxMultiView itemBoxView = AddItemBoxView(yardGame, gameView, itemsSubView, yardView, itemBoxDef, yardView.GetPlacementPoint(itemBoxDef.placementId));
                yardGame.ModelEventItemBoxUpdated += itemBoxView.OnModelEventItemBoxUpdated;
                yardGame.ModelEventItemBoxUpdated += itemBoxView.UiItemBoxView.OnModelEventItemBoxUpdated;
            }
        }

        /// <summary>
        /// A grid item box view at its placement point, with its items' pool and its tap label (a tap on the label
        /// presses it), kept by the items sub view under its box id.
        /// </summary>
        ItemBoxMultiView AddItemBoxView(BaseGame game, BaseGameView gameView, ItemsSubView itemsSubView, BaseRoomView roomView, ItemBoxDef itemBoxDef, PlacementPt placementPt)
        {
            ItemBoxMultiView itemBoxView = AddPart<ItemBoxMultiView>(itemsSubView.transform, itemBoxDef.itemBoxId);
            itemBoxView.viewTransform = GardenView.Part<Transform>(itemBoxView.transform, "View");
            itemBoxView.origin = itemBoxView.viewTransform;
            itemBoxView.itemPool = AddPart<UIObjectPool>(itemBoxView.viewTransform, "ItemPool");
            itemBoxView.maxDimention = new Vector2Int(2, 5);
            itemBoxView.rowDelta = new Vector2(0f, 0.2f);
            itemBoxView.colDelta = new Vector2(0.3f, 0f);
            itemBoxView.stackDelta = new Vector2(0f, 0.1f);
            UIItemBoxMultiView uiItemBoxView = AddPart<UIItemBoxMultiView>(gameView.roomUiParent ?? gameView.transform, "UIItemBoxView");
            uiItemBoxView.button = AddPart<UnityEngine.UI.Button>(uiItemBoxView.transform, "Button").gameObject.AddComponent<UIButton>();
            uiItemBoxView.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(uiItemBoxView.OnButtonPress);
            uiItemBoxView.onPress += itemBoxView.OnClicked;
            itemBoxView.UiItemBoxView = uiItemBoxView;
            itemBoxView.Initialize(game, gameView, roomView, itemBoxDef, placementPt.ToPlacementSettings());
            itemsSubView.ItemBoxViews.Add(itemBoxDef.itemBoxId, itemBoxView);
            return itemBoxView;
        }
    }
}
