using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Child objects of a decor shown by the decor's state.
    /// </summary>
    public class DecorViewCompChildObject : DecorViewComp
    {
        public GameObject childInstance;
        public SkyAssetPrefab childPrefab;
        public Transform locChild;

        /// <summary>
        /// A blank prefab has no parts: the child's locator is made here, a child of the decor.
        /// </summary>
        void Awake()
        {
            if (locChild == null)
            {
                locChild = new GameObject("LocChild").transform;
                locChild.SetParent(transform, false);
            }
        }
    }
}
