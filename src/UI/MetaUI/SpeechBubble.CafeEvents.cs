namespace Miraren.UI.MetaUI
{
    public partial class SpeechBubble
    {
        /// <summary>
        /// Changes the text of the message on show (a count going down ...), leaving the bubble as it is.
        /// </summary>
        public void SetMessageText(StringParamLoc message)
        {
            if (messages != null && messageIndex < messages.Length)
            {
                messages[messageIndex].text = message;
            }
            if (text != null)
            {
                text.text = message;
            }
        }

        /// <summary>
        /// Hides the bubble at once, whether or not it may be interrupted.
        /// </summary>
        public void ForceHide()
        {
            Hide();
        }
    }
}
