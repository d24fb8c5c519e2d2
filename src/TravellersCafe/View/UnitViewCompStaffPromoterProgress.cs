using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The staff promoter's auto promote progress icon.
    /// </summary>
    public class UnitViewCompStaffPromoterProgress : UnitViewCompUIIcon
    {
        public GameObject iconInstance;
    }
}
