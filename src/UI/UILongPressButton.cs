using System;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// A button that tells a tap from a hold: a press fires onPress and one onPressTick; held past
    /// longPressDelay it fires onLongPressStart, and on release onLongPressEnd (if a hold began)
    /// and onRelease.
    /// </summary>
    public class UILongPressButton : MonoBehaviour
    {
        public UIButton button;
        public float longPressDelay = 0.5f;
        public Action onPress;
        public Action onPressTick;
        public Action onRelease;
        public Action onLongPressStart;
        public Action onLongPressEnd;
        public bool IsPressed { get; private set; }
        public bool IsLongPressing { get; private set; }
        bool isDetectLongPress;
        float pressSec;

        public void OnPointerDown()
        {
            IsPressed = true;
            isDetectLongPress = true;
            pressSec = 0f;
            onPress?.Invoke();
            onPressTick?.Invoke();
        }

        public void OnPointerUp()
        {
            if (!IsPressed)
            {
                return;
            }
            StopDetectLongPress();
            IsPressed = false;
            onRelease?.Invoke();
        }

        /// <summary>
        /// Ends the hold now (a running long press gets its onLongPressEnd); the button stays
        /// pressed until released but starts no new hold.
        /// </summary>
        public void StopDetectLongPress()
        {
            isDetectLongPress = false;
            if (IsLongPressing)
            {
                IsLongPressing = false;
                onLongPressEnd?.Invoke();
            }
        }

        void Update()
        {
            if (!IsPressed || !isDetectLongPress || IsLongPressing)
            {
                return;
            }
            pressSec += Time.deltaTime;
            if (pressSec >= longPressDelay)
            {
                IsLongPressing = true;
                onLongPressStart?.Invoke();
            }
        }
    }
}
