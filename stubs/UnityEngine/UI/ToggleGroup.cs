// Stand-in for Unity UI's ToggleGroup (UnityEngine.UI): holds whether its toggles may all be off.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
    }
}
