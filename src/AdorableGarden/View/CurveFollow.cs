using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Keeps its object on a path of points (curve): progress, set by an animation, runs from 0
    /// at the first point to 1 at the last, evenly by segment.
    /// </summary>
    public partial class CurveFollow : MonoBehaviour
    {
        public Transform[] curve;
        public float progress;

        void LateUpdate()
        {
            if (curve == null || curve.Length == 0)
            {
                return;
            }
            if (curve.Length == 1)
            {
                transform.position = curve[0].position;
                return;
            }
            float t = Mathf.Clamp01(progress) * (curve.Length - 1);
            int segment = Mathf.Min((int)t, curve.Length - 2);
            transform.position = Vector3.Lerp(curve[segment].position, curve[segment + 1].position, t - segment);
        }
    }
}
