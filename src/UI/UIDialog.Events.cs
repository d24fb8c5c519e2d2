using System;
using TMPro;

namespace Miraren.UI
{
    public partial class UIOverlayDialog
    {
        public TMP_Text titleText;
        public TMP_Text contentText;
        public TMP_Text footnoteText;

        /// <summary>
        /// What the dialog's answers do: acceptCallback on accept, rejectCallback on reject (either
        /// may be null); the dialog closes on both as before.
        /// </summary>
        public void Initialize(Action acceptCallback, Action rejectCallback)
        {
            if (dialog == null)
            {
                dialog = GetComponent<UIDialog>() ?? gameObject.AddComponent<UIDialog>();
            }
            if (acceptCallback != null)
            {
                dialog.onDialogAccepted.AddListener(_ => acceptCallback());
            }
            if (rejectCallback != null)
            {
                dialog.onDialogRejected.AddListener(_ => rejectCallback());
            }
        }
    }
}
