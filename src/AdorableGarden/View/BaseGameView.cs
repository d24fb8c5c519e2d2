using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Root view of a game scene; its sub-views are components on its children.
    /// </summary>
    public class BaseGameView : MonoBehaviour
    {
        public T GetSubView<T>()
        {
            return GetComponentInChildren<T>();
        }

        public System.Action<EventsData.ViewEventNameChangeRequestedData> ViewEventNameChangeRequested;
    }
}
