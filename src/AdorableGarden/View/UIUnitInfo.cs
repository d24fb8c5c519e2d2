using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A unit's icon and name in a popup or cell.
    /// </summary>
    public partial class UIUnitInfo : MonoBehaviour
    {
    }
}
