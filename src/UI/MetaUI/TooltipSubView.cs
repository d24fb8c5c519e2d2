using TMPro;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// Shows one tooltip at a time, next to the object it explains: a new one replaces the one showing.
    /// </summary>
    public partial class TooltipSubView : MonoBehaviour
    {
        /// <summary>
        /// The tooltip made when the caller gives no prefab of its own.
        /// </summary>
        public SkyAssetPrefab defaultTooltipPrefab;

        public GameObject CurTooltip { get; private set; }
        public Transform CurAnchor { get; private set; }
        /// <summary>
        /// Whether the showing tooltip closes at the next tap anywhere.
        /// </summary>
        public bool IsCloseOnTap { get; private set; }

        /// <summary>
        /// Shows the prefab's tooltip at the anchor.
        /// </summary>
        public GameObject OpenTooltip(Transform anchor, SkyAssetPrefab prefab, bool isCloseOnTap)
        {
            CloseTooltip();
            CurTooltip = prefab != null && prefab.IsSet() ? prefab.Instantiate() : new GameObject("Tooltip");
            CurTooltip.transform.SetParent(transform, false);
            CurTooltip.transform.position = anchor.position;
            CurAnchor = anchor;
            IsCloseOnTap = isCloseOnTap;
            return CurTooltip;
        }

        /// <summary>
        /// Shows a tooltip with the title and description at the anchor (the default tooltip when no prefab is given).
        /// </summary>
        public GameObject OpenTooltip(Transform anchor, string title, string desc, bool isCloseOnTap, SkyAssetPrefab prefab = null)
        {
            GameObject tooltip = OpenTooltip(anchor, prefab ?? defaultTooltipPrefab, isCloseOnTap);
            ObjectData texts = tooltip.GetComponent<ObjectData>() ?? tooltip.AddComponent<ObjectData>();
            texts.GetData<TextMeshProUGUI>("Title").SetText(title);
            texts.GetData<TextMeshProUGUI>("Desc").SetText(desc);
            return tooltip;
        }

        public void CloseTooltip()
        {
            if (CurTooltip != null)
            {
                Destroy(CurTooltip);
            }
            CurTooltip = null;
            CurAnchor = null;
        }
    }
}
