using UnityEngine;
using UnityEngine.Events;

namespace Miraren.UI
{
    /// <summary>
    /// Hands the animation events of the animator it sits beside on to its listeners, by name.
    /// </summary>
    public class AnimEvent : MonoBehaviour
    {
        public UnityEvent<string> onEvent = new UnityEvent<string>();

        /// <summary>
        /// Called by the animation's events.
        /// </summary>
        public void OnAnimEvent(string eventName)
        {
            onEvent.Invoke(eventName);
        }
    }
}
