using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Sub-view holding the camera that shows the game's world; UI placed over world objects follows through it.
    /// </summary>
    public partial class CameraSubView : MonoBehaviour
    {
        public Camera targetCamera;
    }
}
