/*
 * Wraps the account list with a confirm button. It keeps SelectedPid in step with the scroller's
 * selection and shows the confirm button only while a non-empty pid is selected. Confirm hands
 * SelectedPid to onConfirm.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public static class ChooseAccountViewExt
    {
        public static void Start(ChooseAccountView accountView)
        {
            // Reapplies the stored selection so the button's visibility matches it.
            OnPlayerSelected(accountView, accountView.SelectedPid);
        }

        public static void Initialize(ChooseAccountView accountView, List<dbPlayer> players, string curPid)
        {
            accountView.scroller.Initialize(players, curPid, false, false);
            // Cleared before subscribing so that re-initializing does not stack handlers.
            accountView.scroller.onSelected = null;
            accountView.scroller.onSelected += (pid) => { OnPlayerSelected(accountView, pid); };
            
            OnPlayerSelected(accountView, curPid);
        }

        ////////////////
        // Event handlers
        ////////////////

        public static void OnConfirmButtonClick(ChooseAccountView accountView)
        {
            accountView.onConfirm?.Invoke(accountView.SelectedPid);
        }

        private static void OnPlayerSelected(ChooseAccountView accountView, string pid)
        {
            accountView.SelectedPid = pid;

            if (string.IsNullOrEmpty(pid))
            {
                accountView.confirmButton.gameObject.SetActive(false);
            }
            else
            {
                accountView.confirmButton.gameObject.SetActive(true);
            }
        }
    }
}
