using UnityEngine;

namespace Miraren.UI
{
    public partial class UITextInt
    {
        /// <summary>
        /// The text shown in place of the number, or null.
        /// </summary>
        public string OverrideFormat { get; private set; }

        public Color color
        {
            get => text != null ? text.color : Color.white;
            set
            {
                if (text != null)
                    text.color = value;
            }
        }

        /// <summary>
        /// Shows overrideFormat instead of the number until ClearOverrideFormat.
        /// </summary>
        public void SetOverrideFormat(string overrideFormat)
        {
            OverrideFormat = overrideFormat;
            text?.SetText(overrideFormat);
        }

        /// <summary>
        /// Shows the number again.
        /// </summary>
        public void ClearOverrideFormat()
        {
            OverrideFormat = null;
            text?.SetText(string.Join(separator, values));
        }
    }
}
