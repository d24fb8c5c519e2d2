// Stand-in for Unity UI (UnityEngine.UI): a scroll view that holds its normalized scroll position and reports changes.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        Vector2 m_normalizedPosition;

        public UnityEvent<Vector2> onValueChanged { get; set; } = new UnityEvent<Vector2>();

        /// <summary>
        /// The value is stored as given. In Unity the position is derived from where the content
        /// sits in the viewport.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return m_normalizedPosition; }
            set
            {
                if (m_normalizedPosition != value)
                {
                    m_normalizedPosition = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, m_normalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_normalizedPosition.y; }
            set { normalizedPosition = new Vector2(m_normalizedPosition.x, value); }
        }
    }
}
