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
    }
}
