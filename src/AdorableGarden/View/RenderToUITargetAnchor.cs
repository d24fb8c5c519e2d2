using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A UI anchor that shows an object rendered off-screen (a unit, an avatar, a crop): its
    /// target child's rawImage holds the render's texture.
    /// </summary>
    public partial class RenderToUITargetAnchor : UIAnchor
    {
        /// <summary>
        /// The target placed on this anchor, made (with its raw image) when none is placed.
        /// </summary>
        public RenderToUITarget AddOrGetTarget()
        {
            RenderToUITarget target = AddOrGetChild<RenderToUITarget>();
            if (target.rawImage == null)
            {
                target.rawImage = target.GetOrAddComponent<RawImage>();
            }
            return target;
        }
    }

    /// <summary>
    /// Where a render to UI is drawn.
    /// </summary>
    public partial class RenderToUITarget : MonoBehaviour
    {
        public RawImage rawImage;
    }
}
