using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Keeps this object at its target's position (plus offsetTranslation) every frame, after the target has moved.
    /// </summary>
    public class FollowObject : MonoBehaviour
    {
        public Transform target;
        public Vector3 offsetTranslation;

        public void SetTarget(Transform target)
        {
            this.target = target;
            LateUpdate();
        }

        private void LateUpdate()
        {
            if (target != null) transform.position = target.position + offsetTranslation;
        }
    }
}
