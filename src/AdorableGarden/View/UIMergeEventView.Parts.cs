using Miraren.TravellersCafe.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIMergeEventView
    {
        /// <summary>
        /// A blank prefab has no parts: the anchors, camera, canvas group, board, item description,
        /// pools, order scroller, queue button and store button are blank children, under the screen's
        /// canvas that its camera shows. The resource list's anchor holds the list with the energy
        /// counter (its count, multiplier, fly-up receiver, timer and the tap that offers energy) and
        /// the counter of the event's currency (the one its prefab holds: the running event's), where
        /// an order's coins fly.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            gameObject.AddComponent<Canvas>().worldCamera = eventCamera;
            ResourceViewList list = GardenView.Part<ResourceViewList>(anchorResourceList.transform, "ResourceViewList");
            list.gameObject.SetActive(false);
            ResourceViewMergeEnergy counter = BlankPrefabParts.Add(GardenView.Part<ResourceViewMergeEnergy>(list.transform, "EnergyCounter"));
            counter.specType = counter.lootFlyUpReceiver.specType = Loot.SpecType.MergeEnergy;
            counter.lootFlyUpReceiver.location = counter.transform;
            BlankPrefabParts.Add(counter.multView);
            BlankPrefabParts.Add(GardenView.Part<UIResourceInfoCount>(counter.resourceInfo.transform, "Count"));
            counter.button.onClick.AddListener(counter.OnButtonClick);
            list.resourceViews.Add(counter);
            ResourceViewMerge coins = BlankPrefabParts.Add(GardenView.Part<ResourceViewMerge>(list.transform, "CurrencyCounter"));
            coins.specType = coins.lootFlyUpReceiver.specType = AI.MergeEventController.GetMergeEventController(Template.MergeEventDef.GetActive().eventType).GetMergeCurrency();
            coins.lootFlyUpReceiver.location = coins.transform;
            BlankPrefabParts.Add(coins.multView);
            BlankPrefabParts.Add(GardenView.Part<UIResourceInfoCount>(coins.resourceInfo.transform, "Count"));
            list.resourceViews.Add(coins);
            list.gameObject.SetActive(true);
        }
    }

    public partial class UIMergeBoardView
    {
        /// <summary>
        /// A blank prefab has no parts: the board and drag parents, the item view and merge effect
        /// pools and the select box are blank children; the item views are copies of a blank item view.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            itemViewPool.prefab = itemViewPool.prefab ?? UIHouseDecorFilterView.CellPrefab<UIMergeBoardItemView>(transform, "ItemViewPrefab").gameObject;
        }
    }

    public partial class UIMergeBoardItemView
    {
        /// <summary>
        /// A blank prefab has no parts: its button, animator, icon and the parents of its select box,
        /// status and effects are blank children.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }

    public partial class UIMergeOrderScroller
    {
        /// <summary>
        /// A blank prefab has no parts: the scroll rect, the order cells' pool (copies of a blank
        /// order cell) and the units' parent are blank children.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            orderPool.prefab = orderPool.prefab ?? UIHouseDecorFilterView.CellPrefab<UIMergeOrderCell>(transform, "OrderCellPrefab").gameObject;
        }
    }

    public partial class UIMergeOrderCell
    {
        /// <summary>
        /// A blank prefab has no parts: its button, unit location and item and reward pools are blank
        /// children; each reward is a chest info with its count's text, each item an item info with its
        /// named parts (the completed mark), and the unit's anchor, with its named parts, holds a blank
        /// unit sprite with its animator; the pool it goes back to is the one that made it. Its button's
        /// click claims the order.
        /// </summary>
        void Awake()
        {
            poolChild = poolChild != null ? poolChild : GetComponent<GameObjectPoolChild>();
            if (UnitSpriteAnchor == null)
            {
                UnitSpriteAnchor = GardenView.Part<Anchor>(transform, "UnitSpriteAnchor");
                UnitSpriteAnchor.gameObject.AddComponent<ObjectData>();
                GardenView.Part<UnitSprite>(UnitSpriteAnchor.transform, "UnitSprite").anim = UnitSpriteAnchor.child.gameObject.AddComponent<Animator>();
            }
            BlankPrefabParts.Add(this);
            button.onClick.AddListener(OnButtonClick);
            if (rewardPool.prefab == null)
            {
                rewardPool.prefab = UIHouseDecorFilterView.CellPrefab<UIChestInfo>(transform, "RewardPrefab").gameObject;
                rewardPool.prefab.AddComponent<UIText>();
                itemPool.prefab = UIHouseDecorFilterView.CellPrefab<UIMergeItemInfo>(transform, "ItemPrefab").gameObject;
                itemPool.prefab.AddComponent<ObjectData>();
            }
        }
    }

    public partial class UIMergeItemDescriptionView
    {
        /// <summary>
        /// A blank prefab has no parts: the texts, groups and info list are blank children, and its
        /// context buttons are one of each kind (claim, delete, evolve, reset cooldown, sell, unlock).
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            if (contextButtons.Length == 0)
            {
                contextButtons = new UIMergeItemContextButton[]
                {
                    GardenView.Part<UIMergeItemContextButtonClaim>(transform, "ClaimButton"),
                    GardenView.Part<UIMergeItemContextButtonDelete>(transform, "DeleteButton"),
                    GardenView.Part<UIMergeItemContextButtonEvolve>(transform, "EvolveButton"),
                    GardenView.Part<UIMergeItemContextButtonResetCd>(transform, "ResetCdButton"),
                    GardenView.Part<UIMergeItemContextButtonSell>(transform, "SellButton"),
                    GardenView.Part<UIMergeItemContextButtonUnlock>(transform, "UnlockButton"),
                };
            }
        }
    }

    public partial class UIMergeItemContextButton
    {
        /// <summary>
        /// A blank prefab has no parts: each kind's texts, loot info, cost button and icon are blank children,
        /// and its Button's click runs the kind's action.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            (GetComponent<UnityEngine.UI.Button>() ?? gameObject.AddComponent<UnityEngine.UI.Button>()).onClick.AddListener(OnClick);
        }
    }

    public partial class UIMergeItemQueueButton
    {
        /// <summary>
        /// A blank prefab has no parts: its button (its click puts the first queued item on the board), count's
        /// anchor and first item's info are blank children.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            button.onClick.AddListener(OnButtonClick);
        }
    }

    public partial class UIMergeEventStoreButton
    {
        /// <summary>
        /// A blank prefab has no parts: its button (its click opens the event's store), alert anchor and
        /// timer are blank children.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                BlankPrefabParts.Add(this);
                button.onClick.AddListener(OnButtonClick);
            }
        }
    }

    public partial class UIMergeEnergyBuyDialog
    {
        /// <summary>
        /// A blank prefab has no parts: the unit info and the ad and gem claim buttons are blank children,
        /// each claim button's click claiming its offer.
        /// </summary>
        void Awake()
        {
            if (adClaimButton == null)
            {
                BlankPrefabParts.Add(this);
                adClaimButton.button.onClick.AddListener(OnClaimButtonClick);
                gemClaimButton.button.onClick.AddListener(OnPremiumClaimButtonClick);
            }
        }
    }

    public partial class MergeHudButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click opens the merge event screen), the
        /// alert animator, the alert, icon and new anchors and the timer are blank children.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                BlankPrefabParts.Add(this);
                button.onClick.AddListener(OnButtonClick);
            }
        }
    }
}
