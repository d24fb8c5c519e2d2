using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows one item lying in a room; it arrives in an arc from whatever dropped it, and the player taps it
    /// (its select button) to pick it up.
    /// </summary>
    public partial class ItemView : CafeObjectView
    {
        public Item item;
        /// <summary>
        /// Seconds the drop takes, and how high (room units) the arc rises over the straight line.
        /// </summary>
        public float dropTime = 0.5f;
        public float dropHeight = 1f;
        public UIButton selectButton;

        public void Init(Item item)
        {
            this.item = item;
            instanceId = item.GetInstanceId();
            if (selectButton == null)
            {
                selectButton = gameObject.AddComponent<UIButton>();
                gameObject.AddComponent<Button>().onClick.AddListener(() => GetComponentInParent<CoreGameView>()?.OnViewEvent(EventDataPool.instance.GetViewEventItemPressedData(this.item)));
            }
        }

        /// <summary>
        /// The point of the drop arc elapsedTime seconds after it left from (room space): moving evenly from from
        /// to to, raised by a parabola that peaks at dropHeight half way.
        /// </summary>
        public Vector2 GetDropPosition(Vector2 from, Vector2 to, float elapsedTime)
        {
            float t = dropTime > 0f ? Mathf.Clamp01(elapsedTime / dropTime) : 1f;
            Vector2 pos = Vector2.Lerp(from, to, t);
            pos.y += 4f * dropHeight * t * (1f - t);
            return pos;
        }

        public UIButton GetSelectButton()
        {
            return selectButton;
        }

    }
}
