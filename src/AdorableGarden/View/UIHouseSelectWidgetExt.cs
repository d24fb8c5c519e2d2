/*
 * Fills one house choice widget from a template id: the unit icon from the template's first unit
 * id, the request description, and the rendered house, with its select button enabled. A click on
 * select reports the widget's HouseTemplateId to onHouseSelected. OnOpen and OnClose only toggle
 * the select button, and CloseView and the display handlers in the select view call them.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Template;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseSelectWidgetExt
    {

        // ================================================================
        // COMPOSITION
        public static void Initialize(Model.HouseGame game, HouseGameView gameView,
        UIHouseSelectWidget selectWidget, string houseTemplateId)
        {
            HouseTemplate houseTemplate = HouseTemplate.GetById(houseTemplateId);
            selectWidget.unitIcon.Initialize(game, gameView, houseTemplate.unitIds[0]);
            selectWidget.descText.SetText(houseTemplate.reqDes);
            // The button is enabled on every initialize, so a widget that was closed earlier
            // becomes selectable again.
            selectWidget.selectButton.gameObject.SetActive(true);
            selectWidget.houseRndr.Render(game, gameView, houseTemplateId, false);
        }

        // ================================================================
        // UI EVENTS
        public static void OnSelectButtonClick(Model.HouseGame game, HouseGameView gameView, UIHouseSelectWidget selectWidget)
        {
            // Reports the widget's HouseTemplateId property; with no listener the click does
            // nothing.
            selectWidget.onHouseSelected?.Invoke(selectWidget.HouseTemplateId);
        }

        // ================================================================
        // UI ACTIONS
        public static void OnOpen(UIHouseSelectWidget selectWidget)
        {
            selectWidget.selectButton.gameObject.SetActive(true);
        }

        public static void OnClose(UIHouseSelectWidget selectWidget)
        {
            selectWidget.selectButton.gameObject.SetActive(false);
        }
    }
}
