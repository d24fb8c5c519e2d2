using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseDecorContainer
    {
        /// <summary>
        /// Makes the part its prefab would hold and does not: the sorting group that layers the decor.
        /// </summary>
        void Awake()
        {
            sortingGroup = sortingGroup != null ? sortingGroup : gameObject.AddComponent<SortingGroup>();
        }
    }
}
