using System.Collections.Generic;
using UnityEngine;

namespace Miraren.UI
{
    public partial class UIObjectPool
    {
        /// <summary>
        /// Exactly count copies in use (see GetAndReleaseRemaining&lt;T&gt;), as their transforms.
        /// </summary>
        public List<Transform> GetAndReleaseRemaining(int count) => GetAndReleaseRemaining<Transform>(count);

        /// <summary>
        /// The active copies in use, as objects.
        /// </summary>
        public List<GameObject> GetActiveObjects() => GetActiveObjects<Transform>().ConvertAll(copy => copy.gameObject);
    }
}
