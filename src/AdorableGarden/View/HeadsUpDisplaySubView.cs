using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden's heads-up display; its HUD buttons are components on its children.
    /// </summary>
    public partial class HeadsUpDisplaySubView : MonoBehaviour
    {
        /// <summary>
        /// The HUD's button of this type, shown or hidden; null when the HUD has none.
        /// </summary>
        public T GetButton<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
