using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern
{
    /// <summary>
    /// The layer the lantern and valentine events put on the cafe while they run: one pool of picked-up
    /// lanterns per lantern type (0 to 3), and the host of the pickup coroutines.
    /// </summary>
    public class LiveEventLanternSubView : MonoBehaviour
    {
        public GameObjectPool[] lanternPools;

        /// <summary>
        /// A blank prefab has no parts: a pool a lantern type (0 to 3) is made here, its copies picked-up lanterns
        /// with their sprite.
        /// </summary>
        void Awake()
        {
            lanternPools = new GameObjectPool[4];
            for (int i = 0; i < lanternPools.Length; i++)
            {
                lanternPools[i] = new GameObject("LanternPool" + i).AddComponent<GameObjectPool>();
                lanternPools[i].transform.SetParent(transform, false);
                lanternPools[i].prefab = new GameObject("PickedUpLantern" + i);
                lanternPools[i].prefab.SetActive(false);
                lanternPools[i].prefab.transform.SetParent(lanternPools[i].transform, false);
                lanternPools[i].prefab.AddComponent<PickedUpLanternView>().spriteRndr = lanternPools[i].prefab.AddComponent<SpriteRenderer>();
            }
        }
    }
}
