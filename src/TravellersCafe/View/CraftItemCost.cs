using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One item a craft or a hatch costs, with how many the barn holds.
    /// </summary>
    public class CraftItemCost : MonoBehaviour
    {
    }
}
