using TMPro;

namespace Miraren.UI
{
    public partial class UIOverlayDialog
    {
        /// <summary>
        /// The dialog's texts; a confirm dialog fills the ones it is given.
        /// </summary>
        public TMP_Text titleText;
        public TMP_Text contentText;
        public TMP_Text footnoteText;

        /// <summary>
        /// Accepting calls acceptCallback, rejecting calls rejectCallback (either may be null); either
        /// answer closes the overlay.
        /// </summary>
        public void Initialize(System.Action acceptCallback, System.Action rejectCallback)
        {
            dialog.onDialogAccepted.AddListener(_ => acceptCallback?.Invoke());
            dialog.onDialogRejected.AddListener(_ => rejectCallback?.Invoke());
        }
    }
}
