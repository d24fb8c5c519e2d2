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
    }
}
