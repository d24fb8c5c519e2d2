using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The time left of a guest camping in a tent.
    /// </summary>
    public class CampingTimer : MonoBehaviour
    {
    }
}
