using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bakery oven's alert icon.
    /// </summary>
    public class BakeryOvenAlert : MonoBehaviour
    {
    }
}
