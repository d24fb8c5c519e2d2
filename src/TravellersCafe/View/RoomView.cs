/*
 * Builds a room's scene objects from its template data and keeps two lookups for later calls:
 * placement points by placement id, and object views (decor and units) by instance id. Init must
 * run before any other member, because every coordinate conversion reads roomData.worldOrigin and
 * every lookup reads the dictionaries Init fills. Decor views are made once per slot inside Init,
 * while unit views come and go afterwards through CreateUnitView and RemoveUnitView.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows one room: its placement points, a view per decor slot and a view per unit in it. Room space is world
    /// space less the room's origin.
    /// </summary>
    public partial class RoomView : MonoBehaviour
    {
        public Room Room { get; private set; }
        public Collider2D[] wanderArea;
        public Collider2D[] specialDropsArea;
        RoomData roomData;
        Dictionary<string, PlacementPoint> placementPoints = new Dictionary<string, PlacementPoint>();
        Dictionary<string, CafeObjectView> objectViews = new Dictionary<string, CafeObjectView>();

        /// <summary>
        /// roomData is loaded before AddArea runs, because AddArea reads its origin, wander centre
        /// and wander size.
        /// </summary>
        public void Init(CoreGame game, Room room)
        {
            Room = room;
            roomData = RoomData.GetRoomByTemplateId(room.templateId);
            // The room's transform sits on the room origin, so a child at local position p is at
            // world position p plus the origin, the same sum RoomToWorldPosition makes.
            transform.position = roomData.worldOrigin;
            wanderArea = new Collider2D[] { AddArea("WanderArea", "AIWander") };
            specialDropsArea = new Collider2D[] { AddArea("SpecialDropsArea", "SpecialDrops") };
            specialDropsSpawnPolygon = AddSpawnPolygon(roomData);
            // Room placements and every decor slot's placements share one dictionary keyed by
            // placement id, so a repeated id keeps only the last point added.
            foreach (PlacementData placement in roomData.placements)
            {
                AddPlacementPoint(placement);
            }
            foreach (string slotId in roomData.decorSlotTemplateIds)
            {
                foreach (PlacementData placement in DecorSlotData.GetDecorSlotByTemplateId(slotId).placements)
                {
                    AddPlacementPoint(placement);
                }
                // Each slot's view is registered under the slot id. SetComps gets the component
                // types of the decor now in the slot, or no types when the slot lookup or the
                // decor lookup yields null.
                DecorView decorView = new GameObject(slotId).AddComponent<DecorView>();
                decorView.transform.SetParent(transform, false);
                decorView.instanceId = slotId;
                objectViews[slotId] = decorView;
                decorView.AddParts();
                decorView.SetComps(game, GetComponentInParent<CoreGameView>(), DecorData.GetDecorById(game.GetDecorSlot(slotId)?.curDecorId)?.decorViewComps ?? new System.Type[0]);
            }
            // The lock sign is keyed by the room's template id, the same id that roomData was
            // loaded from.
            roomLockView.Initialize(game, GetComponentInParent<CoreGameView>(), room.templateId);
        }

        /// <summary>
        /// Adds a child box collider on the named physics layer and places it in world space. For
        /// example, origin (10,0) and wanderCenter (3,2) put the box at world (13,2), with
        /// wanderSize as its size.
        /// </summary>
        Collider2D AddArea(string name, string layerName)
        {
            GameObject area = new GameObject(name);
            area.layer = LayerMask.NameToLayer(layerName);
            area.transform.SetParent(transform, false);
            area.transform.position = RoomToWorldPosition(roomData.wanderCenter);
            BoxCollider2D box = area.AddComponent<BoxCollider2D>();
            box.size = roomData.wanderSize;
            return box;
        }

        void AddPlacementPoint(PlacementData placement)
        {
            PlacementPoint point = new GameObject(placement.placementId).AddComponent<PlacementPoint>();
            point.transform.SetParent(transform, false);
            point.Init(this, placement);
            placementPoints[placement.placementId] = point;
        }

        /// <summary>
        /// This is a half-open test in room space. With size (8,6), room position (0,0) is inside,
        /// while (8,0) and (-0.1,3) are not.
        /// </summary>
        public bool IsWorldPosInRoom(Vector2 worldPos)
        {
            Vector2 roomPos = WorldToRoomPosition(worldPos);
            return roomPos.x >= 0 && roomPos.y >= 0 && roomPos.x < roomData.size.x && roomPos.y < roomData.size.y;
        }

        public Vector2 RoomToWorldPosition(Vector2 roomPos)
        {
            return roomPos + roomData.worldOrigin;
        }

        public Vector2 WorldToRoomPosition(Vector2 worldPos)
        {
            return worldPos - roomData.worldOrigin;
        }

        /// <summary>
        /// A null id returns null up front because Dictionary.TryGetValue throws on a null key. An
        /// unknown id also yields null.
        /// </summary>
        public PlacementPoint GetPlacementPoint(string placementId)
        {
            if (placementId == null)
            {
                return null;
            }
            placementPoints.TryGetValue(placementId, out PlacementPoint point);
            return point;
        }

        /// <summary>
        /// instanceId must not be null, because TryGetValue throws on a null key. An unknown id
        /// gives null.
        /// </summary>
        public CafeObjectView GetCafeObjectView(string instanceId)
        {
            objectViews.TryGetValue(instanceId, out CafeObjectView view);
            return view;
        }

        /// <summary>
        /// The as cast returns null both when the id is unknown and when it names a view of the
        /// other kind, such as a decor slot.
        /// </summary>
        public UnitView GetUnitView(string unitInstanceId)
        {
            return GetCafeObjectView(unitInstanceId) as UnitView;
        }

        public DecorView GetDecorView(string decorSlotId)
        {
            return GetCafeObjectView(decorSlotId) as DecorView;
        }

        /// <summary>
        /// The view is registered under unitView.instanceId, which is read only after Init has run,
        /// while the GameObject itself is named by the unit's template id.
        /// </summary>
        public UnitView CreateUnitView(CoreGame game, CoreGameView gameView, Unit unit, string placementId)
        {
            UnitView unitView = new GameObject(unit.templateId).AddComponent<UnitView>();
            unitView.transform.SetParent(transform, false);
            unitView.Init(this, unit);
            objectViews[unitView.instanceId] = unitView;
            // Adds one view component per type listed in the unit's template data. An unknown
            // template adds none.
            foreach (System.Type compType in UnitData.GetUnitById(unit.templateId)?.unitViewComps ?? new System.Type[0])
            {
                unitView.CreateOrGetUnitViewComp(game, gameView, compType);
            }
            return unitView;
        }

        /// <summary>
        /// The view is looked up by unit.GetInstanceId(), so this only finds views registered under
        /// that same id. An unknown unit is ignored.
        /// </summary>
        public void RemoveUnitView(Unit unit)
        {
            if (objectViews.TryGetValue(unit.GetInstanceId(), out CafeObjectView view))
            {
                objectViews.Remove(unit.GetInstanceId());
                (view as UnitView)?.UnloadComps(GetComponentInParent<CoreGameView>());
                Destroy(view.gameObject);
            }
        }
    }
}
