using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Helpers on game objects the views share.
    /// </summary>
    public static partial class GameObjectExt
    {
        /// <summary>
        /// Puts the object and everything below it on the layer, so a part added under a drawn
        /// object is drawn with it.
        /// </summary>
        public static void SetLayerInHierarchy(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
            {
                SetLayerInHierarchy(child.gameObject, layer);
            }
        }
    }
}
