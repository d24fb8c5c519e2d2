using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A part of a decor slot's view; its controller (type name + "Controller") drives it.
    /// </summary>
    public partial class DecorViewComp : MonoBehaviour
    {
        public string decorSlotId;

        public DecorView DecorView => GetComponentInParent<DecorView>();
    }
}
