using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// What the house and the guides need of a unit's body: the part a click selects, and its facing.
    /// </summary>
    public partial class UnitSprite
    {
        public SelectableObject selectableObj;

        /// <summary>
        /// Facing right is drawn mirrored on x (SetOrientation).
        /// </summary>
        public bool IsFacingRight => transform.localScale.x < 0;
    }
}
