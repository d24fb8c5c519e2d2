using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The view part that drives one floor of the garden: its floor view and floor id.
    /// </summary>
    public class FloorSubView : MonoBehaviour
    {
        public FloorView FloorView;
        public string FloorId => FloorView.FloorId;
    }
}
