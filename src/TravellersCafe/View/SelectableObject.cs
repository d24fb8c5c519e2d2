using UnityEngine.Events;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Something in a room the player can tap; pressing, releasing and tapping fire onPress, onRelease and onClick (a child decor passes
    /// them on to its parent's).
    /// </summary>
    public class SelectableObject : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public UnityEvent onPress = new UnityEvent();
        public UnityEvent onRelease = new UnityEvent();
    }
}
