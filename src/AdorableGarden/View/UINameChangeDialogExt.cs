/*
 * Runs the rename dialog. Opening it creates the prefab on the overlay and runs Initialize, which
 * fills the current name and credit count and then runs UpdateStatus. Each edit re-runs
 * UpdateStatus, which validates the normalized name, shows the length warning and enables or
 * disables confirm. Confirm repeats the same checks and raises a rename request. The dialog closes
 * only when the model reports the name changed.
 */
using System.Text.RegularExpressions;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class UINameChangeDialogExt
    {
        /// <summary>
        /// Both bounds count non-whitespace characters after FixInputString, inclusive.
        /// </summary>
        private const int NAME_LENGTH_MIN = 3;
        private const int NAME_LENGTH_MAX = 32;

        public static UINameChangeDialog OpenNameChangeDialog(BaseGame game, BaseGameView gameView)
        {
            var assetRef = new SkyAssetPrefab(AssetLoadType.Bundled, "meta/settings/prefabs", "UINameChangeDialog");
            var uiOverlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var nameChangeDialog = uiOverlaySubView.Create<UINameChangeDialog>(assetRef);
            nameChangeDialog.Initialize(game, gameView);
            uiOverlaySubView.Open(nameChangeDialog);
            return nameChangeDialog;
        }

        public static void Initialize(BaseGame game, BaseGameView gameView, UINameChangeDialog dialog)
        {
            // Without a name manager the field is emptied and locked, and UpdateStatus leaves
            // confirm disabled.
            if (game.auxNameManager != null)
            {
                var nameText = game.auxNameManager.name;
                dialog.inputField.text = nameText;

                int nameChangeCredits = game.auxNameManager.nameChangeCredits;
                dialog.creditsText.SetText(new StringParamLoc(ScriptLocalization.Settings.NameChangeCredits, nameChangeCredits));

                // With zero credits the field's interactable state is not changed here.
                if (nameChangeCredits > 0) // Name change avaiable
                {
                    dialog.inputField.interactable = true;
                    dialog.inputField.ActivateInputField();
                }

                // Hidden up front, but the UpdateStatus call below may show it again for a
                // prefilled name.
                dialog.warningText.gameObject.SetActive(false);
            }
            else
            {
                dialog.inputField.text = string.Empty;
                dialog.inputField.interactable = false;
            }
            UpdateStatus(game, gameView, dialog);
        }

        public static void OnInputChanged(BaseGame game, BaseGameView gameView, UINameChangeDialog dialog, string input)
        {
            UpdateStatus(game, gameView, dialog);
        }

        public static void OnConfirmButtonClick(BaseGame game, BaseGameView gameView, UINameChangeDialog dialog)
        {
            // No name manager means no request is sent.
            if (game.auxNameManager == null) return;

            int nameCreditsNum = game.auxNameManager.nameChangeCredits;
            // Example: "  Rose   Bud " becomes "Rose Bud", which counts 7 characters, within
            // 3..32.
            string input = FixInputString(dialog.inputField.text);
            int lenNoSpace = GetStringLengthNoSpace(input);

            // Whitespace-only text passes the raw non-empty check but normalizes to length 0 and
            // fails the minimum.
            if (nameCreditsNum > 0 && !string.IsNullOrEmpty(dialog.inputField.text)
                && input != game.auxNameManager.name && lenNoSpace >= NAME_LENGTH_MIN && lenNoSpace <= NAME_LENGTH_MAX)
            {
                // The dialog stays open here; it closes on the model's name-changed event.
                gameView.ViewEventNameChangeRequested?.Invoke(EventDataPool.instance.GetViewEventNameChangeRequestedData(input));
            }
        }

        public static void OnModelEventNameChanged(BaseGame game, BaseGameView gameView, UINameChangeDialog dialog, ModelEventNameChangedData eventData)
        {
            dialog.RequestClose();
        }

        private static string FixInputString(string input)
        {
            // Trims the ends and collapses each whitespace run to one space, so padded duplicates
            // of the current name compare equal.
            return Regex.Replace(input.Trim(), @"\s+", " ");
        }

        private static int GetStringLengthNoSpace(string input)
        {
            int lenNoSpace = 0;
            foreach (char c in input)
            {
                if (char.IsWhiteSpace(c) == false) lenNoSpace++;
            }
            return lenNoSpace;
        }

        private static bool UpdateStatus(BaseGame game, BaseGameView gameView, UINameChangeDialog dialog)
        {
            bool isInputValid = false;
            if (game.auxNameManager != null)
            {
                int nameCreditsNum = game.auxNameManager.nameChangeCredits;
                dialog.creditsText.SetColor(nameCreditsNum > 0 ? dialog.hasCreditColor : dialog.noCreditColor);

                string input = FixInputString(dialog.inputField.text);
                int lenNoSpace = GetStringLengthNoSpace(input);
                // Example: "Al" counts 2, below 3, so it is invalid.
                bool isLengthInvalid = lenNoSpace < NAME_LENGTH_MIN || lenNoSpace > NAME_LENGTH_MAX;

                // Rejected when there are no credits, the input is empty, the name is unchanged or
                // the length is out of range.
                if (nameCreditsNum <= 0 || string.IsNullOrEmpty(input) || input == game.auxNameManager.name || isLengthInvalid)
                {
                    isInputValid = false;
                    // The warning shows only for a non-empty name with a bad length; no credits or
                    // an unchanged name hides it.
                    if (!string.IsNullOrEmpty(input) && isLengthInvalid)
                    {
                        dialog.warningText.gameObject.SetActive(true);
                        dialog.warningText.SetText(new StringParamLoc(ScriptLocalization.Settings.NameChangeCharCount, NAME_LENGTH_MIN, NAME_LENGTH_MAX));
                    }
                    else
                    {
                        dialog.warningText.gameObject.SetActive(false);
                    }
                }
                else
                {
                    isInputValid = true;
                    dialog.warningText.gameObject.SetActive(false);
                }
            }

            // The confirm button state always follows the validation result.
            if (isInputValid)
            {
                dialog.confirmButton.buttonState = ButtonState.ACTIVE;
                return true;
            }
            else
            {
                dialog.confirmButton.buttonState = ButtonState.DEACTIVE;
                return false;
            }
        }
    }
}
