using UnityEngine.Events;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Something in a room the player can tap; a tap fires onClick (a child decor passes its taps on to its parent's).
    /// </summary>
    public class SelectableObject : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
