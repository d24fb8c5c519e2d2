using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// An image that can be mirrored (flipX).
    /// </summary>
    public class UIImage : MonoBehaviour
    {
        public bool flipX;
    }
}
