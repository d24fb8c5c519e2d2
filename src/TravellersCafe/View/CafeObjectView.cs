using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A view of one model object in a room, found by that object's instance id.
    /// </summary>
    public partial class CafeObjectView : MonoBehaviour
    {
        public string instanceId;
    }
}
