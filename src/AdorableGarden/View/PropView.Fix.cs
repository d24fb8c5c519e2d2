using System.Collections.Generic;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public partial class PropView
    {
        /// <summary>
        /// The sorting layer the prop's sprites draw on once placed.
        /// </summary>
        public string startingSortLayer = GardenSortingLayer.Room;
        readonly List<SortingGroup> sortingGroups = new List<SortingGroup>();

        public void AddSortingGroup(SortingGroup sortingGroup)
        {
            if (sortingGroup != null && !sortingGroups.Contains(sortingGroup))
            {
                sortingGroups.Add(sortingGroup);
            }
        }

        public void SetSortingLayer(string layerName)
        {
            foreach (SortingGroup group in sortingGroups)
            {
                if (group != null)
                {
                    group.sortingLayerName = layerName;
                }
            }
        }
    }
}
