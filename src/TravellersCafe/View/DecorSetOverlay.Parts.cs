using System.Collections.Generic;
using System.Linq;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class DecorSetOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: a tab (toggle with its label, lock icon) a room that has decor sets and the anchors
        /// are made here, a tab switched on shows its room, and a tap on an unlocked room's toggle shows that room's set.
        /// </summary>
        void Awake()
        {
            roomTemplateIds ??= RoomData.GetAll().Select(room => room.templateId).Where(roomId => DecorSetData.GetDecorSetDataByRoom(roomId) != null).ToArray();
            BlankPrefabParts.Add(this);
            lockIcons = roomTemplateIds.Select(id => new GameObject("LockIcon" + id)).ToArray();
            for (int i = 0; i < roomTemplateIds.Length; i++)
            {
                int tabIndex = i;
                UIToggle tab = BlankPrefabParts.Add(new GameObject("Tab" + roomTemplateIds[i]).AddComponent<UIToggle>());
                tab.transform.SetParent(roomTabBar.transform, false);
                tab.onValueChanged += isOn => OnTabChanged(tabIndex, isOn);
                tab.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    if (tab.interactable)
                    {
                        Initialize(Game, GameView, roomTemplateIds[tabIndex]);
                    }
                });
                roomTabBar.tabToggles.Add(tab);
            }
        }
    }

    public partial class DecorSetView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, with a placement point at each decor slot's decor
        /// placement (the prefab a room's, here every room's).
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            DecorSetItems = new List<DecorSetItemView>();
            placementPoints = DecorSlotData.GetAll().Select(slot => slot.GetPlacementIdByType(PlacementType.Decor)).Where(id => id != null).Distinct().Select(id =>
            {
                PlacementPoint point = new GameObject(id, typeof(RectTransform)).AddComponent<PlacementPoint>();
                point.transform.SetParent(transform, false);
                point.placementId = id;
                return point;
            }).ToArray();
        }
    }

    public partial class DecorSetItemView
    {
        /// <summary>
        /// A blank prefab has no parts: the built mark is made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }
}
