using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// Keeps this UI element over a target (a UI element, or a world object seen through a camera), sized to the
    /// target (or to a set world size) plus margins; a static one is placed once.
    /// </summary>
    public class RectTransformFollow : MonoBehaviour
    {
        public bool isStatic;
        public float leftMargin;
        public float rightMargin;
        public float topMargin;
        public float botMargin;

        Transform target;
        Camera targetCamera;
        Vector2? worldSize;
        bool isPlaced;

        public void SetTarget(Transform target, Transform parent = null)
        {
            this.target = target;
            if (parent != null)
            {
                transform.SetParent(parent, false);
            }
            isPlaced = false;
        }

        public void SetTargetCamera(Camera camera)
        {
            targetCamera = camera;
        }

        public void SetWorldSize(Vector2 size)
        {
            worldSize = size;
        }

        void LateUpdate()
        {
            if (target == null || (isStatic && isPlaced))
            {
                return;
            }
            Vector3 position = targetCamera != null ? targetCamera.WorldToScreenPoint(target.position) : target.position;
            Vector2 size = worldSize ?? ((target as RectTransform)?.rect.size ?? Vector2.zero);
            transform.position = position + new Vector3(rightMargin - leftMargin, topMargin - botMargin) * 0.5f;
            if (transform is RectTransform rect)
            {
                rect.sizeDelta = size + new Vector2(leftMargin + rightMargin, topMargin + botMargin);
            }
            isPlaced = true;
        }
    }

    public static partial class RectTransformExt
    {
        /// <summary>
        /// The canvas the element is drawn on; with none, throws if raiseCanvasExcp, else null.
        /// </summary>
        public static Canvas GetCanvas(this RectTransform rectTransform, bool raiseCanvasExcp = true)
        {
            Canvas canvas = rectTransform.GetComponentInParent<Canvas>();
            if (canvas == null && raiseCanvasExcp)
            {
                throw new UnityException("[RectTransformExt].GetCanvas no canvas above " + rectTransform.name);
            }
            return canvas;
        }
    }
}
