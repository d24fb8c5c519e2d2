using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Reports the pointer hovering over its rect while detection is on.
    /// </summary>
    public class UIHover : MonoBehaviour
    {
        public bool IsDetecting { get; private set; }

        public void StartDetection()
        {
            IsDetecting = true;
        }

        public void StopDetection()
        {
            IsDetecting = false;
        }
    }
}
