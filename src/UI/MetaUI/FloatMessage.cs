namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// A text shown for a while in a bubble over the game.
    /// </summary>
    public static class FloatMessage
    {
        /// <summary>
        /// One text and how long it stays (seconds; negative: until the player taps on).
        /// </summary>
        public class Message
        {
            public StringParamLoc text;
            public float duration;

            public Message(StringParamLoc text, float duration)
            {
                this.text = text;
                this.duration = duration;
            }
        }

        public static Message ToMessage(StringParamLoc text, float duration = -1f)
        {
            return new Message(text, duration);
        }

        public static Message[] ToMessages(float dismissTime, params StringParamLoc[] texts)
        {
            return System.Array.ConvertAll(texts, text => new Message(text, dismissTime));
        }
    }

    /// <summary>
    /// Something that shows float messages and can be dismissed by a tap while it is interruptable.
    /// </summary>
    public interface IFloatMessage
    {
        bool GetIsInterruptable();
        void SetIsInterruptable(bool isInterruptable);
        void Hide();
    }
}
