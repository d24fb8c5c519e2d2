using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class YardPrestigeView
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: the title, thumbnail, hint, prestige
        /// button (its click asks for the prestige) and the pool its rewards are listed in.
        /// </summary>
        void Awake()
        {
            titleText = titleText != null ? titleText : Part<TextMeshProUGUI>("TitleText");
            thumbnailRndr = thumbnailRndr != null ? thumbnailRndr : Part<SkyAssetSpriteRenderer>("ThumbnailRndr");
            hintText = hintText != null ? hintText : Part<TextMeshProUGUI>("HintText");
            if (prestigeButton == null)
            {
                prestigeButton = Part<UIButton>("PrestigeButton");
                prestigeButton.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(OnPrestigeButtonClick);
            }
            rewardsPool = rewardsPool != null ? rewardsPool : Part<UIObjectPool>("RewardsPool");
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.AddComponent<T>();
        }
    }
}
