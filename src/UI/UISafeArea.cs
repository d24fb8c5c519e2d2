using System.Collections.Generic;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// Fits its RectTransform to the screen's safe area (what no notch covers). A view that swaps
    /// its layout calls ForceUpdateSafeAreas so every live one fits itself again.
    /// </summary>
    public class UISafeArea : MonoBehaviour
    {
        static readonly List<UISafeArea> activeSafeAreas = new List<UISafeArea>();

        void OnEnable()
        {
            if (!activeSafeAreas.Contains(this))
                activeSafeAreas.Add(this);
            ApplySafeArea();
        }

        void OnDisable()
        {
            activeSafeAreas.Remove(this);
        }

        /// <summary>
        /// Sets the anchors to the safe area as a fraction of the screen.
        /// </summary>
        public void ApplySafeArea()
        {
            RectTransform rectTransform = transform as RectTransform;
            if (rectTransform == null || Screen.width <= 0 || Screen.height <= 0)
                return;

            Rect safeArea = Screen.safeArea;
            rectTransform.anchorMin = new Vector2(safeArea.xMin / Screen.width, safeArea.yMin / Screen.height);
            rectTransform.anchorMax = new Vector2(safeArea.xMax / Screen.width, safeArea.yMax / Screen.height);
        }

        public static void ForceUpdateSafeAreas()
        {
            for (int i = 0; i < activeSafeAreas.Count; i++)
                activeSafeAreas[i].ApplySafeArea();
        }
    }
}
