using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Keeps this object at its target's position (plus offsetTranslation) every frame, after the target has moved.
    /// With a follow camera, the object is a screen-space UI element placed where the target shows through that camera.
    /// </summary>
    public class FollowObject : MonoBehaviour
    {
        public Transform target;
        public Vector3 offsetTranslation;
        public Camera followCamera;

        public void SetTarget(Transform target)
        {
            SetTarget(target, null);
        }

        public void SetTarget(Transform target, Camera followCamera)
        {
            this.target = target;
            this.followCamera = followCamera;
            LateUpdate();
        }

        private void LateUpdate()
        {
            if (target == null) return;
            Vector3 at = target.position + offsetTranslation;
            transform.position = followCamera != null ? followCamera.WorldToScreenPoint(at) : at;
        }
    }
}
