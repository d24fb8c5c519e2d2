using TMPro;

namespace Miraren.AdorableGarden.View
{
    public partial class UICostButton
    {
        /// <summary>
        /// The label of the button (e.g. "Retry (1/3)" on the gacha reroll).
        /// </summary>
        public TMP_Text buttonText => button?.buttonText;
    }
}
