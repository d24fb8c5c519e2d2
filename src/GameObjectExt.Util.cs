using UnityEngine;

namespace Miraren
{
    public static partial class GameObjectExt
    {
        /// <summary>
        /// The first T found on the transform or on its parents, walking up one parent at a time,
        /// active or not; null when none of them has one.
        /// </summary>
        public static T GetComponentInParentRecursive<T>(this Transform transform) where T : Component
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T component = current.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }
    }
}
