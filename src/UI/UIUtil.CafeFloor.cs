using TMPro;
using UnityEngine;

namespace Miraren.UI
{
    public static partial class UIUtil
    {
        /// <summary>
        /// A small floating text in color (e.g. the points a tap scored), shown at position on the overlay layer (or
        /// under parent) and removed after duration seconds.
        /// </summary>
        public static void AddFloatingTextSmall(StringParamLoc text, float duration, float scale, Vector3 position, Transform parent, Color color)
        {
            TextMeshProUGUI label = new GameObject("FloatingTextSmall").AddComponent<TextMeshProUGUI>();
            label.text = text;
            label.color = color;
            label.transform.SetParent(parent ?? MetaManager.MetaView?.GetSubView<View.OverlaySubView>()?.transform, false);
            label.transform.position = position;
            label.transform.localScale = Vector3.one * scale;
            Object.Destroy(label.gameObject, duration);
        }
    }
}
