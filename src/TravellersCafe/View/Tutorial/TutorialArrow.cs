using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View.Tutorial
{
    /// <summary>
    /// An arrow that follows its target and points at it from one side.
    /// </summary>
    public class TutorialArrow : MonoBehaviour
    {
        public enum Position
        {
            Default,
            Left,
            LEFT = Left,
            Right,
            RIGHT = Right,
            RightCenter,
        }

        public RectTransformFollow transformFollow;
        public Position CurPosition { get; private set; }

        void Awake()
        {
            transformFollow ??= gameObject.AddComponent<RectTransformFollow>();
        }

        public void SetPosition(Position position)
        {
            CurPosition = position;
        }
    }
}
