using TMPro;

namespace Miraren.UI
{
    public partial class UIButton
    {
        /// <summary>
        /// The button's label.
        /// </summary>
        public TMP_Text buttonText;
    }
}
