using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Catches drags anywhere in the house while an object is edited and hands them to its
    /// listeners; it takes input only while interactable.
    /// </summary>
    public class HouseDragCatcher : MonoBehaviour
    {
        public UnityEvent<PointerEventData> onBeginDrag = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> onDrag = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> onEndDrag = new UnityEvent<PointerEventData>();

        public bool IsInteractable { get; private set; }

        public void SetIsInteractable(bool isInteractable)
        {
            IsInteractable = isInteractable;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (IsInteractable)
            {
                onBeginDrag.Invoke(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (IsInteractable)
            {
                onDrag.Invoke(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (IsInteractable)
            {
                onEndDrag.Invoke(eventData);
            }
        }
    }
}
