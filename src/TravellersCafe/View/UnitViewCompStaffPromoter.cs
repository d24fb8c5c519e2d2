using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The staff promoter's icon.
    /// </summary>
    public class UnitViewCompStaffPromoter : UnitViewCompUIIcon
    {
        public GameObject iconInstance;
    }
}
