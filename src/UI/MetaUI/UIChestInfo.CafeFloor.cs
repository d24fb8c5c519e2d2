using UnityEngine;

namespace Miraren.UI.MetaUI
{
    public partial class UIChestInfo
    {
        /// <summary>
        /// The part of the chest's display of kind T (its icon, its count ...), or null when it has none.
        /// </summary>
        public T GetChestInfoUI<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
