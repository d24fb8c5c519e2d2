using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The path a dropped item flies along into its box: from startPt, pulled up by midPt, to
    /// endPt.
    /// </summary>
    public class ItemDropCurve : MonoBehaviour
    {
        public Transform startPt;
        public Transform midPt;
        public Transform endPt;

        public BezierCurve curve => new BezierCurve(startPt.position, midPt.position, endPt.position);

        /// <summary>
        /// A blank prefab has no parts: the three points are made here, as the prefab's children.
        /// </summary>
        void Awake()
        {
            startPt = startPt != null ? startPt : GardenView.Part<Transform>(transform, "StartPt");
            midPt = midPt != null ? midPt : GardenView.Part<Transform>(transform, "MidPt");
            endPt = endPt != null ? endPt : GardenView.Part<Transform>(transform, "EndPt");
        }
    }
}
