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
    }
}
