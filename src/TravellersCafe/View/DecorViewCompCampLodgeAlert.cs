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

        /// <summary>
        /// A blank prefab has no parts: the alert's locator is made here, a child of the decor.
        /// </summary>
        void Awake()
        {
            if (locAlert == null)
            {
                locAlert = new GameObject("LocAlert").transform;
                locAlert.SetParent(transform, false);
            }
        }
    }
}
