using UnityEngine;

namespace Miraren.UI
{
    public static partial class UIExtensions
    {
        /// <summary>
        /// A point seen by the camera that draws this UI component (its canvas camera), as a world position of the
        /// target camera (null: the main camera) at the same spot on screen.
        /// </summary>
        public static Vector3 GetWorldPosFromTargetCameraSpace(this Transform transform, Vector3 position, Camera targetCamera = null)
        {
            Camera uiCamera = transform.GetCamera();
            Camera worldCamera = targetCamera != null ? targetCamera : Camera.main;
            if (uiCamera == null || worldCamera == null)
            {
                return position;
            }
            Vector3 screenPos = uiCamera.WorldToScreenPoint(position);
            return worldCamera.ScreenToWorldPoint(screenPos);
        }

        /// <summary>
        /// The other way: a world position seen by the main camera, as a position of the camera that draws this UI
        /// component at the same spot on screen.
        /// </summary>
        public static Vector3 GetTargetCameraWorldPosFromWorldSpace(this Transform transform, Vector3 worldPosition)
        {
            Camera uiCamera = transform.GetCamera();
            Camera worldCamera = Camera.main;
            if (uiCamera == null || worldCamera == null)
            {
                return worldPosition;
            }
            Vector3 screenPos = worldCamera.WorldToScreenPoint(worldPosition);
            return uiCamera.ScreenToWorldPoint(screenPos);
        }
    }
}
