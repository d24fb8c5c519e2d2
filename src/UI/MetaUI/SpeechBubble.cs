/*
 * A speech bubble that shows a list of messages one at a time and can stay over a moving
 * transform. ForceDisplay starts the list at the first message. A tap through its Button, or a
 * message's own duration, moves to the next, and passing the last hides the bubble.
 * WaitUntilHidden lets a coroutine wait until that happens.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// A bubble showing its messages one after another near the transform it follows; a tap moves on while it is
    /// interruptable, and a message with a duration moves on by itself. It hides after the last one.
    /// </summary>
    public partial class SpeechBubble : MonoBehaviour, IFloatMessage
    {
        public enum PointerDirection
        {
            /// <summary>
            /// Down is 0, Up 1 and Right 2; the other names share those values, so TU is Up.
            /// </summary>
            Down,
            DOWN = Down,
            Up,
            UP = Up,
            TU = Up,
            Right,
            RIGHT = Right,
        }

        public TMP_Text text;
        public bool isDisplayed { get; private set; }
        public PointerDirection ArrowDir { get; private set; }

        FloatMessage.Message[] messages;
        int messageIndex;
        float shownFor;
        bool isInterruptable = true;
        Transform followTransform;
        Vector2 followOffset;

        public void ForceDisplay(params FloatMessage.Message[] messages)
        {
            this.messages = messages;
            isDisplayed = true;
            gameObject.SetActive(true);
            ShowMessage(0);
        }

        public void SetFollowTransform(Transform followTransform, Vector2 offset)
        {
            this.followTransform = followTransform;
            followOffset = offset;
            // Called at once, so the bubble moves to the new place before the next frame.
            LateUpdate();
        }

        public void SetArrowPosition(PointerDirection dir)
        {
            ArrowDir = dir;
        }

        public bool GetIsInterruptable() => isInterruptable;

        public void SetIsInterruptable(bool isInterruptable)
        {
            this.isInterruptable = isInterruptable;
        }

        void Awake()
        {
            // Only a bubble with a Button on its own object responds to taps.
            GetComponent<Button>()?.onClick.AddListener(OnTap);
        }

        /// <summary>
        /// A tap on the bubble (its button): the next message, or hidden after the last.
        /// </summary>
        void OnTap()
        {
            if (isDisplayed && isInterruptable)
            {
                ShowMessage(messageIndex + 1);
            }
        }

        public void Hide()
        {
            isDisplayed = false;
            gameObject.SetActive(false);
        }

        public IEnumerator WaitUntilHidden()
        {
            while (isDisplayed)
            {
                yield return null;
            }
        }

        void ShowMessage(int index)
        {
            messageIndex = index;
            shownFor = 0;
            // An empty list, or stepping past the last message, hides the bubble, so ForceDisplay
            // with no messages hides it at once.
            if (messages == null || index >= messages.Length)
            {
                Hide();
                return;
            }
            if (text != null)
            {
                text.text = messages[index].text;
            }
        }

        void Update()
        {
            // shownFor keeps counting even while hidden, but each ShowMessage resets it.
            shownFor += Time.deltaTime;
            // A negative duration never advances on its own, so that message waits for a tap. A
            // duration of 2 moves on after about 2 seconds.
            if (isDisplayed && messages != null && messageIndex < messages.Length && messages[messageIndex].duration >= 0 && shownFor >= messages[messageIndex].duration)
            {
                ShowMessage(messageIndex + 1);
            }
        }

        void LateUpdate()
        {
            if (followTransform != null)
            {
                // followOffset is added in world units to the followed transform's position.
                transform.position = followTransform.position + (Vector3)followOffset;
            }
        }
    }
}
