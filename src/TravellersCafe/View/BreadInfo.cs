using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A bread's icon and level.
    /// </summary>
    public partial class BreadInfo : MonoBehaviour
    {
    }
}
