/*
 * Shows the player's name on the settings panel and opens the rename dialog. Initialize shows the
 * name or a placeholder. Edit opens the dialog, or an error popup when no name manager exists. A
 * model name-changed event re-runs Initialize to show the new name.
 */
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class UINameChangeViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UINameChangeView nameChangeView)
        {
            // A null manager or an empty name both fall back to the placeholder.
            string nameId = game.auxNameManager?.name;
            if (string.IsNullOrEmpty(nameId))
            {
                nameChangeView.nameText.SetText(ScriptLocalization.Settings.NameChangePlaceholder);
            }
            else
            {
                nameChangeView.nameText.SetText(game.auxNameManager.name);
            }
        }

        public static void OnEditButtonClick(BaseGame game, BaseGameView gameView, UINameChangeView nameChangeView)
        {
            // Without a manager the dialog could not be initialized usefully, so an error popup is
            // shown instead.
            if (game.auxNameManager != null)
            {
                UINameChangeDialogExt.OpenNameChangeDialog(game, gameView);
            }
            else
            {
                MetaManager.instance.view.GetSubView<PopupDialogSubView>().ShowPopupDialog(ScriptLocalization.Word.Error, ScriptLocalization.Error.TryLater, ScriptLocalization.Word.Ok, null, false);
            }
        }

        public static void OnModelEventNameChanged(BaseGame game, BaseGameView gameView, UINameChangeView nameChangeView, ModelEventNameChangedData eventData)
        {
            // Re-runs Initialize so the label shows the new name.
            Initialize(game, gameView, nameChangeView);
        }
    }
}
