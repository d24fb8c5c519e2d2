/*
 * Sets up the confirm dialog for completing the request house. It stores the caller's confirm
 * callback, shows the first unit of the request house's template, and plays the display animation.
 * Confirm runs the callback and then closes the dialog; cancel only closes it.
 */
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class HouseCompleteConfirmDialogExt
    {
        // ================================================================
        // Composition
        public static void Initialize(
            Model.HouseGame game, HouseGameView gameView,
            HouseCompleteConfirmDialog dialog,
            System.Action onConfirm)
        {
            // The callback is stored before the request-house check, so it is assigned even when
            // the dialog closes at once.
            dialog.OnConfirm = onConfirm;
            Model.House requestHouse = game.houseManager.GetHouse(Model.HouseType.Request);
            if (requestHouse == null)
            {
                // Shouldn't happen — should only enter this UI when request is completed,
                // which implies that there is a request house.
                dialog.RequestClose();
                return;
            }

            Template.HouseTemplate houseTemplate = Template.HouseTemplate.GetById(requestHouse.houseTemplateId);
            // If the template has no unit id, the unit panel is left untouched rather than
            // unloaded.
            if (houseTemplate.unitIds != null && houseTemplate.unitIds.Length > 0)
            {
                dialog.unitInfo.Initialize(game, gameView, houseTemplate.unitIds[0]);
            }

            dialog.dialogAnim.SetTrigger("Display");
        }

        // ================================================================
        // UI EVENTS
        public static void OnConfirmButtonClick(Model.HouseGame game, HouseGameView gameView, HouseCompleteConfirmDialog dialog)
        {
            // The callback runs before the close request, and a null callback is skipped.
            dialog.OnConfirm?.Invoke();
            dialog.RequestClose();
        }

        public static void OnCancelButtonClick(Model.HouseGame game, HouseGameView gameView, HouseCompleteConfirmDialog dialog)
        {
            dialog.RequestClose();
        }
    }
}
