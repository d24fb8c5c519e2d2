/*
 * Static logic for the room camera scroller, which moves an orthographic camera between rooms
 * linked by direction. SetRoom shows only the arrow buttons that lead to a neighbour room. It then
 * either snaps the camera to the room or sets a target that OnUpdate eases toward with SmoothDamp.
 * Dragging moves the camera directly, held to one axis and to directions that lead to a neighbour.
 * On release, a long enough drag in a valid direction raises the same room-scroll event as an
 * arrow button; otherwise the camera eases back to where the drag began. The flags isDragging and
 * isScrolling and the stored drag positions on the scroller are the state shared by these calls.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventDataPool = Miraren.TravellersCafe.EventsData.EventDataPool;
using ViewEventRoomScrollData = Miraren.TravellersCafe.EventsData.ViewEventRoomScrollData;

namespace Miraren.TravellersCafe.View
{
public static class RoomCameraScrollerController
{
    //-----------------------------------------------
    // Initialize
    //-----------------------------------------------

    // ======================================
    public static void SetRoom(CoreGameView gameView, RoomCameraScroller scroller, string roomTemplateId, bool instant)
    {
        var newRoom = RoomData.GetRoomByTemplateId(roomTemplateId);
        // An unknown room id leaves the buttons and the camera unchanged.
        if (newRoom == null)
            return;

        UIUtil.SetDisplay(scroller.leftButton?.gameObject, !String.IsNullOrEmpty(newRoom.GetRoomTemplateIdByScrollDirection(RoomData.RoomDir.LEFT)));
        UIUtil.SetDisplay(scroller.rightButton?.gameObject, !String.IsNullOrEmpty(newRoom.GetRoomTemplateIdByScrollDirection(RoomData.RoomDir.RIGHT)));
        UIUtil.SetDisplay(scroller.upButton?.gameObject, !String.IsNullOrEmpty(newRoom.GetRoomTemplateIdByScrollDirection(RoomData.RoomDir.UP)));
        UIUtil.SetDisplay(scroller.downButton?.gameObject, !String.IsNullOrEmpty(newRoom.GetRoomTemplateIdByScrollDirection(RoomData.RoomDir.DOWN)));

        var roomPos = gameView.GetSubView<RoomsSubView>().GetRoomPositionInWorldSpace(roomTemplateId);
        if (instant)
        {
            scroller.isScrolling = false;
            // Only x and y follow the room; the camera keeps its own z.
            scroller.roomCamera.transform.position = new Vector3(roomPos.x, roomPos.y, scroller.roomCamera.transform.position.z);
        }
        else
        {
            scroller.isScrolling = true;
            // In the animated case the camera is not moved here; OnUpdate moves it each frame
            // while isScrolling stays set.
            scroller.targetCameraPos = roomPos;
        }
    }


    //-----------------------------------------------
    // Update
    //-----------------------------------------------

    public static void OnUpdate(RoomCameraScroller scroller)
    {
        // Easing pauses while a drag is in progress, so pointer movement and the ease never both
        // move the camera in one frame.
        if (!scroller.isDragging && scroller.isScrolling)
        {
            var curCameraPos = (Vector2)scroller.roomCamera.transform.position;
            // unscaledDeltaTime keeps the ease running at normal speed even when Time.timeScale is
            // changed or zero.
            curCameraPos = Vector2.SmoothDamp(curCameraPos, scroller.targetCameraPos, ref scroller.curSpeed, scroller.scrollTime, Mathf.Infinity, Time.unscaledDeltaTime);
            // Once the remaining distance is nearly zero, the camera is placed exactly on the
            // target and the speed is reset, so the next ease starts from rest.
            if (MathUtil.NearlyEquals((scroller.targetCameraPos - curCameraPos).sqrMagnitude, 0.0f))
            {
                scroller.isScrolling = false;
                scroller.curSpeed = Vector2.zero;
                scroller.roomCamera.transform.position = new Vector3(scroller.targetCameraPos.x, scroller.targetCameraPos.y, scroller.roomCamera.transform.position.z);
            }
            else
            {
                scroller.roomCamera.transform.position = new Vector3(curCameraPos.x, curCameraPos.y, scroller.roomCamera.transform.position.z);
            }
        }
    }


    //-----------------------------------------------
    // Event Handling
    //-----------------------------------------------

    //--------------------------------------
    public static void OnBeginDrag(CoreGame game, RoomCameraScroller scroller, PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        // Drags are ignored when the current room id has no room data.
        if (RoomData.GetRoomByTemplateId(game.CurRoomId) == null) // is not current room?
            return;

        scroller.isDragging = true;
        scroller.isHaveDragDir = false;
        // cameraStartPos is kept so that OnEndDrag can return the camera here after a short or
        // invalid drag.
        scroller.cameraStartPos = scroller.roomCamera.transform.position;
        scroller.dragStartPos = eventData.position;
        scroller.dragPrevPos = eventData.position;
    }

    
    //--------------------------------------
    public static void OnDrag(CoreGame game, RoomCameraScroller scroller, PointerEventData eventData)
    {
        if (!scroller.isDragging || eventData.button != PointerEventData.InputButton.Left)
            return;

        if (RoomData.GetRoomByTemplateId(game.CurRoomId) == null) // is not current room?
        {
            scroller.isDragging = false;
            return;
        }

        //---
        var movedDelta = -GetInBoundsMoveDelta(game, scroller, eventData);
        var roomDir = GetRoomDirByVector(movedDelta);
        // The first nonzero movement fixes the drag axis. Later moves can only flip the direction
        // along that axis, so a horizontal drag can turn from LEFT to RIGHT but never to UP.
        if (!scroller.isHaveDragDir)
        {
            if (roomDir != null)
            {
                scroller.isHaveDragDir = true;
                scroller.dragDir = roomDir.Value;
            }
        }
        else if (roomDir != null && scroller.dragDir != roomDir.Value)
        {
            switch (scroller.dragDir)
            {
            case RoomData.RoomDir.LEFT:
            case RoomData.RoomDir.RIGHT:
                if (roomDir.Value is RoomData.RoomDir.LEFT or RoomData.RoomDir.RIGHT)
                    scroller.dragDir = roomDir.Value;
                break;
            case RoomData.RoomDir.UP:
            case RoomData.RoomDir.DOWN:
                if (roomDir.Value is RoomData.RoomDir.UP or RoomData.RoomDir.DOWN)
                    scroller.dragDir = roomDir.Value;
                break;
            }
        }

        // allow to move only scroll direction.
        if (scroller.dragDir is RoomData.RoomDir.UP or RoomData.RoomDir.DOWN)
            movedDelta.x = 0.0f;
        else
            movedDelta.y = 0.0f;
       
        // Pixels become world units by dividing by the screen size and scaling by
        // orthographicSize. With a 1080-pixel-high screen and size 5, a 216-pixel vertical drag
        // moves the camera 216/1080*5 = 1 unit.
        movedDelta = new Vector3(movedDelta.x / Screen.width, movedDelta.y / Screen.height, 0.0f) * scroller.roomCamera.orthographicSize;
        var cameraDest = scroller.roomCamera.transform.position + movedDelta;
        scroller.roomCamera.transform.position = cameraDest;

        // dragPrevPos advances on every drag event because GetInBoundsMoveDelta measures movement
        // since the previous event.
        scroller.dragPrevPos = eventData.position;
    }

    
    //--------------------------------------
    public static void OnEndDrag(CoreGame game, RoomCameraScroller scroller, PointerEventData eventData)
    {
        // A release with no established direction, or from a button other than the left one, only
        // clears the drag flags below.
        if (scroller.isDragging && scroller.isHaveDragDir && eventData.button == PointerEventData.InputButton.Left)
        {
            bool isScrolled = false;

            //---
            float distSquare = (eventData.position - scroller.dragStartPos).sqrMagnitude;
            // The threshold is scrollMinDistance times the screen dpi, compared on squared
            // distances. With 0.5 on a 400-dpi screen, the pointer must end at least 200 pixels
            // from where it started.
            float scrollMinDist = Screen.dpi * scroller.scrollMinDistance;
            if (distSquare >= scrollMinDist* scrollMinDist)
            {
                isScrolled = IsValidDir(game, scroller, scroller.dragDir);
                if (isScrolled)
                    OnDirectionButtonClick(scroller, scroller.dragDir);
            }

            //---
            if (!isScrolled && !scroller.isScrolling) // snap back
            {
                // The snap back is skipped when an ease is already running, so an existing target
                // is not overwritten.
                scroller.isScrolling = true;
                scroller.targetCameraPos = scroller.cameraStartPos; // back
            }
        }

        // Both flags are cleared on every end-drag, including ignored ones.
        scroller.isDragging = false;
        scroller.isHaveDragDir = false;
    }


    //-----------------------------------------------
    // Button Handling
    //-----------------------------------------------

    public static void OnDirectionButtonClick(RoomCameraScroller scroller, RoomData.RoomDir dir)
    {
        // The event data is taken from a shared pool rather than newly allocated; with no listener
        // attached, nothing happens.
        var pooledEvent = EventDataPool.instance.GetViewEventRoomScrollData(dir);
        scroller.ViewEventRoomScroll?.Invoke(pooledEvent);
    }



    //-----------------------------------------------
    // Utilities
    //-----------------------------------------------

    //--------------------------------------
    static Vector3 GetInBoundsMoveDelta(CoreGame game, RoomCameraScroller scroller, PointerEventData eventData)
    {
        // newMovedDelta starts as the current pointer position and only becomes a delta at the
        // return.
        var newMovedDelta = (Vector3)eventData.position;

        // calculate in-bounds moved-delta
        var prevMousePos = (Vector3)scroller.dragPrevPos;
        var startMousePos = (Vector3)scroller.dragStartPos;

        // check x dir is valid or not
        if (newMovedDelta.x < startMousePos.x) // drag to left
        {
            // Each axis is compared with the drag start, not the previous event. A pointer moving
            // left moves the camera right, so RIGHT is the direction checked; if it has no
            // neighbour, the axis is pinned to its previous value and contributes zero.
            if (!IsValidDir(game, scroller, RoomData.RoomDir.RIGHT))
                newMovedDelta.x = prevMousePos.x;
        }
        else if (newMovedDelta.x > startMousePos.x) // drag to right
        {
            if (!IsValidDir(game, scroller, RoomData.RoomDir.LEFT))
                newMovedDelta.x = prevMousePos.x;
        }

        // check y dir is valid or not
        if (newMovedDelta.y < startMousePos.y) // drag to down
        {
            if (!IsValidDir(game, scroller, RoomData.RoomDir.UP))
                newMovedDelta.y = prevMousePos.y;
        }
        else if (newMovedDelta.y > startMousePos.y) // drag to up
        {
            if (!IsValidDir(game, scroller, RoomData.RoomDir.DOWN))
                newMovedDelta.y = prevMousePos.y;
        }

        // Example: with start x 100, previous 140 and current 160, the drag is rightward, so LEFT
        // is checked. If LEFT is valid the x delta is 20; otherwise x is pinned to 140 and the
        // delta is 0.
        return newMovedDelta - prevMousePos;
    }


    //--------------------------------------
    static RoomData.RoomDir? GetRoomDirByVector(Vector3 vector)
    {
        // Ties go to the horizontal axis, and a zero vector returns null, so a motionless event
        // records no direction.
        if (Mathf.Abs(vector.x) >= Mathf.Abs(vector.y))
        {
            if (vector.x > 0.0f)
                return RoomData.RoomDir.RIGHT;
            else if (vector.x < 0.0f)
                return RoomData.RoomDir.LEFT;
        }
        else
        {
            if (vector.y > 0.0f)
                return RoomData.RoomDir.UP;
            else if (vector.y < 0.0f)
                return RoomData.RoomDir.DOWN;
        }
        return null;
    }


    //--------------------------------------
    static bool IsValidDir(CoreGame game, RoomCameraScroller scroller, RoomData.RoomDir dir)
    {
        var curRoom = RoomData.GetRoomByTemplateId(game.CurRoomId);

        // With isLockDir set, only lockDir is allowed, even when other neighbours exist.
        if (scroller.isLockDir && scroller.lockDir != dir)
            return false;

        // A direction is valid only when the current room names a neighbour room in that
        // direction.
        if (String.IsNullOrEmpty(curRoom.GetRoomTemplateIdByScrollDirection(dir)))
            return false;

        return true;
    }
}
}
