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
