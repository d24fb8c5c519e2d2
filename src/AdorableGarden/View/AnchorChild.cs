using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The object an Anchor placed from its prefab; it knows the anchor it sits on.
    /// </summary>
    public class AnchorChild : MonoBehaviour
    {
        public Anchor anchor;
    }
}
