using UnityEngine;

namespace Miraren.TravellersCafe.View.Tutorial
{
    /// <summary>
    /// The tapping hand: after its delay it taps on its target (plus offset), pointing in its orientation, until
    /// stopped.
    /// </summary>
    public class TutorialPointer : MonoBehaviour
    {
        public enum PointOrientation
        {
            DOWN,
            Bottom = DOWN,
            DOWN_LEFT,
            BOTTOM_LEFT = DOWN_LEFT,
            RIGHT,
            Right = RIGHT,
            HandRight = RIGHT,
            PointRight = RIGHT,
        }

        public PointOrientation Orientation { get; private set; }
        public bool IsTapping { get; private set; }

        Transform target;
        Vector2 offset;
        float showAt;

        public void TapPos(Transform target, Vector2 offset, float delayTime, PointOrientation orientation)
        {
            this.target = target;
            this.offset = offset;
            Orientation = orientation;
            showAt = Time.time + delayTime;
            IsTapping = true;
            gameObject.SetActive(delayTime <= 0);
        }

        public void Stop()
        {
            IsTapping = false;
            target = null;
            gameObject.SetActive(false);
        }

        void LateUpdate()
        {
            if (target != null)
            {
                transform.position = target.position + (Vector3)offset;
            }
        }

        /// <summary>
        /// Shows a delayed hand once its time comes (the hand's object is inactive until then, so its parent ticks it).
        /// </summary>
        public void ShowWhenDue()
        {
            if (IsTapping && !gameObject.activeSelf && Time.time >= showAt)
            {
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Holds the tapping hand and waits for the hand's parent to become active before moving the hand there.
    /// </summary>
    public class TutorialTapPointer : MonoBehaviour
    {
        public TutorialPointer pointer;
        public Coroutine waitForTapTargetActiveCoroutine;

        void Update()
        {
            pointer?.ShowWhenDue();
        }
    }
}
