using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The tutorial highlight: a pool of frames that follow the highlighted objects, drawn by its
    /// own camera above the game.
    /// </summary>
    public class TutorialHighlightWidget : MonoBehaviour
    {
        public Camera cam;
        public UIObjectPool highlightPool;
        public UIWidget widget;

        /// <summary>
        /// Makes the parts its prefab would hold and does not.
        /// </summary>
        void Awake()
        {
            cam = cam != null ? cam : gameObject.AddComponent<Camera>();
            widget = widget != null ? widget : gameObject.AddComponent<UIWidget>();
            if (highlightPool == null)
            {
                highlightPool = gameObject.AddComponent<UIObjectPool>();
                highlightPool.prefab = new GameObject("HighlightFrame", typeof(RectTransform), typeof(RectTransformFollow));
                highlightPool.prefab.SetActive(false);
            }
        }
    }
}
