using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A part of a unit's view (an icon, an effect); its controller (type name + "Controller") drives it.
    /// </summary>
    public partial class UnitViewComp : MonoBehaviour
    {
        public Unit Unit { get; set; }

        public UnitView UnitView => GetComponent<UnitView>();
    }
}
