using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One decor of a decor set as shown in the set's view.
    /// </summary>
    public partial class DecorSetItemView : MonoBehaviour
    {
        /// <summary>
        /// Which way the drawing faces, the parts tinted while the decor is not built, and the built mark.
        /// </summary>
        public bool isFaceRight;
        public UIColorOverride[] lockedColorOverrides = new UIColorOverride[0];
        public GameObject unlockedIcon;
    }
}
