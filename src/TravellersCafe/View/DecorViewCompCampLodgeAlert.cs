using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The camp lodge's alert.
    /// </summary>
    public class DecorViewCompCampLodgeAlert : DecorViewComp
    {
        public GameObject alertInstance;
        public Transform locAlert;
        public int updateFrameCount;
    }
}
