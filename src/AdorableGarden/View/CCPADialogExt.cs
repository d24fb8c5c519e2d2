/*
 * Drives the CCPA opt-out dialog. Initialize reads the saved opt-out flag into both the toggle and
 * a static snapshot. Toggle changes only update the view. Confirm raises the change event, saves
 * player data and closes the dialog. If the value now differs from the snapshot, it shows a
 * restart popup that quits the app.
 */
using I2.Loc;
using Miraren.Account;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class CCPADialogExt
    {
        /// <summary>
        /// Opt-out value when the dialog opened, shared statically, so Initialize must run before
        /// confirm for the comparison to hold.
        /// </summary>
        private static bool startingIsOptOut;

        public static void Initialize(GardenGame game, GardenGameView gameView, CCPADialog dialog)
        {
            bool isOptOut = game.settingsManager.isCCPAOptOut;
            startingIsOptOut = isOptOut;
            SetViewIsOptOut(dialog, isOptOut);
        }

        public static void OnToggleValueChanged(GardenGame game, GardenGameView gameView, CCPADialog dialog, bool isOn)
        {
            // Only the label and toggle change here; nothing is stored until confirm.
            SetViewIsOptOut(dialog, isOn);
        }

        public static void OnConfirmButtonClick(GardenGame game, GardenGameView gameView, CCPADialog dialog)
        {
            // Read before the dialog is closed below.
            bool newOptOut = dialog.optInOutToggle.isOn;

            gameView.ViewEventCCPAOptOutChanged?.Invoke(EventDataPool.instance.GetViewEventCCPAOptOutChangedData(dialog.optInOutToggle.isOn));
            MetaManager.instance.GetSubManager<PlayerDataSubManager>().LocalSaveDbPlayerData();
            dialog.RequestClose();

            // Example: opened opted in (false), toggled on (true), so the values differ and the
            // popup appears; both of its callbacks quit the application.
            if (startingIsOptOut != newOptOut)
            {
                MetaManager.instance.view.GetSubView<PopupDialogSubView>().ShowPopupDialog(
                    ScriptLocalization.Legal.RestartRequired, ScriptLocalization.Legal.RestartRequiredDes, ScriptLocalization.Word.Quit,
                    null, false, null, () => { Application.Quit(); }, () => { Application.Quit(); }, true
                );
            }
        }

        private static void SetViewIsOptOut(CCPADialog dialog, bool isOptOut)
        {
            dialog.optInOutToggle.Set(isOptOut, false);
            // The label mirrors the toggle.
            dialog.optInOutToggle.text.SetText(isOptOut ? ScriptLocalization.Legal.OptedOut : ScriptLocalization.Legal.OptedIn);
        }
    }
}
