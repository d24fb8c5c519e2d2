/*
 * Works out whether the decor shop guest HUD button should show, and asks the anchor to re-check
 * when the guest unit enters or leaves. The button shows only when a unit with the guest template
 * id exists and is in its wait-for-click state. The current shop window id must also differ from
 * the one last recorded as opened, so a window that was already opened keeps the button hidden.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// 控制礼店客人 HUD 入口按钮的显隐——客人就位且本期商店窗口未打开过时才显示。
    /// </summary>
    public static class DecorShopGuestHudButtonAnchorExt
    {
        private const string GUEST_UNIT_TEMPLATE_ID = "DailyDecorShopGuestUnitTemplate";

        public static bool IsDisplayButton(GardenGame game, GardenGameView gameView, DecorShopGuestHudButtonAnchor hudButtonAnchor)
        {
            // A null game hides the button instead of throwing.
            if (game == null)
            {
                return false;
            }
            return IsGuestLanded(game) && game.dailyDecorShopManager.lastOpenedWindowId != DailyDecorShopController.GetShopWindowId();
        }

        private static bool IsGuestLanded(GardenGame game)
        {
            var unit = game.GetUnit(game.GetUnitIdByTemplateId(GUEST_UNIT_TEMPLATE_ID));
            // The type test is false for a null state or any other state, so the guest must be
            // waiting for a click before the button can appear.
            return unit != null && unit.unitState is UnitStateDecorShopGuestWaitForClick;
        }

        // 客人进入/离开时刷新按钮显隐
        public static void OnModelEventUnitEntered(GardenGame game, GardenGameView gameView, DecorShopGuestHudButtonAnchor hudButtonAnchor, ModelEventUnitEnteredData eventData)
        {
            // Units from other templates are ignored, so only the guest's arrival or departure
            // triggers a re-check of the display.
            if (eventData.unit.templateId == GUEST_UNIT_TEMPLATE_ID)
            {
                hudButtonAnchor.CheckAndUpdateButtonDisplay();
            }
        }

        public static void OnModelEventUnitExited(GardenGame game, GardenGameView gameView, DecorShopGuestHudButtonAnchor hudButtonAnchor, ModelEventUnitExitedData eventData)
        {
            if (eventData.unit.templateId == GUEST_UNIT_TEMPLATE_ID)
            {
                hudButtonAnchor.CheckAndUpdateButtonDisplay();
            }
        }
    }
}
