using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseCategoryButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click picks the category), the label,
        /// the selected and not-selected panels, the lock panel and the alert and new anchors
        /// (each placing a blank badge).
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                button = GardenView.Part<Button>(transform, "Button");
                button.onClick.AddListener(OnButtonClick);
            }
            text = text != null ? text : GardenView.Part<Text>(transform, "Text");
            selectedPanels = selectedPanels ?? new[] { GardenView.Part<Transform>(transform, "SelectedPanel").gameObject };
            notSelectedPanels = notSelectedPanels ?? new[] { GardenView.Part<Transform>(transform, "NotSelectedPanel").gameObject };
            lockPanel = lockPanel != null ? lockPanel : GardenView.Part<Transform>(transform, "LockPanel").gameObject;
            anchorAlert = anchorAlert != null ? anchorAlert : GardenView.Part<UIAnchor>(transform, "AnchorAlert");
            anchorNew = anchorNew != null ? anchorNew : GardenView.Part<UIAnchor>(transform, "AnchorNew");
            anchorAlert.SetPrefab(anchorAlert.prefab ?? new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", "AnchorAlert"));
            anchorNew.SetPrefab(anchorNew.prefab ?? new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", "AnchorNew"));
        }
    }
}
