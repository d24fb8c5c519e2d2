/*
 * Handles a tap on the decor shop guest HUD button by raising the view's unit-clicked event for
 * the guest unit, which it finds by template id. When the garden's floor view at index 1 exists,
 * the camera first moves to frame that floor and the click is raised in MakeVisible's callback.
 * Otherwise the click is raised at once.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// DecorShopGuestHudButton 的点击处理。
    /// 点击后镜头移动到花园中索引为 1 的楼层，再触发礼店客人的单位点击事件。
    /// </summary>
    public static class DecorShopGuestHudButtonExt
    {
        private const string GUEST_UNIT_TEMPLATE_ID = "DailyDecorShopGuestUnitTemplate";

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, DecorShopGuestHudButton hudButton)
        {
            long unitId = GetGuestUnitId(game);
            // A non-positive id is treated as "no guest present", so the tap does nothing.
            if (unitId <= 0)
            {
                return;
            }
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            // The target floor is always index 1 of the garden template's floor list, chosen
            // without looking at the guest unit itself.
            Floor floor = game.floorManager.GetFloor(gardenTemplate.GetFloorByIndex(1).defId);
            // If either the floor model or its view is missing, the code takes the else branch, so
            // the click still fires without any camera move.
            FloorView floorView = floor == null ? null : gameView.GetSubView<GardenSubView>().GardenView.GetFloorView(floor.floorId);
            if (floorView != null)
            {
                (gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl).MakeVisible(floorView.GetBounds(), DG.Tweening.Ease.Unset, -1, () =>
                {
                    // Raising the click inside the callback puts it after MakeVisible has run its
                    // camera move for the floor bounds.
                    gameView.ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(unitId));
                });
            }
            else
            {
                gameView.ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(unitId));
            }
        }

        private static long GetGuestUnitId(GardenGame game)
        {
            return game.GetUnitIdByTemplateId(GUEST_UNIT_TEMPLATE_ID);
        }
    }
}
