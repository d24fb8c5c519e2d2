using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class DecorInfo
    {
        /// <summary>
        /// A blank prefab has no parts: the unlock requirements' part (with its pool of requirement texts) is made here.
        /// </summary>
        void Awake()
        {
            if (Find<DecorInfoUnlockReqs>() == null)
            {
                DecorInfoUnlockReqs unlockReqs = new GameObject("DecorInfoUnlockReqs", typeof(RectTransform)).AddComponent<DecorInfoUnlockReqs>();
                unlockReqs.transform.SetParent(transform, false);
                BlankPrefabParts.Add(unlockReqs);
            }
        }
    }
}
