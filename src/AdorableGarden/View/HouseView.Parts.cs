using System.Linq;
using Miraren.AdorableGarden.Template;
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

        /// <summary>
        /// Makes the placements of the house template's decor that the prefab would hold and does
        /// not, one a step apart along the wall.
        /// </summary>
        void AddDecorPlacements()
        {
            HouseTemplate houseTemplate = HouseTemplate.GetById(HouseTemplateId);
            foreach (string placementId in houseTemplate == null ? new string[0] : houseTemplate.decorPlacementIds.Values.SelectMany(ids => ids))
            {
                if (GetPlacementPoint(placementId) == null)
                {
                    GameObject placement = new GameObject(placementId);
                    placement.transform.SetParent(transform, false);
                    placement.transform.localPosition = new Vector3(GetComponentsInChildren<PlacementPt>().Length, 2f, 0f);
                    placement.AddComponent<PlacementPt>().placementId = placementId;
                }
            }
        }
    }
}
