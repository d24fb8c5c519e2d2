using System.Collections.Generic;
using UnityEngine;

namespace Miraren
{
    public partial class GameObjectPool
    {
        /// <summary>
        /// The looks a new copy may take; GetRandom makes a new copy from one of them, picked at random.
        /// </summary>
        public GameObject[] prefabVariants;

        /// <summary>
        /// Exactly count copies in use, in order: the pool hands everything back, then takes count again.
        /// </summary>
        public List<T> GetAndReleaseRemaining<T>(int count) where T : Component
        {
            ReleaseAll();
            List<T> result = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                result.Add(Get<T>());
            }
            return result;
        }

        /// <summary>
        /// A copy in use; a new copy takes one of the prefab variants, picked at random.
        /// </summary>
        public T GetRandom<T>() where T : Component
        {
            if (prefabVariants != null && prefabVariants.Length > 0)
            {
                prefab = prefabVariants[UnityEngine.Random.Range(0, prefabVariants.Length)];
            }
            return Get<T>();
        }
    }
}
