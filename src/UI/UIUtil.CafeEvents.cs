using UnityEngine;

namespace Miraren.UI
{
    public static partial class UIUtil
    {
        /// <summary>
        /// A copy of the prefab's view under parent.
        /// </summary>
        public static T CreateUI<T>(T prefab, Transform parent, bool worldPositionStays = false) where T : Component
        {
            return Object.Instantiate(prefab, parent, worldPositionStays);
        }

        /// <summary>
        /// The view T made from the prefab asset, under parent.
        /// </summary>
        public static T CreateUI<T>(SkyAssetPrefab prefab, Transform parent, bool worldPositionStays = false) where T : Component
        {
            T ui = prefab.Instantiate<T>();
            ui.transform.SetParent(parent, worldPositionStays);
            return ui;
        }
    }
}
