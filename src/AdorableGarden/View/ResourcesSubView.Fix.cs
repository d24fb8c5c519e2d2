using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class ResourcesSubView
    {
        /// <summary>
        /// Fades the counters in and out; house decor editing turns it off while the player edits.
        /// </summary>
        public Animator anim;
    }
}
