using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// What moves a scene's camera: the garden's GardenCameraControl or the house's
    /// HouseCameraControl. CameraSubView holds the scene's one; turning it off locks the camera.
    /// </summary>
    public abstract class CameraControl : MonoBehaviour
    {
    }
}
