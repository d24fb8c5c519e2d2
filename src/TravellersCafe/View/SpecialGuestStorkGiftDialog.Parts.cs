using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class SpecialGuestStorkGiftDialog
    {
        /// <summary>
        /// A blank prefab has no parts: the three gift anchors with their gift button prefabs, the speech text, the
        /// watch-ad buttons and their cost are made here.
        /// </summary>
        void Awake()
        {
            if (buttonAnchors == null)
            {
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
        }
    }

    public partial class SpecialGuestStorkGiftButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button, chest and claimed panels and the chest's info are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }
}
