using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A named spot in the scene.
    /// </summary>
    public class Placement : MonoBehaviour
    {
        public string placementId;
    }
}
