using Miraren.TravellersCafe.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIPetIncubatorView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child made here (a cell for each of the three
        /// daily offers), the adopt, name edit and feed (hold) buttons, grandma's button and the crates' info (where
        /// its tooltip points) running their clicks, the level markers' pool copies a blank widget, and the next pet's
        /// info takes a color override; its canvas and the camera it is seen by (rewards fly from its widgets).
        /// </summary>
        void Awake()
        {
            if (GetComponent<Canvas>() == null)
                gameObject.AddComponent<Canvas>().worldCamera = GardenView.Part<Camera>(transform, "UICamera");
            offerCells = offerCells ?? new[] { GardenView.Part<StoreItemCell>(transform, "OfferCell1"), GardenView.Part<StoreItemCell>(transform, "OfferCell2"), GardenView.Part<StoreItemCell>(transform, "OfferCell3") };
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).feedButton);
            BlankPrefabParts.Add(grandmaView).button.onClick.AddListener(() => grandmaView.onButtonClick?.Invoke());
            adoptButton.onClick.AddListener(OnAdoptButtonClick);
            nameEditButton.onClick.AddListener(OnNameEditButtonClick);
            (cratesInfoPosition.GetComponent<UnityEngine.UI.Button>() ?? cratesInfoPosition.gameObject.AddComponent<UnityEngine.UI.Button>()).onClick.AddListener(OnCrateInfoButtonClick);
            feedButton.onPress = OnFeedButtonPress;
            feedButton.onPressTick = OnFeedButtonPressTick;
            feedButton.onRelease = OnFeedButtonRelease;
            feedButton.onLongPressStart = OnFeedLongPressStart;
            feedButton.onLongPressEnd = OnFeedLongPressEnd;
            levelWidgetPool.prefab = levelWidgetPool.prefab != null ? levelWidgetPool.prefab : UIHouseDecorFilterView.CellPrefab<UIPetLevelWidget>(transform, "LevelWidgetPrefab").gameObject;
            if (nextPetInfo.GetComponent<UIColorOverride>() == null)
                nextPetInfo.gameObject.AddComponent<UIColorOverride>();
        }
    }

    public partial class ItemStackView
    {
        /// <summary>
        /// A blank prefab has no parts: one pile (weight 1, no height limit) and the items' pool.
        /// </summary>
        void Awake()
        {
            if (stacks == null || stacks.Length == 0)
            {
                ItemStack stack = GardenView.Part<ItemStack>(transform, "Stack");
                stack.container = stack.transform;
                stack.weight = 1f;
                stack.maxCount = int.MaxValue;
                stacks = new[] { stack };
            }
            itemPool = itemPool != null ? itemPool : GardenView.Part<UIObjectPool>(transform, "ItemPool");
        }
    }

    public partial class ItemStackFlyUp
    {
        /// <summary>
        /// A blank prefab has no parts: the start and end of its curve, and the item that follows it.
        /// </summary>
        void Awake()
        {
            if (curveFollow == null)
            {
                curve = new[] { GardenView.Part<Transform>(transform, "Start"), GardenView.Part<Transform>(transform, "End") };
                curveFollow = GardenView.Part<CurveFollow>(transform, "Item");
                curveFollow.curve = curve;
            }
        }
    }

    public partial class ItemStackObject
    {
        /// <summary>
        /// A blank prefab has no parts: the item's sprite, and the pool it goes back to.
        /// </summary>
        void Awake()
        {
            sprite = sprite != null ? sprite : gameObject.AddComponent<SpriteRenderer>();
            poolChild = poolChild != null ? poolChild : GetComponent<GameObjectPoolChild>();
        }
    }
}
