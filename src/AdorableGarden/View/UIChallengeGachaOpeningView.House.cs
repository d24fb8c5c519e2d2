using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeGachaOpeningView
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: the reroll and buy buttons (their
        /// clicks reroll for an ad and buy the draw), the two timers and the effect pool.
        /// </summary>
        void Awake()
        {
            if (rerollButton == null)
            {
                rerollButton = Part<UICostButton>("RerollButton");
                rerollButton.onClick = OnRerollButtonClick;
            }
            if (buyButton == null)
            {
                buyButton = Part<UICostButton>("BuyButton");
                buyButton.onClick = OnBuyButtonClick;
            }
            rerollTimerPanel = rerollTimerPanel != null ? rerollTimerPanel : Part<Transform>("RerollTimerPanel").gameObject;
            rerollTimerText = rerollTimerText != null ? rerollTimerText : Part<TextMeshProUGUI>("RerollTimerText");
            endTimerText = endTimerText != null ? endTimerText : Part<TextMeshProUGUI>("EndTimerText");
            vfxPool = vfxPool != null ? vfxPool : Part<UIObjectPool>("VfxPool");
        }

        /// <summary>
        /// While open, the view follows the draw's items: a reroll shows the new ones, a purchase
        /// (no items left) closes it.
        /// </summary>
        public override void OnOpen()
        {
            game.ModelEventChallengeGachaItemsUpdated -= OnModelEventChallengeGachaItemsUpdated;
            game.ModelEventChallengeGachaItemsUpdated += OnModelEventChallengeGachaItemsUpdated;
        }

        public override void OnClose()
        {
            game.ModelEventChallengeGachaItemsUpdated -= OnModelEventChallengeGachaItemsUpdated;
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.AddComponent<T>();
        }
    }
}
