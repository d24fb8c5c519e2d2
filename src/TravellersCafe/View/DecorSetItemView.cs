using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One decor of a decor set as shown in the set's view.
    /// </summary>
    public class DecorSetItemView : MonoBehaviour
    {
    }
}
