using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Miraren.UI
{
    /// <summary>
    /// The input module; in selective mode (a tutorial step) only objects with a SelectiveInputTarget take input.
    /// </summary>
    public class SelectiveInputModule : MonoBehaviour
    {
        static SelectiveInputModule s_current;

        public static SelectiveInputModule current => s_current != null ? s_current : s_current = new GameObject("SelectiveInputModule").AddComponent<SelectiveInputModule>();

        public bool isSelectiveMode;
        public bool isProcessDrag;
    }

    /// <summary>
    /// Lets its object take input in selective mode and reports the object's click.
    /// </summary>
    public class SelectiveInputTarget : MonoBehaviour
    {
        Action clickCallback;
        /// <summary>
        /// Listeners called on each click, after the callback SetOnClick gave.
        /// </summary>
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
        Action<PointerEventData> onBeginDrag;
        Action<PointerEventData> onEndDrag;

        public void SetOnClick(Action onClick)
        {
            clickCallback = onClick;
        }

        public void SetOnBeginDragCallback(Action<PointerEventData> onBeginDrag)
        {
            this.onBeginDrag = onBeginDrag;
        }

        public void SetOnEndDragCallback(Action<PointerEventData> onEndDrag)
        {
            this.onEndDrag = onEndDrag;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            onBeginDrag?.Invoke(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            onEndDrag?.Invoke(eventData);
        }

        void Awake()
        {
            GetComponent<Button>()?.onClick.AddListener(OnClick);
            GetComponent<SelectableObject>()?.onClick.AddListener(OnClick);
        }

        void OnDestroy()
        {
            GetComponent<Button>()?.onClick.RemoveListener(OnClick);
            GetComponent<SelectableObject>()?.onClick.RemoveListener(OnClick);
        }

        void OnClick()
        {
            clickCallback?.Invoke();
            onClick.Invoke();
        }
    }

    /// <summary>
    /// An object that reacts to a press held for its hold time (negative: never) instead of a tap.
    /// </summary>
    public interface IHoldable
    {
        float GetHoldTime();
        void SetHoldTime(float holdTime);
    }
}
