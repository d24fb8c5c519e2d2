using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class RenderToUITargetAnchor
    {
        /// <summary>
        /// The target placed on this anchor, or null when none is placed.
        /// </summary>
        public RenderToUITarget Target => GetChild<RenderToUITarget>();
    }

    public partial class RenderToUITarget
    {
        /// <summary>
        /// What renders into this target; null while nothing does.
        /// </summary>
        public RenderToUISource Source;
    }

    /// <summary>
    /// Renders an object (a unit, an avatar) off-screen for a RenderToUITarget to show.
    /// </summary>
    public partial class RenderToUISource : MonoBehaviour
    {
        public GameObject renderedObj;

        public void SetRenderObj(GameObject obj)
        {
            renderedObj = obj;
        }

        /// <summary>
        /// The T on the rendered object, or null when nothing is rendered.
        /// </summary>
        public T GetRenderedObj<T>() where T : Component
        {
            return renderedObj != null ? renderedObj.GetComponent<T>() : null;
        }
    }
}
