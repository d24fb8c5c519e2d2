using System;
using TMPro;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// An on/off switch with a label; onValueChanged hears changes made with notification.
    /// </summary>
    public partial class UIToggle : MonoBehaviour
    {
        public TMP_Text text;
        public Action<bool> onValueChanged;

        bool m_isOn;

        public bool isOn
        {
            get { return m_isOn; }
            set { Set(value, true); }
        }

        /// <summary>
        /// Switches the toggle; isNotify tells the listeners. The label (text) is the caller's to set: this
        /// toggle has no on/off labels of its own, so updateText changes nothing here.
        /// </summary>
        public void Set(bool isOn, bool isNotify = true, bool updateText = true)
        {
            bool isChanged = m_isOn != isOn;
            m_isOn = isOn;
            if (isChanged && isNotify)
                onValueChanged?.Invoke(isOn);
        }
    }
}
