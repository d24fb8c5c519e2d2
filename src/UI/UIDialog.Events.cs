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
        /// What the dialog's answers do: onConfirm on accept, onCancel on reject (either
        /// may be null); the dialog closes on both as before.
        /// </summary>
        public void Initialize(Action onConfirm, Action onCancel)
        {
            if (dialog == null)
            {
                dialog = GetComponent<UIDialog>() ?? gameObject.AddComponent<UIDialog>();
            }
            if (onConfirm != null)
            {
                dialog.onDialogAccepted.AddListener(_ => onConfirm());
            }
            if (onCancel != null)
            {
                dialog.onDialogRejected.AddListener(_ => onCancel());
            }
        }
    }
}
