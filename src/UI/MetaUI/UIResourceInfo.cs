using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// A resource's info panel: its parts (icon, count, ad button) are children found with Find.
    /// </summary>
    public class UIResourceInfo : MonoBehaviour
    {
        public T Find<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
