using TMPro;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// A prefab part (a header, a label cell, a badge) whose one text the code fills.
    /// </summary>
    public class UIText : MonoBehaviour
    {
        public TextMeshProUGUI text;

        void Awake()
        {
            if (text == null)
            {
                text = GetComponentInChildren<TextMeshProUGUI>(true) ?? gameObject.AddComponent<TextMeshProUGUI>();
            }
        }
    }
}
