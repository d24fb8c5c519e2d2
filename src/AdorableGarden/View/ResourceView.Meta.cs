using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class ResourceView
    {
        /// <summary>
        /// The tap on the resource (it opens the store where the resource is sold); optional in the prefab.
        /// </summary>
        public Button button;
    }
}
