using System;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class FairyManageOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: the fairy list is made here, and a fairy picked in it opens its info.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            scroller.OnFairySelected += OnFairySelected;
        }
    }

    public partial class FairyManageScroller
    {
        void Awake() => AddBlankParts<DelayLineCellView, FairyManageCellView>();
    }

    public partial class FairyInfoView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, and the upgrade button upgrades the fairy shown.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            upgradeButton.onClick.AddListener(() => OnUpgradeButtonClick(FairyId));
        }
    }

    public partial class GrowItemMenuOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, a seed picked in the list is chosen and the grow button
        /// plants it.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            scroller.onBarnItemClicked += OnGrowItemClicked;
            growButton.onClick.AddListener(OnGrowButtonClick);
        }
    }

    public abstract partial class CraftItemMenuOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here (the craft button's own, a view for each of a maker's five
        /// queue slots, MAX_CRAFT_SLOTS, hidden till the menu shows the maker's slots in them), an item picked in the list
        /// is chosen and the craft button queues it.
        /// </summary>
        void Awake()
        {
            slotViews ??= new CraftItemSlotView[5];
            for (int i = 0; i < slotViews.Length; i++)
            {
                slotViews[i] ??= new GameObject("SlotView" + i).AddComponent<CraftItemSlotView>();
                slotViews[i].transform.SetParent(transform, false);
                slotViews[i].gameObject.SetActive(false);
            }
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).craftButton);
            scroller.onBarnItemClicked += itemId => OnBarnItemClicked(itemId, true);
            craftButton.onClick.AddListener(OnCraftButtonClick);
        }
    }

    public partial class CraftItemSlotView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, the item button acts on the slot's state (speeds up or
        /// collects) and the collect button collects.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            itemButton.onClick.AddListener(OnItemButtonClicked);
            collectButton.onClick.AddListener(OnCollectButtonClicked);
        }
    }

    public partial class BarnItemManageOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, and an item picked in the list opens its sell panel at the
        /// list.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            scroller.onBarnItemClicked += itemId => OnBarnItemSelected(scroller.BarnItems.FindIndex(item => item.templateId == itemId), itemId, (RectTransform)scroller.transform);
        }
    }

    public partial class BarnItemSellView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here; the minus and plus buttons change the count and the price
        /// (a button) sells.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            minusButton.onClick.AddListener(OnMinusButtonClick);
            plusButton.onClick.AddListener(OnPlusButtonClick);
            uiSellPrice.gameObject.AddComponent<Button>().onClick.AddListener(OnSellButtonClick);
        }
    }

    public partial class BarnItemMenuScroller
    {
        void Awake() => AddBlankParts<DelayLineCellView, BarnItemMenuCellView>();
    }

    public partial class BarnItemMenuCellView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, and the cell's tap (its Button, or its button's, which the
        /// tutorials' hand points at) picks its item.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            gameObject.AddComponent<Button>().onClick.AddListener(OnButtonClick);
            button.onClick.AddListener(OnButtonClick);
        }
    }

    public partial class SanctuaryHatchEggOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }

    public partial class BarnItemInfo
    {
        /// <summary>
        /// A blank prefab has no parts: a panel with none gets one of each kind (icon, big icon, name, count, craft
        /// and grow time, cost list), each with its blank parts.
        /// </summary>
        void Awake()
        {
            if (Find<BarnItemInfoName>() != null)
            {
                return;
            }
            foreach (Type partType in new[] { typeof(BarnItemInfoIcon), typeof(CraftItemInfoIcon), typeof(BarnItemInfoName), typeof(BarnItemInfoCount), typeof(CraftItemInfoDuration), typeof(GrowItemInfoDuration), typeof(CraftItemInfoCostList) })
            {
                GameObject part = new GameObject(partType.Name, typeof(RectTransform));
                part.transform.SetParent(transform, false);
                BlankPrefabParts.Add(part.AddComponent(partType));
            }
        }
    }
}
