using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A guest's food order shown over the unit.
    /// </summary>
    public class UnitViewCompCafeOrderFood : UnitViewComp
    {
        public Transform locRequestBubble;
        public OrderFoodButton orderFoodButton;
    }
}
