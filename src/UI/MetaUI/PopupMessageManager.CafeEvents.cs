namespace Miraren.UI.MetaUI
{
    public partial class PopupMessageManager
    {
        /// <summary>
        /// A confirm dialog: confirmAction runs on confirm, rejectAction on the reject button (shown when rejectText
        /// is given), btnCancelAction when it is closed without an answer.
        /// </summary>
        public void PopupMessage(StringParamLoc title, StringParamLoc message, StringParamLoc confirmText, StringParamLoc rejectText,
            DialogCallback confirmAction, DialogCallback rejectAction, DialogCallback btnCancelAction, object cost = null)
        {
            PopupMessage(title, message, confirmText, null, rejectText != null, rejectText, cost, confirmAction, rejectAction, btnCancelAction);
        }
    }
}
