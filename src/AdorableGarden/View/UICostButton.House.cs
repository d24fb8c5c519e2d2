using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UICostButton
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: the button and its label, and the cost, ads and
        /// alternative cost panels, texts and chest infos.
        /// </summary>
        void Awake()
        {
            nonAdsCostPanel = nonAdsCostPanel != null ? nonAdsCostPanel : Part<Transform>("NonAdsCostPanel").gameObject;
            adsCostPanel = adsCostPanel != null ? adsCostPanel : Part<Transform>("AdsCostPanel").gameObject;
            altCostPanel = altCostPanel != null ? altCostPanel : Part<Transform>("AltCostPanel").gameObject;
            button = button != null ? button : Part<UIButton>("Button");
            button.buttonText = button.buttonText != null ? button.buttonText : Part<TextMeshProUGUI>("ButtonText");
            costText = costText != null ? costText : Part<TextMeshProUGUI>("CostText");
            costInfo = costInfo != null ? costInfo : Part<UIChestInfo>("CostInfo");
            adsText = adsText != null ? adsText : Part<TextMeshProUGUI>("AdsText");
            adsInfo = adsInfo != null ? adsInfo : Part<UIAdsInfo>("AdsInfo");
            altCostText = altCostText != null ? altCostText : Part<TextMeshProUGUI>("AltCostText");
            altCostInfo = altCostInfo != null ? altCostInfo : Part<UIChestInfo>("AltCostInfo");
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.AddComponent<T>();
        }
    }
}
