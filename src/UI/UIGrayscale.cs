using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// Draws its object in grey while active (a locked or unavailable item).
    /// </summary>
    public class UIGrayscale : MonoBehaviour
    {
        public bool active;
    }
}
