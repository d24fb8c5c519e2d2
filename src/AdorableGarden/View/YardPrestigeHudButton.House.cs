using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class YardPrestigeHudButton
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: the anchors of its two button variants (the
        /// can-prestige one placing a button with the pool its rewards are listed in), and its Button, whose
        /// click opens the prestige view.
        /// </summary>
        void Awake()
        {
            if (anchorCanPrestige == null)
            {
                anchorCanPrestige = Part("AnchorCanPrestige");
                anchorCanPrestige.SetPrefab(new SkyAssetPrefab(AssetLoadType.AssetBundle, "yardgame/ui/prefabs", "YardPrestigeHudButtonCanPrestige") { components = new[] { typeof(UIButton), typeof(UIObjectPool) } });
            }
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
