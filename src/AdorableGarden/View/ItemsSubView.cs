using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The game view's item boxes and dropped items, by item box id and item instance id, and the
    /// curves dropped items fly along (ItemsSubViewExt).
    /// </summary>
    public class ItemsSubView : MonoBehaviour
    {
        public UIObjectPool dropCurvePool;
        /// <summary>
        /// How far above the higher end a drop curve's middle point rises.
        /// </summary>
        public float dropMidPtHeight;
        /// <summary>
        /// World units a dropped item flies per second.
        /// </summary>
        public float dropSpeedMult;
        public Dictionary<string, ItemBoxView> ItemBoxViews = new Dictionary<string, ItemBoxView>();
        public Dictionary<long, ItemView> ItemViews = new Dictionary<long, ItemView>();
        public Action<ViewEventItemPressedData> ViewEventItemPressed;

        public ItemBoxView GetItemBoxView(string itemBoxId) => ItemsSubViewExt.GetItemBoxView(this, itemBoxId);

        public ItemBoxView CreateItemBoxView(BaseGame game, BaseGameView gameView, BaseRoomView roomView, ItemBoxDef itemBoxDef) => ItemsSubViewExt.CreateItemBoxView(game, gameView, roomView, this, itemBoxDef);

        public ItemView GetItemView(long instanceId) => ItemsSubViewExt.GetItemView(this, instanceId);

        public ItemView CreateItemView(BaseGame game, BaseGameView gameView, Item item) => ItemsSubViewExt.CreateItemView(game, gameView, this, item);

        public ItemView CreateItemView(BaseGame game, BaseGameView gameView, Item item, PlacementSettings placementSettings) => ItemsSubViewExt.CreateItemView(game, gameView, this, item, placementSettings);

        public void RemoveItemView(BaseGame game, BaseGameView gameView, long itemInstanceId) => ItemsSubViewExt.RemoveItemView(game, gameView, this, itemInstanceId);
    }
}
