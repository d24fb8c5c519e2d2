using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A guest's anger shown over the unit.
    /// </summary>
    public class UnitViewCompAngry : UnitViewComp
    {
        public GameObject angryBubble;
        public Transform locBubble;

        /// <summary>
        /// A blank prefab has no parts: the bubble's locator is made here, a child of the unit (the bubble comes when anger starts).
        /// </summary>
        void Awake()
        {
            if (locBubble == null)
            {
                locBubble = new GameObject("LocBubble").transform;
                locBubble.SetParent(transform, false);
            }
        }
    }
}
