/*
 * The chest-opening overlay. It stores the game and view and lets UIChestOpeningViewController run
 * the sequence, from setup through opening, bonus chests and taps to unloading. A blank prefab
 * gets its parts built on wake, including one item page serving a set of spec types. pagePrefabs
 * maps spec types to the page prefab that shows them. The internal fields are state shared with
 * the controller: the chests and bonus chests, the live and cached item pages, the counts rewards
 * started from, flags for setup and input, the title and the running ceremony coroutine.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The chest-opening overlay: an intro chest, one page per reward, then the list of all rewards.
    /// </summary>
    public partial class UIChestOpeningView : UIOverlay
    {
        /// <summary>
        /// Links a list of spec types to the item page prefab that shows rewards of those types.
        /// </summary>
        [System.Serializable]
        public class PagePrefabData
        {
            public List<SpecType> specTypes = new List<SpecType>();
            public UIChestOpeningItemPage pagePrefab;
        }

        public UIAnchor anchorIntroPage;
        public UIChestOpeningPage itemListPage;
        public Transform itemsContainer;
        public UIObjectPool listPool;
        public UIWidget remainingCountPanel;
        public TMP_Text itemTitleText;
        public UITextInt remainItemCountText;
        public List<PagePrefabData> pagePrefabs = new List<PagePrefabData>();
        public float pressedAnimSpeed = 2f;
        public float itemListGapTime = 0.1f;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public int CurChestIndex { get; set; }
        public UIChestOpeningPage CurPage { get; set; }
        public bool IsPlaying { get; set; }

        internal LootData.Chest[] chests_;
        internal LootData.Chest[] bonusChests_;
        internal List<UIChestOpeningItemPage> itemPages_;
        internal List<UIChestOpeningItemPage> cacheItemPages_;
        /// <summary>
        /// Readonly fixes only the list reference; its contents may still change.
        /// </summary>
        internal readonly List<long> originalCounts_ = new List<long>();
        internal bool isInitialized_;
        internal bool isItemsInitialized_;
        internal bool showItemListOnly_;
        internal bool isInteractable_;
        internal bool isLoadingScreenLoaded_;
        internal string title_;
        /// <summary>
        /// Starts at -1, below any valid index.
        /// </summary>
        internal int lastButtonClick_ = -1;
        internal Coroutine ceremonyCoroutine_;

        /// <summary>
        /// A blank prefab has no parts: they are made here, as the prefab's children.
        /// </summary>
        void Awake()
        {
            itemsContainer = itemsContainer ?? AddPart<RectTransform>("Items");
            itemListPage = itemListPage ?? AddPart<UIChestOpeningPage>("ItemList");
            // Needs itemListPage, made just above; in the same way, the count text needs the panel
            // made before it.
            listPool = listPool ?? itemListPage.gameObject.AddComponent<UIObjectPool>();
            remainingCountPanel = remainingCountPanel ?? AddPart<UIWidget>("RemainingCount");
            remainItemCountText = remainItemCountText ?? remainingCountPanel.gameObject.AddComponent<UITextInt>();
            // One page for event tokens, for decor and skin shards (the gacha's and the event guests' rewards), for a decor
            // a live-event store buy unlocks, for what a hatched egg gives (fairy shards, acorns, flour) and for the gems, acorns, nails and ad-skip tickets a story pays.
            if (pagePrefabs.Count == 0)
            {
                pagePrefabs.Add(new PagePrefabData { specTypes = new List<SpecType> { SpecType.EVENT_ITEM, SpecType.UPGRADE_DECOR, SpecType.UPGRADE_SKIN, SpecType.UNLOCK_DECOR, SpecType.UPGRADE_FAIRY, SpecType.ACORN, SpecType.FLOUR, SpecType.GEMS, SpecType.ACORNS, SpecType.NAIL, SpecType.SKIP_AD_TICKET }, pagePrefab = AddPart<UIChestOpeningItemPage>("ItemPage") });
            }
        }

        T AddPart<T>(string partName) where T : Component
        {
            T part = new GameObject(partName).AddComponent<T>();
            // With worldPositionStays false, the new part keeps its default local transform and so
            // sits at the overlay's origin.
            part.transform.SetParent(transform, false);
            return part;
        }

        /// <summary>
        /// Game and GameView are stored before the controller runs, because Unload, OnOpen,
        /// SetBonusChests and OnPointerDown read them.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, IEnumerable<LootData.Chest> chests, string title, bool showItemListOnly, SkyAssetPrefab chestPrefab)
        {
            Game = game;
            GameView = gameView;
            UIChestOpeningViewController.OnInitialize(game, gameView, this, chests, title, showItemListOnly, chestPrefab);
        }

        public void Unload() => UIChestOpeningViewController.OnUnload(Game, GameView, this);

        public override void OnOpen() => UIChestOpeningViewController.OnOpened(Game, GameView, this);

        /// <summary>
        /// One overload takes the index of the chest the bonus belongs to; the other takes no
        /// index.
        /// </summary>
        public void SetBonusChests(int chestIndex, IEnumerable<LootData.Chest> bonusChests) => UIChestOpeningViewController.SetBonusChests(Game, GameView, this, chestIndex, bonusChests);

        public void SetBonusChests(IEnumerable<LootData.Chest> bonusChests) => UIChestOpeningViewController.SetBonusChests(Game, GameView, this, bonusChests);

        public void OnPointerDown(PointerEventData eventData) => UIChestOpeningViewController.OnPointerDown(Game, GameView, this, eventData);

        public void SetIsInteractable(bool isInteractable)
        {
            // Only the flag is set; nothing else changes here.
            isInteractable_ = isInteractable;
        }
    }
}
