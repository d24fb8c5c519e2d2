using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public partial class PropView
    {
        /// <summary>
        /// The sorting layer the prop's sprites are drawn on.
        /// </summary>
        public string startingSortLayer;

        /// <summary>
        /// The sorting groups of the prop's placed sprites.
        /// </summary>
        public List<SortingGroup> sortingGroups = new List<SortingGroup>();

        public void AddSortingGroup(SortingGroup sortingGroup)
        {
            if (sortingGroup != null && !sortingGroups.Contains(sortingGroup))
            {
                sortingGroups.Add(sortingGroup);
            }
        }

        public void SetSortingLayer(string layerName)
        {
            foreach (var group in sortingGroups.Where(g => g != null))
                group.sortingLayerName = layerName;
        }
    }
}
