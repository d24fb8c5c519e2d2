using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIFloorUnlockWidget
    {
        /// <summary>
        /// A blank prefab has no parts: the unlock button (its click asks for the unlock) and the
        /// cost are made here.
        /// </summary>
        void Awake()
        {
            if (unlockButton == null)
            {
                unlockButton = GardenView.Part<Button>(transform, "UnlockButton").gameObject.AddComponent<UIButton>();
                unlockButton.onClick.AddListener(OnUnlockButtonClick);
            }
            uiCost = uiCost != null ? uiCost : GardenView.Part<UIResourceInfo>(transform, "UICost");
        }
    }

    public partial class UIFloorLevelButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click reaches the floor), the level text,
        /// the alert anchor and the level-up widget's place are made here.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                button = GardenView.Part<Button>(transform, "Button").gameObject.AddComponent<UIButton>();
                button.onClick.AddListener(OnButtonClick);
            }
            levelText = levelText != null ? levelText : GardenView.Part<TextMeshProUGUI>(transform, "LevelText");
            anchorAlert = anchorAlert != null ? anchorAlert : GardenView.Part<UIAnchor>(transform, "AnchorAlert");
            locLevelUpWidget = locLevelUpWidget != null ? locLevelUpWidget : GardenView.Part<Transform>(transform, "LocLevelUpWidget");
        }
    }

    public partial class UIFloorLevelUpWidget
    {
        /// <summary>
        /// A blank prefab has no parts: each is made here, the level-up button with its button, the
        /// star selectors with their five (blank) star counts, and its canvas, drawn by a UI camera
        /// (where a level-up's rewards fly up from).
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).levelUpButton);
            if (GetComponent<Canvas>() == null)
                gameObject.AddComponent<Canvas>().worldCamera = GardenView.Part<Camera>(transform, "UICamera");
            foreach (SpriteSelector selector in new[] { starTotalSelector, starCurSelector })
            {
                selector.sprites = selector.sprites ?? new Sprite[5];
                selector.gameObject.AddComponent<SpriteRenderer>();
            }
        }
    }
}
