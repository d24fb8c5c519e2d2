/*
 * View of one unit in a room. Initialize binds the unit, room view and house unit, places the view
 * from the placement settings, runs the UnitViewExt setup, and then applies facing. Ctrls are
 * added on demand as components, and each one's click is funnelled into ViewEventUnitClicked with
 * the instance id. Connector, move-state, sprite and flip changes go through UnitViewExt. Clicks
 * and presses are dropped while IsCanClick is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Pathfinding;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows one unit in a room: its sprite, sorting, facing and position, and reports clicks and
    /// drags on the sprite. Its ctrls add the per-state visuals.
    /// </summary>
    public partial class UnitView : MonoBehaviour
    {
        public Seeker seeker;
        public UIAnchor anchorUnitSprite;
        /// <summary>
        /// CreateOrGetUnitViewCtrl adds a ctrl only when none of that type is found here.
        /// </summary>
        public List<UnitViewCtrl> ctrls = new List<UnitViewCtrl>();
        /// <summary>
        /// Empty by default, so the sorting loops work without a null check on the array itself.
        /// </summary>
        public SortingGroup[] sortingGroups = new SortingGroup[0];
        public Action onSpriteChanged;
        public UnityEvent EventPressed = new UnityEvent();
        public UnityEvent<PointerEventData> EventBeginDrag = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> EventDrag = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> EventEndDrag = new UnityEvent<PointerEventData>();
        /// <summary>
        /// Takes the unit's instance id.
        /// </summary>
        public event Action<long> ViewEventUnitClicked;

        public UnitSprite UnitSprite { get; set; }
        public Unit Unit { get; private set; }
        public HouseUnit HouseUnit { get; private set; }
        public BaseRoomView RoomView { get; private set; }
        /// <summary>
        /// Both are read from Unit, so they throw a NullReferenceException before Initialize has
        /// set it.
        /// </summary>
        public long InstanceId => Unit.instanceId;
        public string TemplateId => Unit.templateId;
        public bool IsCanClick { get; private set; } = true;

        /// <summary>
        /// Takes the unit's room position, facing and sorting from the placement, then builds the
        /// sprite and ctrls.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, BaseRoomView roomView, Unit unit, PlacementSettings placementSettings, HouseUnit houseUnit)
        {
            Unit = unit;
            RoomView = roomView;
            HouseUnit = houseUnit;
            // Reset on every Initialize, so a reused view starts out clickable.
            IsCanClick = true;
            transform.localPosition = placementSettings.roomPos;
            // Position and sorting order are applied before the Ext setup; facing is applied after
            // it.
            SetSortingOrder(placementSettings.sortingOrder);
            UnitViewExt.Initialize(game, gameView, this, roomView, unit, placementSettings, houseUnit);
            // Comes last because SetOrientation does nothing while UnitSprite is null.
            SetOrientation(placementSettings.isFaceRight);
        }

        public void OnEnterConnector(BaseGame game, BaseGameView gameView, int fromFloorIndex, int toFloorIndex) => UnitViewExt.OnEnterConnector(game, gameView, this, fromFloorIndex, toFloorIndex);
        public void OnExitConnector(BaseGame game, BaseGameView gameView, int fromFloorIndex, int toFloorIndex) => UnitViewExt.OnExitConnector(game, gameView, this, fromFloorIndex, toFloorIndex);
        public void OnExitConnectorWithSortOrder(BaseGame game, BaseGameView gameView, int sortOrder) => UnitViewExt.OnExitConnectorWithSortOrder(game, gameView, this, sortOrder);
        public void OnMoveStateChanged(BaseGame game, BaseGameView gameView, MoveState moveStateOld, MoveState moveStateNew) => UnitViewExt.OnMoveStateChanged(game, gameView, this, moveStateOld, moveStateNew);
        public void SetSprite(SkyAssetPrefab spritePrefab) => UnitViewExt.SetSprite(this, spritePrefab);
        public void ResetFlipAndScale() => UnitViewExt.ResetFlipAndScale(this);

        public void SetSortingLayer(string layerName)
        {
            // Null entries in the array are skipped rather than throwing.
            foreach (var group in sortingGroups.Where(g => g != null))
                group.sortingLayerName = layerName;
        }

        public void SetSortingOrder(int order)
        {
            foreach (var group in sortingGroups.Where(g => g != null))
                group.sortingOrder = order;
        }

        public void SetOrientation(bool isFaceRight)
        {
            UnitSprite?.SetOrientation(isFaceRight);
        }

        /// <summary>
        /// Takes a room position, as the model's unit keeps it.
        /// </summary>
        public void MoveTo(Vector2 to)
        {
            // Keeps the current z, so depth does not change when the unit moves in the plane.
            transform.localPosition = new Vector3(to.x, to.y, transform.localPosition.z);
        }

        public Vector2 GetPositionInWorldSpace()
        {
            // Converting the world Vector3 to a Vector2 drops z.
            return transform.position;
        }

        public void SetIsCanClick(bool isCanClick)
        {
            IsCanClick = isCanClick;
        }

        public T GetUnitViewCtrl<T>() where T : UnitViewCtrl
        {
            // OfType also matches subclasses of T; the result is null when none is found.
            return ctrls.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A ctrl added here is initialized with the unit the view shows.
        /// </summary>
        public T CreateOrGetUnitViewCtrl<T>(BaseGame game, BaseGameView gameView) where T : UnitViewCtrl
        {
            T ctrl = GetUnitViewCtrl<T>();
            // An existing ctrl is returned without being initialized or subscribed again, so each
            // ctrl is subscribed once.
            if (ctrl != null) return ctrl;
            ctrl = gameObject.AddComponent<T>();
            // Added to the list before its Initialize, so a lookup made during that setup already
            // finds it.
            ctrls.Add(ctrl);
            ctrl.Initialize(game, gameView, this, Unit);
            // Every ctrl's click goes through OnViewEventUnitClicked, so the IsCanClick gate
            // applies to all of them.
            ctrl.ViewEventUnitClicked += OnViewEventUnitClicked;
            return ctrl;
        }

        public void OnViewEventUnitClicked()
        {
            // Sends the unit's instance id; nothing is raised while IsCanClick is false or when
            // there are no subscribers.
            if (IsCanClick) ViewEventUnitClicked?.Invoke(InstanceId);
        }

        public void OnPressed()
        {
            if (IsCanClick) EventPressed.Invoke();
        }

        /// <summary>
        /// Drags pass through regardless of IsCanClick.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData) => EventBeginDrag.Invoke(eventData);
        public void OnDrag(PointerEventData eventData) => EventDrag.Invoke(eventData);
        public void OnEndDrag(PointerEventData eventData) => EventEndDrag.Invoke(eventData);
    }
}
