using Miraren.UI.MetaUI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class SpecialGuestStorkGiftDialog
    {
        /// <summary>
        /// A blank prefab has no parts: the three gift anchors with their gift button prefabs, the speech text, the
        /// watch-ad buttons and their cost are made here, and a tap on the watch-ad buttons claims all. Its close button
        /// is hidden until a gift is picked (a close before the pick left the stork waiting for good).
        /// </summary>
        void Awake()
        {
            if (buttonAnchors == null)
            {
                JoinCloseButton();
                CloseButton.gameObject.SetActive(false);
                buttonAnchors = new UIAnchor[3];
                buttonPrefabs = new SkyAssetPrefab[3];
                for (int i = 0; i < 3; i++)
                {
                    buttonAnchors[i] = new GameObject("ButtonAnchor" + i).AddComponent<UIAnchor>();
                    buttonAnchors[i].transform.SetParent(transform, false);
                    buttonPrefabs[i] = new SkyAssetPrefab(AssetLoadType.AssetBundle, "units/specialguests/stork/prefabs", "SpecialGuestStorkGiftButton" + i) { component = typeof(SpecialGuestStorkGiftButton) };
                }
            }
            BlankPrefabParts.Add(this);
            watchAdButtons.AddComponent<Button>().onClick.AddListener(() => onClaimAllButtonClick?.Invoke());
        }
    }

    public partial class SpecialGuestStorkGiftButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button, chest and claimed panels and the chest's info are made here, and a
        /// tap on the button panel picks the gift.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            (buttonPanel.GetComponent<Button>() ?? buttonPanel.AddComponent<Button>()).onClick.AddListener(() => onClick?.Invoke());
        }
    }
}
