using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeGachaOpeningView
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: the reroll and buy buttons, the two
        /// timers and the effect pool.
        /// </summary>
        void Awake()
        {
            rerollButton = rerollButton != null ? rerollButton : Part<UICostButton>("RerollButton");
            buyButton = buyButton != null ? buyButton : Part<UICostButton>("BuyButton");
            rerollTimerPanel = rerollTimerPanel != null ? rerollTimerPanel : Part<Transform>("RerollTimerPanel").gameObject;
            rerollTimerText = rerollTimerText != null ? rerollTimerText : Part<TextMeshProUGUI>("RerollTimerText");
            endTimerText = endTimerText != null ? endTimerText : Part<TextMeshProUGUI>("EndTimerText");
            vfxPool = vfxPool != null ? vfxPool : Part<UIObjectPool>("VfxPool");
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.AddComponent<T>();
        }
    }
}
