using System.Collections.Generic;

namespace Miraren.UI.MetaUI
{
    public static class UIDialogGeneric
    {
        public enum Mode
        {
            Type_1
        }
    }

    /// <summary>
    /// A message dialog waiting for the player: its texts and what each answer runs.
    /// </summary>
    public class PopupMessageData
    {
        public StringParamLoc title;
        public StringParamLoc message;
        public StringParamLoc acceptText;
        public StringParamLoc rejectText;
        public PopupMessageManager.DialogCallback acceptedCallback;
        public PopupMessageManager.DialogCallback rejectedCallback;
        public PopupMessageManager.DialogCallback closedCallbackCancel;
        public UIDialogGeneric.Mode mode;
    }

    /// <summary>
    /// Shows message dialogs, newest on top, and runs the callbacks of the answer the player gives.
    /// </summary>
    public partial class PopupMessageManager : MonoBehaviourSingleton<PopupMessageManager>
    {
        public delegate void DialogCallback();

        /// <summary>
        /// What closing the dialog without a button counts as; either way, as its callers expect (the CCPA's quit, the
        /// bundle check's reload, the rate-us wait's end), a reject: the rejected callback, then closedCallbackCancel.
        /// </summary>
        public enum RejectOnCloseType
        {
            UseCallback,
            RejectedEval
        }

        public readonly List<PopupMessageData> openMessages = new List<PopupMessageData>();

        public void PopupMessage(StringParamLoc title, StringParamLoc message, StringParamLoc acceptText,
            StringParamLoc subMessage = null, bool isShowReject = false, StringParamLoc rejectText = null, object cost = null,
            DialogCallback acceptedCallback = null, DialogCallback rejectedCallback = null, DialogCallback closedCallbackCancel = null,
            bool isQueued = false, bool isCloseOnAnswer = true, RejectOnCloseType rejectOnClose = RejectOnCloseType.UseCallback,
            bool isCritical = false, object icon = null, object data = null, UIDialogGeneric.Mode mode = UIDialogGeneric.Mode.Type_1)
        {
            // Callers asking the plain OK give no accept text.
            acceptText ??= I2.Loc.ScriptLocalization.Word.Ok;
            PopupMessageData popup = new PopupMessageData
            {
                title = title, message = message, acceptText = acceptText, rejectText = isShowReject ? rejectText : null,
                acceptedCallback = acceptedCallback, rejectedCallback = rejectedCallback, closedCallbackCancel = closedCallbackCancel,
                mode = mode
            };
            openMessages.Add(popup);
            SkyDebug.Log($"[PopupMessageManager].PopupMessage {(string)title}: {(string)message}");
            MetaManager.MetaView.GetSubView<Miraren.View.PopupDialogSubView>().ShowPopupDialog(title, message, acceptText, subMessage, isShowReject, rejectText,
                () => Accept(popup), () => Reject(popup), isCritical, cost: cost as LootData.Chest);
        }

        public void Accept(PopupMessageData popup)
        {
            Close(popup, popup.acceptedCallback);
        }

        public void Reject(PopupMessageData popup)
        {
            Close(popup, popup.rejectedCallback);
        }

        void Close(PopupMessageData popup, DialogCallback answer)
        {
            if (openMessages.Remove(popup))
            {
                answer?.Invoke();
                popup.closedCallbackCancel?.Invoke();
            }
        }
    }
}
