using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The chest opening overlay: an optional loot box intro, one page per reward (the page kind
    /// picked by the reward's spec type from pagePrefabs, pages cached for reuse) and the list of
    /// all rewards (UIChestOpeningViewExt).
    /// </summary>
    public class UIChestOpeningView : UIOverlay
    {
        /// <summary>
        /// The page prefab for rewards of specTypes.
        /// </summary>
        [Serializable]
        public class ItemPagePrefab
        {
            public SpecType[] specTypes;
            public UIChestOpeningItemPage pagePrefab;
        }

        public ItemPagePrefab[] pagePrefabs;
        public UIAnchor anchorIntroPage;
        public UIChestOpeningPage itemListPage;
        public UIObjectPool listPool;
        public Transform itemsContainer;
        public TMP_Text itemTitleText;
        public UIButton closeButton;
        public GameObject tapToContinueText;
        /// <summary>
        /// Seconds between the rewards appearing in the list.
        /// </summary>
        public float itemListGapTime;
        /// <summary>
        /// Animation speed while the screen is held.
        /// </summary>
        public float pressedAnimSpeed;

        public BaseGame Game { get; private set; }
        public BaseGameView GameView { get; private set; }
        public bool IsPlaying { get; set; }
        public bool ShowItemListOnly { get; set; }
        public int CurChestIndex { get; set; }
        public UIChestOpeningPage CurPage { get; set; }

        public LootChest[] chests_;
        public LootChest[] bonusChests_;
        public List<IdleNum> originalCounts_ = new List<IdleNum>();
        public string title_;
        public List<UIChestOpeningItemPage> itemPages_;
        public List<UIChestOpeningItemPage> cacheItemPages_;
        public UIChestOpeningPageLootbox chestPage_;
        public Coroutine ceremonyCoroutine_;
        public bool isInitialized_;
        public bool isItemsInitialized_;
        public bool isInteractable_;
        public bool isCanOpenNextBox_;
        public bool isLoadingScreenLoaded_;
        /// <summary>
        /// Frame of the last tap still to be handled; -1 for none.
        /// </summary>
        public int lastButtonClick_ = -1;

        void Awake()
        {
            if (pagePrefabs == null)
            {
                // Without the prefab's page kinds, one plain (inactive) page serves every reward type.
                pagePrefabs = new[] { new ItemPagePrefab { specTypes = (SpecType[])Enum.GetValues(typeof(SpecType)), pagePrefab = Part<UIChestOpeningItemPage>("ItemPage") } };
                pagePrefabs[0].pagePrefab.gameObject.SetActive(false);
            }
            itemListPage = itemListPage != null ? itemListPage : Part<UIChestOpeningPage>("ItemListPage");
            itemsContainer = itemsContainer != null ? itemsContainer : itemListPage.transform;
            itemTitleText = itemTitleText != null ? itemTitleText : Part<TextMeshProUGUI>("ItemTitleText");
            listPool = listPool != null ? listPool : Part<UIObjectPool>("ListPool");
            if (closeButton == null)
            {
                closeButton = Part<UnityEngine.UI.Button>("CloseButton").gameObject.AddComponent<UIButton>();
                closeButton.onClick.AddListener(OnCloseButtonClick);
                Part<UnityEngine.UI.Button>("ScreenButton").onClick.AddListener(OnScreenButtonClick);
            }
            tapToContinueText = tapToContinueText != null ? tapToContinueText : Part<Transform>("TapToContinueText").gameObject;
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.GetComponent<T>() ?? part.AddComponent<T>();
        }

        public void Initialize(BaseGame game, BaseGameView gameView, IEnumerable<LootChest> chests, string title, bool showItemListOnly, bool isCanOpenNextBox, SkyAssetPrefab chestPrefab)
        {
            Game = game;
            GameView = gameView;
            UIChestOpeningViewExt.OnInitialize(game, gameView, this, chests, title, showItemListOnly, isCanOpenNextBox, chestPrefab);
        }

        public void Unload() => UIChestOpeningViewExt.OnUnload(Game, GameView, this);

        /// <summary>
        /// Closing unloads the view, which ends its ceremony (whoever waits on IsPlaying goes on).
        /// </summary>
        public override void OnClose() => Unload();

        public override void OnOpen() => UIChestOpeningViewExt.OnOpen(Game, GameView, this);

        public void SetBonusChests(int chestIndex, IEnumerable<LootChest> bonusChests) => UIChestOpeningViewExt.SetBonusChests(Game, GameView, this, chestIndex, bonusChests);

        public void SetBonusChests(IEnumerable<LootChest> bonusChests) => UIChestOpeningViewExt.SetBonusChests(Game, GameView, this, bonusChests);

        public void OnChestOpen() => UIChestOpeningViewExt.OnChestOpen(Game, GameView, this);

        public void OnPointerDown(PointerEventData eventData) => UIChestOpeningViewExt.OnPointerDown(Game, GameView, this, eventData);

        public void OnAnimLootboxClose() => UIChestOpeningViewExt.OnAnimLootboxClose(this);

        public void OnAnimLootboxOpen() => UIChestOpeningViewExt.OnAnimLootboxOpen(this);

        public void OnScreenButtonClick() => UIChestOpeningViewExt.OnScreenButtonClick(Game, GameView, this);

        public override void OnCloseButtonClick() => UIChestOpeningViewExt.OnCloseButtonClick(Game, GameView, this);
    }
}
