namespace Miraren.UI
{
    public partial class UIToggle
    {
        /// <summary>
        /// Whether the toggle takes taps (Normal) or is greyed and locked.
        /// </summary>
        public ButtonState buttonState { get; set; } = ButtonState.Normal;
    }
}
