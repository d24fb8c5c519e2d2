using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The colliders of a cafe object (and of the child objects shown on it) that special drops keep out of.
    /// </summary>
    public class SpecialDropCollider : MonoBehaviour
    {
        public List<Collider2D> colliders = new List<Collider2D>();

        /// <summary>
        /// Adds colliders (a child object's, when it is shown), each once.
        /// </summary>
        public void AddColliders(List<Collider2D> newColliders)
        {
            foreach (Collider2D collider in newColliders)
            {
                if (collider != null && !colliders.Contains(collider))
                {
                    colliders.Add(collider);
                }
            }
        }

        /// <summary>
        /// Drops the colliders whose objects are gone.
        /// </summary>
        public void ClearUnusedColliders()
        {
            colliders.RemoveAll(collider => collider == null);
        }

        public bool IsIntersecting(Vector2 worldPos)
        {
            foreach (Collider2D collider in colliders)
            {
                if (collider != null && collider.OverlapPoint(worldPos))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
