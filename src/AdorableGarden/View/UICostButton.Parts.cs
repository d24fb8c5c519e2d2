using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UICostButton
    {
        /// <summary>
        /// A blank prefab has no parts: the price panel (its chest info and text) and the ad panel
        /// (its ad info) are made here, as the prefab's children, and the button, whose click reaches
        /// OnButtonClick.
        /// </summary>
        void Awake()
        {
            nonAdsCostPanel = nonAdsCostPanel != null ? nonAdsCostPanel : Part<Transform>("NonAdsCostPanel").gameObject;
            costInfo = costInfo != null ? costInfo : Part<UIChestInfo>("CostInfo");
            costText = costText != null ? costText : Part<TextMeshProUGUI>("CostText");
            adsCostPanel = adsCostPanel != null ? adsCostPanel : Part<Transform>("AdsCostPanel").gameObject;
            adsInfo = adsInfo != null ? adsInfo : Part<UIAdsInfo>("AdsInfo");
            adsText = adsText != null ? adsText : Part<TextMeshProUGUI>("AdsText");
            altCostPanel = altCostPanel != null ? altCostPanel : Part<Transform>("AltCostPanel").gameObject;
            altCostInfo = altCostInfo != null ? altCostInfo : Part<UIChestInfo>("AltCostInfo");
            altCostText = altCostText != null ? altCostText : Part<TextMeshProUGUI>("AltCostText");
            if (button == null)
            {
                button = Part<UnityEngine.UI.Button>("Button").gameObject.AddComponent<UIButton>();
            }
            button.onClick.AddListener(OnButtonClick);
            button.buttonText = button.buttonText != null ? button.buttonText : Part<TextMeshProUGUI>("ButtonText");
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.GetComponent<T>() ?? part.AddComponent<T>();
        }
    }
}
