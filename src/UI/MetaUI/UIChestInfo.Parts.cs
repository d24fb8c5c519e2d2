using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    public partial class UIChestInfo
    {
        /// <summary>
        /// A blank prefab has no parts: the icon (its loot anchor placing a resource display, as no loot pool is at
        /// hand), the count (its text and panel) and the tooltip (its button) are made here, as its children.
        /// </summary>
        void Awake()
        {
            if (GetComponentInChildren<UIChestInfoIcon>(true) != null || GetComponentInChildren<UIChestInfoCount>(true) != null || GetComponentInChildren<UIChestInfoTooltip>(true) != null)
            {
                return;
            }
            UIChestInfoIcon icon = AddPart<UIChestInfoIcon>(transform, "Icon");
            icon.anchorLoot = AddPart<UIAnchor>(icon.transform, "AnchorLoot");
            icon.anchorLoot.SetPrefab(new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", "UIResource") { component = typeof(UIResource) });
            BlankPrefabParts.Add(AddPart<UIChestInfoCount>(transform, "Count"));
            BlankPrefabParts.Add(AddPart<UIChestInfoTooltip>(transform, "Tooltip"));
        }

        internal static T AddPart<T>(Transform parent, string partName) where T : Component
        {
            T part = new GameObject(partName, typeof(RectTransform)).AddComponent<T>();
            part.transform.SetParent(parent, false);
            return part;
        }
    }
}
