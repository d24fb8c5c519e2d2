using System;
using System.Linq;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A dropped item lying in a room, with its UI view (ItemViewExt); pressing it reports the
    /// item to the game view.
    /// </summary>
    public class ItemView : MonoBehaviour
    {
        public SortingGroup[] sortingGroups;
        public Item Item { get; private set; }
        public BaseRoomView RoomView { get; private set; }
        public UIItemView UiView { get; set; }
        public Action<ViewEventItemPressedData> ViewEventItemPressed;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: the item's sprite is made here, as the prefab's child.
        /// </summary>
        void Awake()
        {
            if (GetComponentInChildren<SpriteRenderer>() == null)
                GardenView.Part<SpriteRenderer>(transform, "Sprite");
        }

        public void Initialize(BaseGame game, BaseGameView gameView, BaseRoomView roomView, Item item)
        {
            this.game = game;
            this.gameView = gameView;
            RoomView = roomView;
            Item = item;
            ItemViewExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Also takes the item's room position and sorting from the placement.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, BaseRoomView roomView, Item item, PlacementSettings placementSettings)
        {
            transform.localPosition = placementSettings.roomPos;
            SetSortingOrder(placementSettings.sortingOrder);
            Initialize(game, gameView, roomView, item);
        }

        public void Unload() => ItemViewExt.OnUnload(game, gameView, this);

        public void OnPressed() => ItemViewExt.OnPressed(game, gameView, this);

        public Vector3 GetPositionInWorldSpace() => transform.position;

        public void SetSortingOrder(int order)
        {
            foreach (var group in (sortingGroups ?? new SortingGroup[0]).Where(g => g != null))
                group.sortingOrder = order;
        }
    }
}
