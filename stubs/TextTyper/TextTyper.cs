// Stand-in for Text Typer (RedBlueGames.Tools.TextTyper): prints a text into its TMP_Text a character at a time in the frame loop.
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace RedBlueGames.Tools.TextTyper
{
    public class CharacterPrintedEvent : UnityEvent<string>
    {
    }

    /// <summary>
    /// One character every print delay (the first at once); a rich-text tag is printed whole with no delay and no event.
    /// The text component on the same object shows the part printed so far.
    /// </summary>
    public class TextTyper : MonoBehaviour
    {
        const float DefaultPrintDelay = 0.02f;

        public UnityEvent PrintCompleted = new UnityEvent();
        public CharacterPrintedEvent CharacterPrinted = new CharacterPrintedEvent();

        string m_text = string.Empty;
        int m_shown;
        Coroutine m_typing;

        public bool IsTyping { get; private set; }

        public bool IsSkippable()
        {
            return IsTyping;
        }

        /// <summary>A negative delay means the default of 0.02 seconds a character.</summary>
        public void TypeText(string text, float delay = -1f)
        {
            StopCoroutine(m_typing);
            m_text = text ?? string.Empty;
            m_shown = 0;
            IsTyping = true;
            Show();
            if (!isActiveAndEnabled)
            {
                Skip();
                return;
            }
            m_typing = StartCoroutine(Type(delay < 0f ? DefaultPrintDelay : delay));
        }

        /// <summary>Shows the whole text at once and completes.</summary>
        public void Skip()
        {
            if (!IsTyping)
            {
                return;
            }
            StopCoroutine(m_typing);
            m_shown = m_text.Length;
            Complete();
        }

        IEnumerator Type(float delay)
        {
            float time = 0f;
            while (IsTyping && m_shown < m_text.Length)
            {
                if (time < 0f)
                {
                    yield return null;
                    time += Time.deltaTime;
                    continue;
                }
                int close = m_text[m_shown] == '<' ? m_text.IndexOf('>', m_shown) : -1;
                if (close > 0)
                {
                    m_shown = close + 1;
                    continue;
                }
                m_shown++;
                time -= delay;
                Show();
                CharacterPrinted.Invoke(m_text[m_shown - 1].ToString());
            }
            Complete();
        }

        void Complete()
        {
            if (!IsTyping)
            {
                return;
            }
            Show();
            IsTyping = false;
            m_typing = null;
            PrintCompleted.Invoke();
        }

        void Show()
        {
            TMP_Text textComponent = GetComponent<TMP_Text>();
            if (textComponent != null)
            {
                textComponent.text = m_text.Substring(0, m_shown);
            }
        }
    }
}
