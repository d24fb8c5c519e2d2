namespace Miraren.UI
{
    public partial class UITextInt
    {
        string m_originalFormat;

        /// <summary>
        /// The label's text as authored, with {0} where the number goes ("{0}" when it has no such text).
        /// </summary>
        public string originalFormat
        {
            get
            {
                if (m_originalFormat == null)
                {
                    m_originalFormat = text != null && text.text != null && text.text.Contains("{0}") ? text.text : "{0}";
                }
                return m_originalFormat;
            }
            set { m_originalFormat = value; }
        }
    }
}
