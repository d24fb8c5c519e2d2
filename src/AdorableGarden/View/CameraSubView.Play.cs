using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class CameraSubView
    {
        /// <summary>
        /// What moves the camera in this scene (the garden's or the house's camera control).
        /// </summary>
        public CameraControl cameraCtrl;
    }
}
