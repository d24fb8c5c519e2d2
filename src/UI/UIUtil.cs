using TMPro;
using UnityEngine;

namespace Miraren.UI
{
    public static partial class UIUtil
    {
        /// <summary>
        /// Shows or hides the object; a missing object is skipped.
        /// </summary>
        public static void SetDisplay(GameObject obj, bool isDisplay)
        {
            if (obj != null && obj.activeSelf != isDisplay)
            {
                obj.SetActive(isDisplay);
            }
        }

        /// <summary>
        /// Shows a short text at position on the overlay layer (or under parent) and removes it after duration seconds.
        /// </summary>
        public static void AddFloatingText(StringParamLoc text, float duration = 1.5f, float scale = 1f, Vector3 position = default, Transform parent = null)
        {
            TextMeshProUGUI label = new GameObject("FloatingText").AddComponent<TextMeshProUGUI>();
            label.text = text;
            label.transform.SetParent(parent ?? MetaManager.MetaView?.GetSubView<View.OverlaySubView>()?.transform, false);
            label.transform.position = position;
            label.transform.localScale = Vector3.one * scale;
            Object.Destroy(label.gameObject, duration);
        }

        public static void AddFloatingText(StringParamLoc text, Vector3 viewportPos)
        {
            AddFloatingText(text, position: viewportPos);
        }
    }
}
