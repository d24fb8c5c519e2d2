using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class RoomView
    {
        RoomLockView lockView;

        /// <summary>
        /// True while the room is the one the camera shows.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <summary>
        /// The lock panel over the room while it is locked; made with the room's view when the prefab has none (with its
        /// blank parts, the unlock button inside the panel, as the prefab holds it, so it shows only while the room is
        /// locked). Its unlock button asks to unlock the room, a request that goes to the game view as a view event,
        /// which the AI's handler answers.
        /// </summary>
        public RoomLockView roomLockView
        {
            get
            {
                if (lockView == null)
                {
                    lockView = GetComponentInChildren<RoomLockView>();
                    if (lockView == null)
                    {
                        lockView = new GameObject("RoomLockView").AddComponent<RoomLockView>();
                        lockView.transform.SetParent(transform, false);
                        lockView.panel = new GameObject("Panel");
                        lockView.panel.transform.SetParent(lockView.transform, false);
                        lockView.panel.SetActive(Room != null && Room.GetCoreGame?.Invoke()?.IsRoomUnlocked(Room.templateId) == false);
                        BlankPrefabParts.Add(lockView).unlockButton.transform.SetParent(lockView.panel.transform, false);
                        new GameObject("AnchorAlert").AddComponent<UIAnchor>().transform.SetParent(lockView.unlockButton.transform, false);
                    }
                    lockView.ViewEventUnlockRoomClicked += eventData => GetComponentInParent<CoreGameView>()?.OnViewEvent(eventData);
                    lockView.unlockButton.onClick.AddListener(() => lockView.OnUnlockButtonClick(Room.templateId));
                }
                return lockView;
            }
        }

        /// <summary>
        /// The lock panel of the room in view follows what unlocking it takes.
        /// </summary>
        void Update()
        {
            roomLockView.OnUpdate(this, Time.deltaTime);
        }

        public void OnFocus(CoreGameView gameView)
        {
            IsFocused = true;
        }

        public void OnUnfocus(CoreGameView gameView)
        {
            IsFocused = false;
        }

        public T GetCafeObjectView<T>(string instanceId) where T : CafeObjectView
        {
            return GetCafeObjectView(instanceId) as T;
        }

        /// <summary>
        /// Shows the decor now fitted in the slot: the slot's view takes the decor's id as its name.
        /// </summary>
        public DecorView UpdateDecorView(CoreGame game, CoreGameView gameView, DecorSlot decorSlot)
        {
            DecorView decorView = GetDecorView(decorSlot.GetInstanceId());
            if (decorView == null)
            {
                return null;
            }
            decorView.SetDecor(decorSlot.curDecorId);
            decorView.SetComps(game, gameView, DecorData.GetDecorById(decorSlot.curDecorId)?.decorViewComps ?? new System.Type[0]);
            return decorView;
        }

        /// <summary>
        /// A view for an item lying in the room, placed at posInRoomSpace.
        /// </summary>
        public ItemView CreateItemView(CoreGame game, CoreGameView gameView, Item item, Vector2 posInRoomSpace)
        {
            ItemView itemView = new GameObject(item.templateId).AddComponent<ItemView>();
            itemView.transform.SetParent(transform, false);
            itemView.Init(item);
            itemView.SetPositionInRoomSpace(posInRoomSpace);
            objectViews[itemView.instanceId] = itemView;
            return itemView;
        }

        public void RemoveItemView(Item item)
        {
            if (objectViews.TryGetValue(item.GetInstanceId(), out CafeObjectView view))
            {
                objectViews.Remove(item.GetInstanceId());
                Destroy(view.gameObject);
            }
        }
    }
}
