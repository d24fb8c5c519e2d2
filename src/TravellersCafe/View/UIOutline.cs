using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// An outline around an image, shown while enableOutline is set.
    /// </summary>
    public class UIOutline : MonoBehaviour
    {
        public bool enableOutline;
    }
}
