/*
 * Runs the CCPA opt-out dialog. Initialize reads the saved opt-out flag from the player's
 * settings, remembers it as the starting value and shows it on the toggle. A toggle change only
 * relabels the view; nothing is stored until confirm. Confirm raises the view event with the
 * toggle state, saves player data locally and closes the dialog. If the value differs from the
 * starting one, it then shows a restart-required popup whose callbacks quit the application.
 */
using I2.Loc;
using PopupMessageManager = Miraren.UI.MetaUI.PopupMessageManager;
using MonoBehaviourSingleton = Miraren.UI.MetaUI.PopupMessageManager;
using DialogCallback = Miraren.UI.MetaUI.PopupMessageManager.DialogCallback;

namespace Miraren.TravellersCafe.View
{
    public static class CCPADialogController
    {
        /// <summary>
        /// Static, so it is shared by every dialog instance; Initialize must run before confirm for
        /// the comparison to hold.
        /// </summary>
        static bool startingIsOptOut;

        public static void Initialize(CoreGameView gameView, CCPADialog ccpaDialog)
        {
            // Any null link in the settings chain counts as opted in (false).
            var isOptOut = MetaManager.instance.GetSubManager<Account.PlayerDataSubManager>().GetDbPlayerData()?.playerDataManager?.settingsManager?.isCCPAOptOut ?? false;
            startingIsOptOut = isOptOut;
            SetViewIsOptOut(ccpaDialog, isOptOut);
        }

        public static void OnToggleValueChanged(CoreGameView gameView, CCPADialog ccpaDialog, bool isOn)
        {
            SetViewIsOptOut(ccpaDialog, isOn);
        }
     
        public static void OnConfirmButtonClick(CoreGameView gameView, CCPADialog ccpaDialog)
        {
            var isOptOut = ccpaDialog.optInOutToggle.isOn;

            // Listeners receive the change before the local save below runs.
            gameView.ViewEventCCPAOptOutChanged?.Invoke(EventsData.EventDataPool.instance.GetViewEventCCPAOptOutChangedData(ccpaDialog.optInOutToggle.isOn));

            MetaManager.instance.GetSubManager<Account.PlayerDataSubManager>().LocalSaveDbPlayerData();

            ccpaDialog.Close();

            // The popup appears only when the choice changed, for example starting false and
            // confirming true.
            if (startingIsOptOut != isOptOut)
            {
                // Both callbacks quit, so the popup offers no way back into the game.
                MonoBehaviourSingleton.instance.PopupMessage(ScriptLocalization.Legal.RestartRequired, ScriptLocalization.Legal.RestartRequiredDes, ScriptLocalization.Word.Quit,
                        null, false, null, null,
                        () =>
                        {
                            UnityEngine.Application.Quit();
                        },
                        () =>
                        {
                            UnityEngine.Application.Quit();
                        },
                        null, false, true,
                        rejectOnClose: PopupMessageManager.RejectOnCloseType.UseCallback
                    );
            }
        }

        static void SetViewIsOptOut(CCPADialog dialog, bool isOptOut)
        {
            // updateText is false because the label is set on the next line from the localized
            // opted-out or opted-in string.
            dialog.optInOutToggle.Set(isOptOut, updateText: false);
            dialog.optInOutToggle.text.SetText(isOptOut ? ScriptLocalization.Legal.OptedOut : ScriptLocalization.Legal.OptedIn);
        }
    }

}
