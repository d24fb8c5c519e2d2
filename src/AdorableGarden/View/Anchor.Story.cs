using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class Anchor
    {
        /// <summary>
        /// Places an instance of the prefab here unless a child is already placed, and gives the
        /// placed child's AnchorChild (null when there is no prefab).
        /// </summary>
        public new AnchorChild AddChild()
        {
            Transform placed = base.AddChild();
            if (placed == null)
            {
                return null;
            }
            AnchorChild anchorChild = placed.GetComponent<AnchorChild>();
            if (anchorChild == null)
            {
                anchorChild = placed.gameObject.AddComponent<AnchorChild>();
            }
            anchorChild.anchor = this;
            return anchorChild;
        }

        /// <summary>
        /// The object placed on this anchor, or null.
        /// </summary>
        public Transform Child => child;
    }
}
