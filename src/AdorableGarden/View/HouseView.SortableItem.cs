using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseView
    {
        /// <summary>
        /// One item of a sorting pass: its transform and sort key, its height along the sort axis,
        /// and the sorting group (and house object) that receive the order.
        /// </summary>
        public struct SortableItem
        {
            public Transform t;
            public long instanceId;
            public float y;
            public int sortingLayerId;
            public SortingGroup sortingGroup;
            public IHouseObjectView houseObj;
        }
    }
}
