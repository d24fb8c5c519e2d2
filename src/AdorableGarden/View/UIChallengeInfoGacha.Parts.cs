using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeInfoGacha
    {
        /// <summary>
        /// A blank prefab has no parts: the draw's lootbox and tag infos, its item and available
        /// counts, the open button (its click rolls the draw) and the timer panel with its text.
        /// </summary>
        void Awake()
        {
            lootboxInfo = lootboxInfo != null ? lootboxInfo : GardenView.Part<StoreItemInfoLootbox>(transform, "LootboxInfo");
            itemCountText = itemCountText != null ? itemCountText : GardenView.Part<TextMeshProUGUI>(transform, "ItemCountText");
            availableText = availableText != null ? availableText : GardenView.Part<TextMeshProUGUI>(transform, "AvailableText");
            openButton = openButton != null ? openButton : GardenView.Part<Button>(transform, "OpenButton");
            openButton.onClick.AddListener(OnOpenButtonClick);
            timerPanel = timerPanel != null ? timerPanel : GardenView.Part<Transform>(transform, "TimerPanel").gameObject;
            timerText = timerText != null ? timerText : GardenView.Part<TextMeshProUGUI>(timerPanel.transform, "TimerText");
        }
    }
}
