using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeInfo
    {
        /// <summary>
        /// The panel's part of type T (rewards, rating, requirements, ...), or null if it has none.
        /// </summary>
        public T Find<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
