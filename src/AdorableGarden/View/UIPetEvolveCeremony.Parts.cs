using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIPetEvolveCeremony
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, and the two options (an evolve choice offers two),
        /// each with its icon, its cost button (its click selects the option), its selected panel and its confirm
        /// button (its click takes the selected option); the close, skip-hat and reroll buttons run their clicks.
        /// </summary>
        void Awake()
        {
            if (uiOptions == null)
            {
                uiOptions = new Option[2];
                for (int i = 0; i < uiOptions.Length; i++)
                {
                    int optionIndex = i;
                    Transform optionPart = GardenView.Part<RectTransform>(transform, "Option" + i);
                    uiOptions[i] = new Option
                    {
                        icon = GardenView.Part<SkyAssetSpriteRenderer>(optionPart, "Icon"),
                        uiCost = GardenView.Part<UICostButton>(optionPart, "UICost"),
                        selectedPanel = GardenView.Part<RectTransform>(optionPart, "SelectedPanel").gameObject,
                        confirmButton = GardenView.Part<UICostButton>(optionPart, "ConfirmButton"),
                    };
                    uiOptions[i].uiCost.button.onClick.AddListener(() => OnOptionButtonClick(optionIndex));
                    uiOptions[i].confirmButton.button.onClick.AddListener(OnSelectButtonClick);
                }
                BlankPrefabParts.Add(this);
                closeButton.onClick.AddListener(OnCloseButtonClick);
                skipHatButton.onClick.AddListener(OnSkipHatButtonClick);
                rerollButton.button.onClick.AddListener(OnRerollButtonClick);
            }
        }
    }
}
