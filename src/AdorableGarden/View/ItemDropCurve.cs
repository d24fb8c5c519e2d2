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
    }
}
