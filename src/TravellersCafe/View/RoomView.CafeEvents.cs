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

        /// <summary>
        /// Puts a view of the item in the room at roomPos (where its fall starts).
        /// </summary>
        public ItemView CreateItemView(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, Miraren.TravellersCafe.Model.Item item, Vector2 roomPos)
        {
            ItemView itemView = new GameObject(item.templateId).AddComponent<ItemView>();
            itemView.transform.SetParent(transform, false);
            itemView.Init(this, item, roomPos);
            objectViews[itemView.instanceId] = itemView;
            return itemView;
        }

        public void RemoveItemView(Miraren.TravellersCafe.Model.Item item)
        {
            if (objectViews.TryGetValue(item.GetInstanceId(), out CafeObjectView view))
            {
                objectViews.Remove(item.GetInstanceId());
                Destroy(view.gameObject);
            }
        }
    }
}
