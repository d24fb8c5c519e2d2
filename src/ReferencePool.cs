using Miraren.UI;
using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// A pool of copies that each carry a T (e.g. a pooled effect); Get hands out a copy with its
    /// transform and T, ReleaseAll takes every copy back.
    /// </summary>
    public class ReferencePool<T> : UIObjectPool where T : Component
    {
        /// <summary>
        /// A copy taken from the pool.
        /// </summary>
        public class Data
        {
            public readonly T reference;
            public Transform transform => reference.transform;

            public Data(T reference)
            {
                this.reference = reference;
            }
        }

        public new Data Get()
        {
            return new Data(Get<T>());
        }
    }

    /// <summary>
    /// A world object (e.g. an effect) that a ReferencePool hands out.
    /// </summary>
    public class GameObjectPoolable : MonoBehaviour
    {
    }
}
