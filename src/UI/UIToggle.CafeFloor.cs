namespace Miraren.UI
{
    public partial class UIToggle
    {
        /// <summary>
        /// Whether the toggle takes taps (Normal) or is greyed and locked.
        /// </summary>
        public ButtonState buttonState { get; set; } = ButtonState.Normal;

        /// <summary>
        /// Whether the toggle takes taps: its button state is Normal.
        /// </summary>
        public bool interactable
        {
            get { return buttonState == ButtonState.Normal; }
            set { buttonState = value ? ButtonState.Normal : ButtonState.Locked; }
        }
    }
}
