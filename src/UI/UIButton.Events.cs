namespace Miraren.UI
{
    public partial class UIButton
    {
        /// <summary>
        /// Whether the button takes taps; false disables it, true gives it back its normal state.
        /// </summary>
        public bool IsInteractable
        {
            get { return buttonState != ButtonState.Disabled; }
            set { buttonState = value ? ButtonState.Normal : ButtonState.Disabled; }
        }
    }
}
