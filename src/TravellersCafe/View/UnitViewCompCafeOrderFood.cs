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

        /// <summary>
        /// A blank prefab has no parts: the bubble's locator is made here, a child of the unit (the button comes from the pool).
        /// </summary>
        void Awake()
        {
            if (locRequestBubble == null)
            {
                locRequestBubble = new GameObject("LocRequestBubble").transform;
                locRequestBubble.SetParent(transform, false);
            }
        }
    }
}
