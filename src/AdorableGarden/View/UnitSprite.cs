/*
 * The sprite side of a unit. It keeps a link to its UnitView, finds an Animator if none is set,
 * mirrors itself for facing, and sets the IsOnConnector bool only when the animator has it. It
 * re-raises pointer events as UnityEvents: click and press are gated by a flag, while drags always
 * pass.
 */
using Miraren.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The drawn body of a unit view: its animator, facing, and the pointer events it passes to the view.
    /// </summary>
    public partial class UnitSprite : MonoBehaviour
    {
        /// <summary>
        /// Must match the bool parameter name in the animator controller; SetIsOnConnector checks
        /// for it by this exact name.
        /// </summary>
        private const string AnimParam_IsOnConnector = "IsOnConnector";

        public Animator anim;
        public UnityEvent EventClicked = new UnityEvent();
        public UnityEvent EventPressed = new UnityEvent();
        public UnityEvent<PointerEventData> EventBeginDrag = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> EventDrag = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> EventEndDrag = new UnityEvent<PointerEventData>();

        public UnitView UnitView { get; private set; }
        private bool isCanClick = true;

        public void Initialize(UnitView unitView)
        {
            UnitView = unitView;
            // Searches children only when no Animator was assigned; anim stays null if none is
            // found, which the connector code allows for.
            if (anim == null) anim = GetComponentInChildren<Animator>();
        }

        public bool GetIsCanClick() => isCanClick;
        public void SetIsCanClick(bool isCanClick) => this.isCanClick = isCanClick;

        /// <summary>
        /// The art faces left; facing right mirrors it on x.
        /// </summary>
        public void SetOrientation(bool isFaceRight)
        {
            var scale = transform.localScale;
            // Abs keeps the size, so repeated calls never toggle the flip. For example, an x of 2
            // or -2 gives -2 for facing right and 2 for facing left.
            scale.x = Mathf.Abs(scale.x) * (isFaceRight ? -1 : 1);
            transform.localScale = scale;
        }

        public void OnEnterConnector() => SetIsOnConnector(true);
        public void OnExitConnector() => SetIsOnConnector(false);

        private void SetIsOnConnector(bool isOnConnector)
        {
            // Checking for a bool of that name first leaves animators without the parameter
            // untouched, rather than setting a missing parameter.
            if (anim != null && anim.HasParameter(AnimParam_IsOnConnector, AnimatorControllerParameterType.Bool))
            {
                anim.SetBool(AnimParam_IsOnConnector, isOnConnector);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Click and press fire only while isCanClick is true; the drag events below ignore it.
            if (isCanClick) EventClicked.Invoke();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (isCanClick) EventPressed.Invoke();
        }

        public void OnBeginDrag(PointerEventData eventData) => EventBeginDrag.Invoke(eventData);
        public void OnDrag(PointerEventData eventData) => EventDrag.Invoke(eventData);
        public void OnEndDrag(PointerEventData eventData) => EventEndDrag.Invoke(eventData);
    }
}
