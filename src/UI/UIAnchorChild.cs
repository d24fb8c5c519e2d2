using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// The object a UIAnchor placed from its prefab; it knows the anchor it sits on. The
    /// Transform an anchor's AddChild gives converts to it, adding the component on first use.
    /// </summary>
    public class UIAnchorChild : MonoBehaviour
    {
        public Miraren.UI.MetaUI.UIAnchor anchor;

        public static implicit operator UIAnchorChild(Transform placed)
        {
            if (placed == null)
            {
                return null;
            }
            UIAnchorChild anchorChild = placed.GetComponent<UIAnchorChild>();
            if (anchorChild == null)
            {
                anchorChild = placed.gameObject.AddComponent<UIAnchorChild>();
            }
            if (anchorChild.anchor == null && placed.parent != null)
            {
                anchorChild.anchor = placed.parent.GetComponent<Miraren.UI.MetaUI.UIAnchor>();
            }
            return anchorChild;
        }
    }
}
