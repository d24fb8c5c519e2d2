using System;
using UnityEngine;

namespace Miraren
{
    public static partial class GameObjectExt
    {
        /// <summary>
        /// Puts the object and everything below it on the layer, except objects already on one of
        /// the excluded layers, which keep theirs (their children are still visited).
        /// </summary>
        public static void SetLayerInHierarchy(this GameObject gameObject, int layer, int[] excludeLayers)
        {
            if (excludeLayers == null || Array.IndexOf(excludeLayers, gameObject.layer) < 0)
            {
                gameObject.layer = layer;
            }
            foreach (Transform child in gameObject.transform)
            {
                SetLayerInHierarchy(child.gameObject, layer, excludeLayers);
            }
        }
    }
}
