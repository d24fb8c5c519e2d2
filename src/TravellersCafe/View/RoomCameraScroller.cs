/*
 * Moves the room camera between rooms, with every frame, drag and button step done by
 * RoomCameraScrollerController on the public state here. Initialize must run once before use. It
 * keeps the game for the drag handlers, forwards scroll requests to the game view, wires the
 * direction buttons and snaps the camera to the current room.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The room camera: it glides to the current room, follows drags between rooms and raises a scroll request
    /// when a drag or a direction button asks for a side room.
    /// </summary>
    public class RoomCameraScroller : MonoBehaviour
    {
        public Button leftButton;
        public Button rightButton;
        public Button upButton;
        public Button downButton;
        public Camera roomCamera;
        public float scrollTime = 0.25f;
        /// <summary>
        /// Inches a drag must cover to scroll to the next room.
        /// </summary>
        public float scrollMinDistance = 0.3f;
        public bool isLockDir;
        public RoomData.RoomDir lockDir;
        public Action<ViewEventRoomScrollData> ViewEventRoomScroll;

        /// <summary>
        /// Run-time state of the glide and the drag, shared with the controller; NonSerialized
        /// keeps Unity from saving it with the prefab or showing it in the inspector.
        /// </summary>
        [NonSerialized] public bool isScrolling;
        [NonSerialized] public bool isDragging;
        [NonSerialized] public bool isHaveDragDir;
        [NonSerialized] public RoomData.RoomDir dragDir;
        [NonSerialized] public Vector2 targetCameraPos;
        [NonSerialized] public Vector2 curSpeed;
        [NonSerialized] public Vector2 cameraStartPos;
        [NonSerialized] public Vector2 dragStartPos;
        [NonSerialized] public Vector2 dragPrevPos;

        CoreGame game;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            this.game = game;
            // Each call adds another forwarder here and another listener to each button below, so
            // Initialize is called once; a second call would send each request and tap twice.
            ViewEventRoomScroll += eventData => gameView.OnViewEvent(eventData);
            // Buttons left unassigned are skipped.
            leftButton?.onClick.AddListener(() => OnDirectionButtonClick(RoomData.RoomDir.LEFT));
            rightButton?.onClick.AddListener(() => OnDirectionButtonClick(RoomData.RoomDir.RIGHT));
            upButton?.onClick.AddListener(() => OnDirectionButtonClick(RoomData.RoomDir.UP));
            downButton?.onClick.AddListener(() => OnDirectionButtonClick(RoomData.RoomDir.DOWN));
            // instant true puts the camera on the current room at once instead of gliding there.
            SetRoom(gameView, game.CurRoomId, true);
        }

        public void SetRoom(CoreGameView gameView, string roomTemplateId, bool instant) => RoomCameraScrollerController.SetRoom(gameView, this, roomTemplateId, instant);

        /// <summary>
        /// Update runs every frame from the start, before Initialize too, and it passes only this
        /// view, not the game.
        /// </summary>
        void Update() => RoomCameraScrollerController.OnUpdate(this);

        public void OnBeginDrag(PointerEventData eventData) => RoomCameraScrollerController.OnBeginDrag(game, this, eventData);

        public void OnDrag(PointerEventData eventData) => RoomCameraScrollerController.OnDrag(game, this, eventData);

        public void OnEndDrag(PointerEventData eventData) => RoomCameraScrollerController.OnEndDrag(game, this, eventData);

        /// <summary>
        /// Button clicks pass no game; only the drag handlers use the stored one.
        /// </summary>
        public void OnDirectionButtonClick(RoomData.RoomDir dir) => RoomCameraScrollerController.OnDirectionButtonClick(this, dir);
    }
}
