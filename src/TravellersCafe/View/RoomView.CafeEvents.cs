using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class RoomView
    {
        /// <summary>
        /// The area of the room where special drops (lanterns, valentines...) may land.
        /// </summary>
        public PolygonCollider2D specialDropsSpawnPolygon;

        /// <summary>
        /// The spawn area of a room built without its prefab: the wander area's rectangle, in room space.
        /// </summary>
        PolygonCollider2D AddSpawnPolygon(Template.RoomData roomData)
        {
            PolygonCollider2D polygon = new GameObject("SpecialDropsSpawnPolygon").AddComponent<PolygonCollider2D>();
            polygon.transform.SetParent(transform, false);
            Vector2 half = roomData.wanderSize * 0.5f;
            polygon.points = new[] { new Vector2(-half.x, -half.y), new Vector2(half.x, -half.y), half, new Vector2(-half.x, half.y) };
            polygon.offset = roomData.wanderCenter;
            return polygon;
        }

        /// <summary>
        /// The views of the room's units, decor and items.
        /// </summary>
        public List<CafeObjectView> GetAllCafeObjectViews()
        {
            return new List<CafeObjectView>(GetComponentsInChildren<CafeObjectView>());
        }

        public void SetOverrideBackground(SkyAssetPrefab roomBgPrefab) => RoomViewController.SetOverrideBackground(this, roomBgPrefab);

        public void RemoveOverrideBackground(SkyAssetPrefab roomBgPrefab) => RoomViewController.RemoveOverrideBackground(this, roomBgPrefab);
    }
}
