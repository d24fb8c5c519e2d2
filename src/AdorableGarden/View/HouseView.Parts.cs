using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseView
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: the placements of the house's first
        /// four units (HouseViewUtil's ids) and the parent its units stand under.
        /// </summary>
        void Awake()
        {
            for (int unitIndex = 0; unitIndex < 4; unitIndex++)
            {
                GameObject placement = new GameObject(HouseViewUtil.GetUnitPlacementId(unitIndex));
                placement.transform.SetParent(transform, false);
                placement.transform.localPosition = new Vector3(-3f + unitIndex * 2f, 0f, 0f);
                placement.AddComponent<PlacementPt>().placementId = placement.name;
            }
            if (unitParent == null)
            {
                unitParent = new GameObject("UnitParent").transform;
                unitParent.SetParent(transform, false);
            }
        }
    }
}
