using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Scrolls the garden's camera up and down its floors: ScrollPosition is the camera's height,
    /// and MakeVisible scrolls just far enough to show a whole area.
    /// </summary>
    public class GardenCameraControl : CameraControl
    {
        public Camera targetCamera;
        public Transform locScreenBot;
        public float defaultScrollTime = 0.5f;
        Coroutine scrollCoroutine;

        public bool IsScrolling => scrollCoroutine != null;

        public float ScrollPosition => targetCamera.transform.position.y;

        /// <summary>
        /// True when the camera shows the bounds' whole height.
        /// </summary>
        public bool IsFullyVisible(Bounds bounds)
        {
            float halfHeight = targetCamera.orthographicSize;
            return bounds.min.y >= ScrollPosition - halfHeight && bounds.max.y <= ScrollPosition + halfHeight;
        }

        /// <summary>
        /// Scrolls until the bounds are in view (onComplete runs at once when they already are); a
        /// time below 0 takes defaultScrollTime.
        /// </summary>
        public void MakeVisible(Bounds bounds, Ease ease = Ease.Unset, float time = -1f, Action onComplete = null)
        {
            if (IsFullyVisible(bounds))
            {
                onComplete?.Invoke();
                return;
            }
            float halfHeight = targetCamera.orthographicSize;
            float scrollTo = bounds.size.y > 2f * halfHeight || bounds.center.y > ScrollPosition
                ? bounds.max.y - halfHeight
                : bounds.min.y + halfHeight;
            ScrollTo(scrollTo, ease, time, onComplete);
        }

        /// <summary>
        /// Moves the camera to height scrollTo over time seconds (defaultScrollTime when below 0).
        /// </summary>
        public void ScrollTo(float scrollTo, Ease ease = Ease.Unset, float time = -1f, Action onComplete = null)
        {
            if (scrollCoroutine != null)
            {
                StopCoroutine(scrollCoroutine);
            }
            scrollCoroutine = StartCoroutine(PlayScroll(scrollTo, time < 0f ? defaultScrollTime : time, onComplete));
        }

        IEnumerator PlayScroll(float scrollTo, float time, Action onComplete)
        {
            Transform cameraTransform = targetCamera.transform;
            float from = cameraTransform.position.y;
            for (float t = 0f; t < time; t += Time.deltaTime)
            {
                SetScrollPosition(Mathf.Lerp(from, scrollTo, t / time));
                yield return null;
            }
            SetScrollPosition(scrollTo);
            scrollCoroutine = null;
            onComplete?.Invoke();
        }

        void SetScrollPosition(float y)
        {
            Vector3 position = targetCamera.transform.position;
            targetCamera.transform.position = new Vector3(position.x, y, position.z);
        }
    }
}
