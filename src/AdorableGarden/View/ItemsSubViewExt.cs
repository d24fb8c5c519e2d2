/*
 * Keeps the item sub-view's two registries, item box views by itemBoxId and item views by instance
 * id, parented under the sub-view's transform. Both item creation overloads share
 * HandleCreateItemView. It returns the registered view if one exists, or else takes one from the
 * pool or instantiates it, wires its press event and registers it. The overloads then initialise
 * the view against the room view from RoomSubView, with or without explicit placement settings.
 * RemoveItemView unloads, destroys and unregisters.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View {

    public static class ItemsSubViewExt {

        #region ItemBox

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public static ItemBoxView GetItemBoxView(ItemsSubView itemsSubView, string itemBoxId) {
            if (itemsSubView.ItemBoxViews.ContainsKey(itemBoxId)) {
                return itemsSubView.ItemBoxViews[itemBoxId];
            }

            return null;
        }

        /// <summary>
        /// Creates and places an existing item box view into the room
        /// </summary>
        public static ItemBoxView CreateItemBoxView(BaseGame game, BaseGameView gameView, BaseRoomView roomView, ItemsSubView itemsSubView, ItemBoxDef itemBoxDef) {
            // A null def or a def without a prefab yields null and registers nothing.
            if (itemBoxDef?.viewPrefab == null) {
                return null;
            }

            ItemBoxView itemBoxView = itemBoxDef.viewPrefab.Instantiate<ItemBoxView>();
            itemBoxView.transform.SetParent(itemsSubView.transform);

            // The box is positioned from the room's placement point named by the def, converted to
            // placement settings.
            PlacementPt placementPoint = roomView.GetPlacementPoint(itemBoxDef.placementId);
            itemBoxView.Initialize(game, gameView, roomView, itemBoxDef, placementPoint.ToPlacementSettings());

            // Dictionary.Add throws on a duplicate key, so each itemBoxId may be created only once
            // until its entry is removed.
            itemsSubView.ItemBoxViews.Add(itemBoxDef.itemBoxId, itemBoxView);

            return itemBoxView;
        }

        #endregion

        #region Item

        public static ItemView GetItemView(ItemsSubView itemsSubView, long instanceId) {
            if (itemsSubView.ItemViews.ContainsKey(instanceId)) {
                return itemsSubView.ItemViews[instanceId];
            }

            return null;
        }

        /// <summary>
        /// Creates and places an existing item box item into the room
        /// </summary>
        public static ItemView CreateItemView(BaseGame game, BaseGameView gameView, ItemsSubView itemsSubView, Item item) {
            ItemView itemView = HandleCreateItemView(game, gameView, itemsSubView, item);
            if (itemView != null) {
                itemView.Initialize(game, gameView, gameView.GetSubView<RoomSubView>().GetRoomView(), item);
                return itemView;
            } else {
                Debug.LogError("[ItemsSubView].CreateItemView: Error in instantiating view [" + item.templateId + "]", itemsSubView);
                return null;
            }
        }

        /// <summary>
        /// Creates and places an item box item with valid placement settings into the room
        /// </summary>
        public static ItemView CreateItemView(BaseGame game, BaseGameView gameView, ItemsSubView itemsSubView, Item item, PlacementSettings placementSettings) {
            ItemView itemView = HandleCreateItemView(game, gameView, itemsSubView, item);
            if (itemView != null) {
                itemView.Initialize(game, gameView, gameView.GetSubView<RoomSubView>().GetRoomView(), item, placementSettings);
                return itemView;
            } else {
                Debug.LogError("[ItemsSubView].CreateItemView: Error in instantiating view [" + item.templateId + "]", itemsSubView);
                return null;
            }
        }

        /// <summary>
        /// An unknown instance id is a no-op. The view is destroyed rather than returned to the
        /// pool, and is then dropped from the registry.
        /// </summary>
        public static void RemoveItemView(BaseGame game, BaseGameView gameView, ItemsSubView itemsSubView, long itemInstanceId) {
            if (!itemsSubView.ItemViews.ContainsKey(itemInstanceId)) {
                return;
            }

            ItemView itemView = itemsSubView.ItemViews[itemInstanceId];
            itemView.Unload();
            Object.Destroy(itemView?.gameObject);

            itemsSubView.ItemViews.Remove(itemInstanceId);
        }

        /// <summary>
        /// Returns null for a null item or an unknown template. Both public callers log these cases
        /// as instantiation errors.
        /// </summary>
        private static ItemView HandleCreateItemView(BaseGame game, BaseGameView gameView, ItemsSubView itemsSubView, Item item) {
            if (item == null) {
                return null;
            }

            ItemView itemView = GetItemView(itemsSubView, item.instanceId);
            if (itemView != null) {
                return itemView;
            }

            ItemTemplate itemTemplate = ItemTemplate.GetItemById(item.templateId);
            if (itemTemplate == null) {
                return null;
            }

            SkyAssetPrefab viewPrefab = itemTemplate.viewPrefab;
            // The pool is tried before instantiating the prefab.
            itemView = gameView.GetSubView<ObjectPoolSubView>().GetFromPool<ItemView>(viewPrefab);
            if (itemView == null) {
                itemView = viewPrefab.Instantiate<ItemView>();
            }

            if (itemView != null) {
                itemView.transform.SetParent(itemsSubView.transform);
                // Scale is reset to one whatever the prefab or pooled instance carried.
                itemView.transform.localScale = Vector3.one;
                itemView.ViewEventItemPressed -= itemsSubView.ViewEventItemPressed;
                // Removing before adding keeps exactly one subscription of the sub-view's handler,
                // even on a pooled view that was wired before.
                itemView.ViewEventItemPressed += itemsSubView.ViewEventItemPressed;
                // The view is registered before the caller initialises it, so lookups during
                // initialisation already find it.
                itemsSubView.ItemViews.Add(item.instanceId, itemView);

                return itemView;
            }

            return null;
        }

        #endregion

    }

}
