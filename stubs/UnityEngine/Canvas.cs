// Stand-in for the Unity engine (UnityEngine): UI canvases, canvas groups and the layout rectangle of a RectTransform, computed from its parent's rect, anchors, pivot and sizeDelta.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    /// <summary>Layout as in Unity, without a layout pass: anchoredPosition is the pivot's offset from the anchor reference point in the parent's rect, and changing anchors or pivot keeps it.</summary>
    public partial class RectTransform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return m_anchorMin; }
            set { Vector2 kept = anchoredPosition; m_anchorMin = value; anchoredPosition = kept; }
        }

        public Vector2 anchorMax
        {
            get { return m_anchorMax; }
            set { Vector2 kept = anchoredPosition; m_anchorMax = value; anchoredPosition = kept; }
        }

        public Vector2 pivot
        {
            get { return m_pivot; }
            set { Vector2 kept = anchoredPosition; m_pivot = value; anchoredPosition = kept; }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference(); }
            set { Vector2 at = AnchorReference() + value; localPosition = new Vector3(at.x, at.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = ParentSize();
                Vector2 size = new Vector2(sizeDelta.x + parentSize.x * (m_anchorMax.x - m_anchorMin.x), sizeDelta.y + parentSize.y * (m_anchorMax.y - m_anchorMin.y));
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 parentSize = ParentSize();
            sizeDelta = axis == Axis.Horizontal
                ? new Vector2(size - parentSize.x * (m_anchorMax.x - m_anchorMin.x), sizeDelta.y)
                : new Vector2(sizeDelta.x, size - parentSize.y * (m_anchorMax.y - m_anchorMin.y));
        }

        /// <summary>
        /// With no RectTransform parent the parent size is zero, so a root rect is just sizeDelta
        /// whatever its anchors; Unity instead sizes the rect of a screen-space canvas root to the
        /// screen, which nothing here does.
        /// </summary>
        Vector2 ParentSize()
        {
            return m_parent is RectTransform parentRect ? parentRect.rect.size : Vector2.zero;
        }

        Vector2 AnchorReference()
        {
            if (!(m_parent is RectTransform parentRect))
            {
                return Vector2.zero;
            }
            Rect area = parentRect.rect;
            return new Vector2(area.x + area.width * (m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x),
                area.y + area.height * (m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y));
        }
    }
}
