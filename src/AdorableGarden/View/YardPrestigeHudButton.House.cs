using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class YardPrestigeHudButton
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: the anchors of its two button variants, and
        /// its Button, whose click opens the prestige view.
        /// </summary>
        void Awake()
        {
            anchorCanPrestige = anchorCanPrestige != null ? anchorCanPrestige : Part("AnchorCanPrestige");
            anchorCannotPrestige = anchorCannotPrestige != null ? anchorCannotPrestige : Part("AnchorCannotPrestige");
            (GetComponent<UnityEngine.UI.Button>() ?? gameObject.AddComponent<UnityEngine.UI.Button>()).onClick.AddListener(OnButtonClick);
        }

        UIAnchor Part(string partName)
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.AddComponent<UIAnchor>();
        }
    }
}
