using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Holds a sprite inside a box: the sprite keeps its aspect and is scaled down to fit maxSize.
    /// </summary>
    public class UISpritePivot : MonoBehaviour
    {
        public Vector2 maxSize = Vector2.one;

        /// <summary>
        /// The scale that fits a sprite of the given size into maxSize (never above 1).
        /// </summary>
        public float GetFitScale(Vector2 spriteSize)
        {
            if (spriteSize.x <= 0f || spriteSize.y <= 0f)
            {
                return 1f;
            }
            return Mathf.Min(1f, Mathf.Min(maxSize.x / spriteSize.x, maxSize.y / spriteSize.y));
        }
    }
}
