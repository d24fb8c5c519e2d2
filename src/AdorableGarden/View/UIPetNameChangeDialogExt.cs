/*
 * Drives the pet rename dialog. OpenNameChangeDialog loads the prefab from Resources, creates it
 * on the meta overlay, initializes it and opens it. Initialize pre-fills the input with the pet's
 * name or its template name, and every text change re-runs UpdateStatus, which normalizes the
 * input and enables confirm only for a changed name of 3 to 32 non-space characters. Confirm
 * repeats that check before passing the normalized name to the caller's callback, and the dialog
 * closes when a name-change event for the same pet template arrives.
 */
using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using Miraren.View;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetNameChangeDialogExt
    {
        /// <summary>
        /// These bounds apply to the count of non-whitespace characters after normalization, not to
        /// the raw string length.
        /// </summary>
        private const int NAME_LENGTH_MIN = 3;
        private const int NAME_LENGTH_MAX = 32;

        public static UIPetNameChangeDialog OpenNameChangeDialog(GardenGame game, GardenGameView gameView, Pet pet, Action<string> onNameChangeRequested)
        {
            SkyAssetPrefab prefabAsset = new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "event/pet/incubator/prefabs", "UIPetNameChangeDialog" });

            OverlaySubView overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            UIPetNameChangeDialog dialog = overlayView.Create<UIPetNameChangeDialog>(prefabAsset);

            dialog.Initialize(game, gameView, pet, onNameChangeRequested);

            overlayView.Open(dialog);

            return dialog;
        }

        public static void Initialize(GardenGame game, GardenGameView gameView, UIPetNameChangeDialog dialog, Pet pet)
        {
            if (pet == null)
            {
                SkyDebug.LogError("[UIPetNameChangeDialogExt].Initialize Null pet");

                dialog.RequestClose();

                return;
            }
            
            string name = pet.name;

            // A pet without a custom name falls back to its template's name; an unknown template
            // closes the dialog instead.
            if (string.IsNullOrEmpty(name))
            {
                PetUnitTemplate template = UnitTemplate.GetUnitById(pet.templateId) as PetUnitTemplate;

                if (template == null)
                {
                    SkyDebug.LogError("[UIPetNameChangeDialogExt].Initialize Invalid pet template ID [" + pet.templateId + "]");

                    dialog.RequestClose();
                    
                    return;
                }

                name = template.name;
            }

            dialog.inputField.text = name;
            dialog.inputField.interactable = true;
            dialog.inputField.ActivateInputField();

            dialog.warningText.gameObject.SetActive(false);

            // Always update status after a modification to text.
            UpdateStatus(game, gameView, dialog);
        }

        public static void OnInputChanged(GardenGame game, GardenGameView gameView, UIPetNameChangeDialog dialog, string input)
        {
            UpdateStatus(game, gameView, dialog);
        }

        public static void OnConfirmButtonClick(GardenGame game, GardenGameView gameView, UIPetNameChangeDialog dialog)
        {
            string newName = FixInputString(dialog.inputField.text);

            int newNameCharLength = GetStringLengthNoSpace(newName);

            // Mirrors the UpdateStatus rules, so a click is ignored when the name is unchanged or
            // its non-space length is outside 3 to 32.
            if (!string.IsNullOrEmpty(dialog.inputField.text) && newName != dialog.Pet.name && newNameCharLength >= NAME_LENGTH_MIN && newNameCharLength <= NAME_LENGTH_MAX)
            {
                dialog.OnNameChangeRequested?.Invoke(newName);
            }
        }

        public static void OnModelEventPetNameChanged(GardenGame game, GardenGameView gameView, UIPetNameChangeDialog dialog, ModelEventPetNameChangedData eventData)
        {
            // Matching is by template id, so the dialog closes on any name change reported for
            // that template.
            if (eventData.templateId == dialog.Pet.templateId)
            {
                dialog.RequestClose();
            }
        }

        private static string FixInputString(string input)
        {
            // Trims both ends and collapses each run of whitespace into one space, e.g. "  Fluffy
            // Bun " becomes "Fluffy Bun".
            return Regex.Replace(input.Trim(), @"\s+", " ");
        }

        private static int GetStringLengthNoSpace(string input)
        {
            int counter = 0;

            // Only non-whitespace characters are counted, so "Fluffy Bun" counts 9.
            foreach (char c in input)
            {
                if (!char.IsWhiteSpace(c))
                {
                    counter++;
                }
            }

            return counter;
        }

        private static bool UpdateStatus(GardenGame game, GardenGameView gameView, UIPetNameChangeDialog dialog)
        {
            bool canSubmit = false;

            string newName = FixInputString(dialog.inputField.text);

            int newNameCharLength = GetStringLengthNoSpace(newName);

            if (string.IsNullOrEmpty(newName) || newName == dialog.Pet.name || newNameCharLength < NAME_LENGTH_MIN || newNameCharLength > NAME_LENGTH_MAX)
            {
                canSubmit = false;

                // The count warning shows only for non-empty text outside the limits; an empty or
                // unchanged name greys the button without a warning.
                if (!string.IsNullOrEmpty(newName) && (newNameCharLength < NAME_LENGTH_MIN || newNameCharLength > NAME_LENGTH_MAX))
                {
                    dialog.warningText.gameObject.SetActive(true);

                    dialog.warningText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Settings.NameChangeCharCount, NAME_LENGTH_MIN, NAME_LENGTH_MAX));
                }
                else
                {
                    dialog.warningText.gameObject.SetActive(false);
                }
            }
            else
            {
                canSubmit = true;

                dialog.warningText.gameObject.SetActive(false);
            }

            // The return value mirrors the button state; the callers here ignore it.
            if (canSubmit)
            {
                dialog.confirmButton.buttonState = ButtonState.Normal;

                return true;
            }
            else
            {
                dialog.confirmButton.buttonState = ButtonState.Grey;

                return false;
            }
        }
    }
}
