// Stands in for UnityEngine.Component: GetComponents into a caller's list.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component
    {
        /// <summary>
        /// Fills results (cleared first) with the object's components of type T.
        /// </summary>
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }
    }
}
