/*
 * Runs the loot-chest opening overlay. Static helpers find or create the overlay, pick an optional
 * ceremony prefab and feed chests into it. The remaining methods are the overlay's lifecycle and
 * UI event handlers: they take the view as an argument and change its fields directly.
 * OnInitialize resets state and builds one item page per chest through SetChests, reusing pages
 * that OnUnload left in a cache. OnOpen starts the PlayCeremony coroutine, which steps through the
 * intro page, each item page, the summary list and a final tap. Taps reach the coroutine through
 * lastButtonClick_, which OnScreenButtonClick stamps with the frame number and WaitForButtonClick
 * polls and resets, while IsPlaying marks a running ceremony.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Keeps no state of its own. Every piece of ceremony state lives on the UIChestOpeningView
    /// passed in, so separate calls affect each other only through that object's fields.
    /// </summary>
    public static class UIChestOpeningViewExt
    {
        /// <summary>
        /// Reuses an overlay of this type that is already open instead of creating a second one,
        /// then initializes it with the new chests and opens it. The ceremony prefab is chosen only
        /// when lootBoxOrKey names a lootbox template.
        /// </summary>
        public static UIChestOpeningView PlayChestOpening(
            this BaseGame game,
            BaseGameView gameView,
            IEnumerable<LootChest> chests,
            string title = null,
            LootChest lootBoxOrKey = null,
            bool showItemListOnly = false,
            bool isCanOpenNextBox = true)
        {
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            UIChestOpeningView chestOpenView = overlaySubView.GetOpenedOverlay<UIChestOpeningView>();
            if (chestOpenView == null)
            {
                // The addressable prefab is loaded only when no opened instance exists.
                SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.Addressable, "meta/lootgain/prefabs", "ChestOpeningView");
                chestOpenView = overlaySubView.Create<UIChestOpeningView>(prefab);
            }

            // Stays null when there is no lootBoxOrKey, when its spec type is neither a gacha cell
            // nor a key, or when no template matches the id. Passed on as OnInitialize's
            // chestPrefab, null skips the intro page setup.
            SkyAssetPrefab ceremonyPrefab = null;
            if (lootBoxOrKey != null)
            {
                string templateId = null;
                
                // A gacha cell carries its template id in dropType, and a key is mapped to its
                // lootbox template id. For any other spec type templateId stays null, and the
                // lookup is still made with null.
                if (lootBoxOrKey.specType == SpecType.An_Bi_LootBoxGachaCell)
                {
                    templateId = lootBoxOrKey.dropType;
                }
                else if (lootBoxOrKey.specType.IsLootBoxKey())
                {
                    templateId = lootBoxOrKey.specType.KeyToLootboxTemplateId();
                }
                
                LootboxTemplate template = LootboxTemplate.GetLootboxTemplateById(templateId);
                if (template != null)
                {
                    ceremonyPrefab = template.openCeremonyPrefab;
                }
            }
            chestOpenView.Initialize(game, gameView, chests, title, showItemListOnly, isCanOpenNextBox, ceremonyPrefab);
            overlaySubView.Open(chestOpenView);
            return chestOpenView;
        }

        /// <summary>
        /// Each gacha-cell result gets its own full ceremony with its expanded loots and no
        /// next-box prompt, and these ceremonies are waited out one after another. All other
        /// results are collected and shown afterwards in one list-only overlay. Example: results
        /// [cellA, gold, cellB] play cellA, then cellB, then a list holding gold.
        /// </summary>
        public static IEnumerator PlayChestOpening(BaseGame game, BaseGameView gameView, IEnumerable<LootResult> lootResults)
        {
            if (lootResults == null)
            {
                yield break;
            }

            UIChestOpeningView chestOpenView = null;
            List<LootChest> openedLoots = null;
            foreach (LootResult lootResult in lootResults)
            {
                // Comparing lootResult.original.specType reads original, so each LootResult is
                // expected to have a non-null original.
                if (lootResult.original.specType == SpecType.An_Bi_LootBoxGachaCell)
                {
                    chestOpenView = UIChestOpeningViewExt.PlayChestOpening(game, 
                        gameView, 
                        lootResult.expandedLoots,
                        lootBoxOrKey: lootResult.original, 
                        isCanOpenNextBox: false);
                    
                    // IsPlaying is cleared by PlayCeremony after its final tap or by OnUnload, so
                    // the next result starts only after that.
                    while (chestOpenView.IsPlaying)
                    {
                        yield return null;
                    }
                }
                else
                {
                    // Created lazily, so the list overlay is skipped entirely when every result
                    // was a gacha cell.
                    openedLoots ??= new List<LootChest>();
                    openedLoots.Add(lootResult.original);
                }
            }

            if (openedLoots != null)
            {
                chestOpenView = UIChestOpeningViewExt.PlayChestOpening(game, 
                    gameView, 
                    openedLoots,
                    showItemListOnly: true);
                    
                // Waits for the list-only ceremony in the same way as the gacha-cell loop above.
                while (chestOpenView.IsPlaying == true)
                {
                    yield return null;
                }
            }
            
            // When the ceremony stops playing, the overlay can still be open until it is closed,
            // and the caller resumes only after it closes. If no result produced an overlay,
            // chestOpenView is null and this ends at once.
            while (chestOpenView?.IsOpen == true)
            {
                yield return null;
            }
        }
        
        /* UI events */

        public static void OnInitialize(
            BaseGame game, 
            BaseGameView gameView, 
            UIChestOpeningView chestOpenView,
            IEnumerable<LootChest> chests, 
            string title, 
            bool showItemListOnly, 
            bool isCanOpenNextBox,
            SkyAssetPrefab chestPrefab)
        {
            // Unload comes first so pages, pooled list entries and any coroutine left from a
            // previous run are cleared before new state is set.
            chestOpenView.Unload();
            chestOpenView.CurChestIndex = 0;
            chestOpenView.CurPage = null;
            
            // The intro page is built only when both the anchor and a ceremony prefab exist. It
            // stays hidden until PlayCeremony finds the child and activates it.
            if (chestOpenView.anchorIntroPage != null && chestPrefab != null)
            {
                chestOpenView.anchorIntroPage.gameObject.SetActive(false);
                UIAnchor anchor = chestOpenView.anchorIntroPage.AddOrGetChild<UIAnchor>();
                anchor?.SetPrefab(chestPrefab);
                anchor?.AddChild();
            }
            
            chestOpenView.itemListPage.gameObject.SetActive(false);
            // Setting this releases the wait loop at the start of PlayCeremony, which can already
            // be running by then.
            chestOpenView.isInitialized_ = true;
            chestOpenView.ShowItemListOnly = showItemListOnly;
            chestOpenView.isCanOpenNextBox_ = isCanOpenNextBox;
            chestOpenView.isInteractable_ = true;
            // -1 means no pending tap; WaitForButtonClick treats any value of 0 or more as a tap.
            chestOpenView.lastButtonClick_ = -1;
            SetChests(chestOpenView, chests, title, chestOpenView.ShowItemListOnly);
        }

        /// <summary>
        /// Returns the view to its uninitialized state. The current item pages are moved into
        /// cacheItemPages_ so InstantiateItemPage can reuse them. After a list-only run itemPages_
        /// is null, so the cache becomes null.
        /// </summary>
        public static void OnUnload(BaseGame game, BaseGameView gameView, UIChestOpeningView chestOpenView)
        {
            chestOpenView.CurChestIndex = 0;
            chestOpenView.CurPage = null;
            chestOpenView.chests_ = null;
            chestOpenView.bonusChests_ = null;
            chestOpenView.cacheItemPages_ = chestOpenView.itemPages_;

            if (chestOpenView.cacheItemPages_ != null)
            {
                foreach (UIChestOpeningItemPage page in chestOpenView.cacheItemPages_)
                {
                    // Pages are unloaded and hidden but not destroyed; null entries stand for
                    // chests whose type had no page.
                    page?.Unload();
                    page?.gameObject.SetActive(false);
                }
            }
            
            chestOpenView.itemPages_ = null;
            chestOpenView.originalCounts_?.Clear();
            chestOpenView.isInitialized_ = false;
            chestOpenView.listPool?.ReleaseAll();
            chestOpenView.anchorIntroPage?.Unload();
            chestOpenView.chestPage_ = null;

            // Hides the please-wait canvas under the same key that SetChests uses, and clears the
            // flag so the canvas is hidden only once.
            if (chestOpenView.isLoadingScreenLoaded_)
            {
                MetaManager.instance.HidePleaseWaitCanvas("UIChestOpeningView.WaitForServerResponse");
                chestOpenView.isLoadingScreenLoaded_ = false;
            }

            // Stops the ceremony so it cannot keep driving pages that were just unloaded.
            if (chestOpenView.ceremonyCoroutine_ != null)
            {
                chestOpenView.StopCoroutine(chestOpenView.ceremonyCoroutine_);
                chestOpenView.ceremonyCoroutine_ = null;
            }
            
            // Cleared last, which ends any PlayChestOpening coroutine waiting on IsPlaying.
            chestOpenView.IsPlaying = false;
        }
        
        public static void OnOpen(BaseGame game, BaseGameView gameView, UIChestOpeningView chestOpenView)
        {
            Play(chestOpenView);
        }
        
        /// <summary>
        /// Lowers the starting count of one chest's page by every bonus chest of the same type.
        /// Example: 150 gold owned, chest drops 20, so InitCounts gives 130, and a gold bonus of 10
        /// makes the page start at 120. Returns early in list-only mode, where itemPages_ is null.
        /// It relies on originalCounts_ and itemPages_ having an entry at chestIndex.
        /// </summary>
        public static void SetBonusChests(
            BaseGame game, BaseGameView gameView, UIChestOpeningView chestOpenView,
            int chestIndex, IEnumerable<LootChest> bonusChests)
        {
            if (chestOpenView.chests_ == null || bonusChests == null ||
                chestIndex < 0 || chestIndex >= chestOpenView.chests_.Length ||
                chestOpenView.ShowItemListOnly == true)
            {
                return;
            }

            // The stored array also feeds the summary list, which appends every non-null bonus
            // chest.
            chestOpenView.bonusChests_ = bonusChests.ToArray();
            foreach (LootChest bonusChest in bonusChests)
            {
                if (bonusChest != null && 
                    chestOpenView.chests_[chestIndex].IsSameType(bonusChest) == true)
                {
                    chestOpenView.originalCounts_[chestIndex] -= bonusChest.dropCount;
                }
            }

            chestOpenView.itemPages_[chestIndex]?.SetLootStartCount(chestOpenView.originalCounts_[chestIndex]);
        }
        
        /// <summary>
        /// Takes one bonus entry per chest and returns early if the counts differ. Bonus i is
        /// subtracted from every chest at index i or earlier that has the same type, because the
        /// owned count already includes all drops. Example: chests [gold 20, gem 5, gold 30] with
        /// bonuses [null, null, gold 10] lower the counts at indexes 2 and 0 by 10.
        /// </summary>
        public static void SetBonusChests(
            BaseGame game, BaseGameView gameView, UIChestOpeningView chestOpenView,
            IEnumerable<LootChest> bonusChests)
        {
            if (chestOpenView.chests_ == null || 
                bonusChests == null || 
                bonusChests.Count() != chestOpenView.chests_.Count() ||
                chestOpenView.ShowItemListOnly == true)
            {
                return;
            }
            
            chestOpenView.bonusChests_ = bonusChests.ToArray();
            for (int i = 0; i < chestOpenView.bonusChests_.Length; ++i)
            {
                LootChest bonusChest = chestOpenView.bonusChests_[i];
                if (bonusChest != null)
                {
                    IdleNum dropCount = bonusChest.dropCount;
                    for (int j = i; j >= 0; --j)
                    {
                        if (chestOpenView.chests_[j].IsSameType(bonusChest))
                        {
                            chestOpenView.originalCounts_[j] -= dropCount;
                        }
                    }                    
                }
            }
            
            // Pushes the adjusted counts to every page. Null pages, used for unsupported chest
            // types, are skipped.
            for (int i = 0; i < chestOpenView.chests_.Length; ++i)
            {
                chestOpenView.itemPages_[i]?.SetLootStartCount(chestOpenView.originalCounts_[i]);
            }
        }

        public static void OnChestOpen(BaseGame game, BaseGameView gameView, UIChestOpeningView chestOpenView)
        {
        }
        
        public static void OnPointerDown(BaseGame game, BaseGameView gameView, UIChestOpeningView chestOpenView, PointerEventData eventData)
        {
            // Holding the pointer down speeds up the current page's animation by pressedAnimSpeed.
            chestOpenView.CurPage?.SpeedUpAnimation(chestOpenView.pressedAnimSpeed);
        }

        /// <summary>
        /// Resets the intro chest sprite to index 0. Does nothing when there is no intro page or
        /// sprite selector.
        /// </summary>
        public static void OnAnimLootboxClose(UIChestOpeningView chestOpenView)
        {
            if (chestOpenView.chestPage_ == null)
            {
                return;
            }
            
            SpriteSelector selector = chestOpenView.chestPage_.GetComponent<UIAnchor>()?.GetChild<SpriteSelector>();
            if (selector == null)
            {
                return;
            }
            
            selector.SetSpriteIndex(0);
        }

        /// <summary>
        /// Picks sprite index 1 while chests remain after the current one and index 2 for the last
        /// chest.
        /// </summary>
        public static void OnAnimLootboxOpen(UIChestOpeningView chestOpenView)
        {
            if (chestOpenView.chestPage_ == null)
            {
                return;
            }
            
            SpriteSelector selector = chestOpenView.chestPage_.GetComponent<UIAnchor>()?.GetChild<SpriteSelector>();
            // chests_ is dereferenced here, so this handler expects chests to be set while the
            // intro page exists.
            int maxChestIndex = chestOpenView.chests_.Length - 1;
            if (chestOpenView.CurChestIndex < maxChestIndex)
            {
                if (selector != null)
                {
                    selector.SetSpriteIndex(1);    
                }
            }
            else
            {
                selector?.SetSpriteIndex(2);
            }
        }

        public static void OnScreenButtonClick(BaseGame game, BaseGameView gameView, UIChestOpeningView chestOpenView)
        {
            // Taps are ignored while the view is not interactable.
            if (chestOpenView.isInteractable_ == false)
            {
                return;
            }
            // Records the frame of the tap for WaitForButtonClick to consume, then forwards the
            // tap to the current page.
            chestOpenView.lastButtonClick_ = Time.frameCount;
            chestOpenView.CurPage?.OnScreenButtonClick();
        }
        
        public static void OnCloseButtonClick(BaseGame game, BaseGameView gameView, UIChestOpeningView chestOpenView)
        {
            // On the summary list, the close button is ignored until PlayCeremony has shown it.
            if (chestOpenView.CurPage == chestOpenView.itemListPage)
            {
                if (chestOpenView.closeButton.gameObject.activeSelf == false)
                {
                    return;
                }
            }

            // While more loot is ahead, the close button acts as a tap and advances the ceremony
            // instead of closing.
            if (HasAnotherLootItem(chestOpenView))
            {
                OnScreenButtonClick(game, gameView, chestOpenView);
                return;
            }

            chestOpenView.RequestClose();
        }

        /// <summary>
        /// Decides whether closing should advance instead. Not playing, no chests, or being on the
        /// summary list all return false. The intro page returns true. On an item page it returns
        /// true when an intro page exists with several chests, since a summary list follows, or
        /// when the page is not the last. Example: 3 chests, no intro, index 2 returns false, so
        /// the overlay closes.
        /// </summary>
        private static bool HasAnotherLootItem(UIChestOpeningView chestOpenView)
        {
            if (chestOpenView.IsPlaying == false ||
                chestOpenView.chests_ == null ||
                chestOpenView.chests_.Length == 0)
            {
                return false;
            }

            if (chestOpenView.CurPage == chestOpenView.itemListPage)
            {
                return false;
            }

            if (chestOpenView.CurPage == chestOpenView.chestPage_)
            {
                return true;
            }
            
            // && binds tighter than ||, so this reads as (intro page and more than one chest) or
            // (not the last chest).
            return chestOpenView.chestPage_ != null && chestOpenView.chests_.Length > 1
                || chestOpenView.CurChestIndex < chestOpenView.chests_.Length - 1;
        }
        
        /// <summary>
        /// Stores the chests as an array and builds one item page per chest in the same order. A
        /// null or empty input logs an error and requests close without building anything.
        /// </summary>
        private static void SetChests(
            UIChestOpeningView chestOpenView, IEnumerable<LootChest> chests, string title = null, bool showItemListOnly = false)
        {
            chestOpenView.chests_ = chests?.ToArray();
            if (chests == null || chestOpenView.chests_.Length == 0)
            {
                Debug.LogError("[UIChestOpeningView] Empty player data or chests!", chestOpenView);
                chestOpenView.RequestClose();
                return;
            }

            chestOpenView.isItemsInitialized_ = true;
            chestOpenView.title_ = title;
            InitCounts(chestOpenView, chestOpenView.chests_);
            if (showItemListOnly == false)
            {
                // Pages are built only when item pages will be shown. In list-only mode itemPages_
                // stays null, which ShowItemPage, HideItemPage and SetBonusChests all check.
                chestOpenView.itemPages_ = new List<UIChestOpeningItemPage>(chestOpenView.chests_.Length);
                foreach (LootChest chest in chests)
                {
                    UIChestOpeningItemPage page = InstantiateItemPage(chestOpenView, chest.specType);
                    if (page != null)
                    {
                        page.transform.SetParent(chestOpenView.itemsContainer, false);
                        page.gameObject.SetActive(false);
                        chestOpenView.itemPages_.Add(page);
                    }
                    else
                    {
                        Debug.LogError($"[UIChestOpeningView] Chest type not supported: {chest.specType}", chestOpenView);
                        // A null placeholder keeps itemPages_ index-aligned with chests_ and
                        // originalCounts_.
                        chestOpenView.itemPages_.Add(null);
                    }
                }
            }

            // Once the chests are set, any please-wait canvas is hidden under the key OnUnload
            // also uses.
            if (chestOpenView.isLoadingScreenLoaded_)
            {
                MetaManager.instance.HidePleaseWaitCanvas("UIChestOpeningView.WaitForServerResponse");
                chestOpenView.isLoadingScreenLoaded_ = false;
            }
        }
        
        /// <summary>
        /// Computes each chest's page starting count as the owned count minus this chest's drop and
        /// minus the drops of every later chest of the same type. Example: chests [gold 20, gold
        /// 30] with 150 owned. Index 0 adds 130; index 1 lowers index 0 to 100 and adds 120. The
        /// pages then count 100→120 and 120→150.
        /// </summary>
        private static void InitCounts(UIChestOpeningView chestOpenView, LootChest[] chests)
        {
            chestOpenView.originalCounts_.Clear();

            if (chests == null)
            {
                return;
            }

            for (int i = 0; i < chests.Length; ++i)
            {
                // The drop count is converted through double to long before it is subtracted.
                long dropCount = (long)(double)chests[i].dropCount;
                for (int j = i - 1; j >= 0; j--)
                {
                    if (chests[j].IsSameType(chests[i]))
                    {
                        chestOpenView.originalCounts_[j] -= (double)dropCount;
                    }
                }

                IdleNum originalCount = chestOpenView.Game.GetPlayerOwnCount(chests[i]) - (double)dropCount;
                chestOpenView.originalCounts_.Add(originalCount);
            }
        }
        
        /// <summary>
        /// Returns a cached page whose SupportedSpecTypes matches, or else instantiates the first
        /// prefab entry that matches. Returns null when nothing matches.
        /// </summary>
        private static UIChestOpeningItemPage InstantiateItemPage(UIChestOpeningView chestOpenView, SpecType specType)
        {
            UIChestOpeningItemPage itemPage = null;

            if (chestOpenView.cacheItemPages_ != null)
            {
                for (int i = 0; i < chestOpenView.cacheItemPages_.Count && itemPage == null; i++)
                {
                    if (chestOpenView.cacheItemPages_[i] != null &&
                        GetSupportedSpecTypeIndex(chestOpenView.cacheItemPages_[i].SupportedSpecTypes, specType) >= 0)
                    {
                        UIChestOpeningItemPage cacheItemPage = chestOpenView.cacheItemPages_[i];
                        // Removed from the cache so the same page cannot be handed out to two
                        // chests.
                        chestOpenView.cacheItemPages_.RemoveAt(i);
                        itemPage = cacheItemPage;
                        break;
                    }
                }
            }

            if (itemPage == null)
            {
                foreach (var pair in chestOpenView.pagePrefabs)
                {
                    if (itemPage != null)
                    {
                        break;
                    }

                    if (GetSupportedSpecTypeIndex(pair.specTypes, specType) >= 0)
                    {
                        itemPage = UnityEngine.Object.Instantiate(pair.pagePrefab);
                        // Recorded on the instance so the page can be matched again after OnUnload
                        // moves it into the cache.
                        itemPage.SupportedSpecTypes = pair.specTypes;
                    }
                }
            }
            
            return itemPage;
        }

        /// <summary>
        /// Starts the ceremony only while the overlay is open, and replaces any ceremony already
        /// running so two coroutines never drive the same view.
        /// </summary>
        private static void Play(UIChestOpeningView chestOpenView)
        {
            if (chestOpenView.IsOpen == false)
            {
                return;
            }
            
            if (chestOpenView.ceremonyCoroutine_ != null)
            {
                chestOpenView.StopCoroutine(chestOpenView.ceremonyCoroutine_);
                chestOpenView.ceremonyCoroutine_ = null;
            }

            chestOpenView.ceremonyCoroutine_ = chestOpenView.StartCoroutine(PlayCeremony(chestOpenView));
        }

        /// <summary>
        /// Runs the ceremony in phases: wait for initialization, the optional intro page, each item
        /// page in turn, the optional summary list, then a final tap. A next-box request may follow
        /// that tap.
        /// </summary>
        private static IEnumerator PlayCeremony(UIChestOpeningView chestOpenView)
        {
            chestOpenView.IsPlaying = true;
            chestOpenView.itemTitleText?.SetText(string.Empty);
            chestOpenView.closeButton.gameObject.SetActive(false);
            chestOpenView.tapToContinueText.SetActive(false);
            
            // Initialization may finish after the overlay opens, so the coroutine polls each frame
            // until the flag is set.
            while (chestOpenView.isInitialized_ == false)
            {
                yield return null;
            }

            // Wires the intro page's animation events to the sprite handlers and makes it the
            // current page.
            if (chestOpenView.anchorIntroPage?.IsHaveChild == true)
            {
                UIChestOpeningPageLootbox chestPage = chestOpenView.anchorIntroPage.GetChild<UIChestOpeningPageLootbox>();
                chestPage.onAnimLootboxOpen -= () => OnAnimLootboxOpen(chestOpenView);
                chestPage.onAnimLootboxOpen += () => OnAnimLootboxOpen(chestOpenView);
                chestPage.onAnimLootboxClose -= () => OnAnimLootboxClose(chestOpenView);
                chestPage.onAnimLootboxClose += () => OnAnimLootboxClose(chestOpenView);
                chestOpenView.CurPage = chestPage;
                chestOpenView.chestPage_ = chestPage;
                chestOpenView.anchorIntroPage.gameObject.SetActive(true);
                
                if (chestOpenView.chests_.Length > 1)
                {
                    chestOpenView.chestPage_.remainTextPanel.SetActive(true);
                    // Before any chest opens, the remaining count equals the total number of
                    // chests.
                    chestOpenView.chestPage_.remainCountText.SetText(StringUtil.ToString(chestOpenView.chests_.Length, null, false, 2.2f));
                }
                else
                {
                    chestOpenView.chestPage_.remainTextPanel.SetActive(false);
                }

                if (chestOpenView.ShowItemListOnly == false)
                {
                    // In normal mode a tap is needed before the chest opens; list-only mode skips
                    // this wait.
                    yield return WaitForButtonClick(chestOpenView);    
                }
                
                chestOpenView.CurPage.anim.SetBool("IsReadyToOpen", true);
            }

            // The summary list shows in list-only mode, or when an intro page exists with more
            // than one chest.
            bool isShowItemList = (chestOpenView.ShowItemListOnly || chestOpenView.chestPage_ != null && chestOpenView.chests_.Length > 1);

            if (chestOpenView.ShowItemListOnly == false)
            {
                if (string.IsNullOrEmpty(chestOpenView.title_) == false)
                {
                    chestOpenView.itemTitleText?.SetText(chestOpenView.title_);
                }

                int maxChestIndex = chestOpenView.chests_.Length - 1;
                chestOpenView.CurChestIndex = 0;
                // Shows each chest's page in order, plays the intro chest's open trigger and waits
                // for the page animation.
                while (chestOpenView.CurChestIndex <= maxChestIndex)
                {
                    UIChestOpeningItemPage currentItemPage = ShowItemPage(chestOpenView, chestOpenView.CurChestIndex);
                    chestOpenView.CurPage = currentItemPage;
                    chestOpenView.chestPage_?.anim.SetTrigger("ChestOpen");
                    chestOpenView.OnChestOpen();
                    if (currentItemPage != null)
                    {
                        yield return currentItemPage.WaitForAnimation();
                    }

                    if (chestOpenView.chests_.Length > 1)
                    {
                        if (chestOpenView.chestPage_ != null)
                        {
                            // Example: with 3 chests, index 0 shows 2 remaining, index 1 shows 1,
                            // and index 2 hides the panel.
                            int remain = maxChestIndex - chestOpenView.CurChestIndex;
                            if (remain > 0)
                            {
                                chestOpenView.chestPage_.remainCountText.SetText(StringUtil.ToString(remain, null, false, 2.2f));
                            }
                            else
                            {
                                chestOpenView.chestPage_.remainTextPanel.SetActive(false);
                            }
                        }

                        // Waits for a tap before hiding the page, except on the last page when no
                        // summary follows. In that case the last page stays visible under the
                        // close button.
                        if (chestOpenView.CurChestIndex < chestOpenView.chests_.Length - 1 || isShowItemList == true)
                        {
                            yield return WaitForButtonClick(chestOpenView);
                            HideItemPage(chestOpenView, chestOpenView.CurChestIndex);
                        }
                    }
                    
                    chestOpenView.CurChestIndex++;
                }
            }
            else if(chestOpenView.CurPage != null)
            {
                chestOpenView.CurPage.anim.SetTrigger("ChestOpenInstant");    
            }
            
            if (isShowItemList)
            {
                // Entries come from listPool, which OnUnload releases, so each run starts with an
                // empty list.
                foreach (LootChest chest in chestOpenView.chests_)
                {
                    chestOpenView.listPool.Get<UIChestInfo>()
                        .Initialize(chestOpenView.Game, chestOpenView.GameView, chest);
                }

                if (chestOpenView.bonusChests_ != null)
                {
                    foreach (LootChest chest in chestOpenView.bonusChests_)
                    {
                        if (chest != null)
                        {
                            chestOpenView.listPool.Get<UIChestInfo>().Initialize(chestOpenView.Game, chestOpenView.GameView, chest);
                        }
                    }
                }

                chestOpenView.itemListPage.gameObject.SetActive(true);
                chestOpenView.CurPage = chestOpenView.itemListPage;
                chestOpenView.OnChestOpen();
                AudioUtil.PlaySound("SFX_RewardGain");

                // Waits one frame, then sets each pooled entry's Display trigger with
                // itemListGapTime seconds between entries.
                yield return null;
                foreach (Animator animator in chestOpenView.listPool.GetActiveObjects<Animator>())
                {
                    animator?.SetTrigger("Display");
                    yield return new WaitForSeconds(chestOpenView.itemListGapTime);
                }
            }

            // The close button appears only after all pages and the list have played.
            chestOpenView.closeButton.gameObject.SetActive(true);

            LootChest nextKey = LootboxUtil.GetFirstAvailableKey(chestOpenView.Game);
            GardenGameView gardenGameView = chestOpenView.GameView as GardenGameView;

            if (chestOpenView.chestPage_ != null)
            {
                // With an intro page, the ability to open the next box, an available key and a
                // garden view, the prompt is shown. After the tap, IsPlaying is cleared before the
                // open request for that single key is raised.
                if (chestOpenView.isCanOpenNextBox_ && nextKey != null && gardenGameView != null)
                {
                    chestOpenView.tapToContinueText.SetActive(true);
                    yield return WaitForButtonClick(chestOpenView);

                    chestOpenView.IsPlaying = false;
                    ViewEventLootBoxOpenRequestedData eventData =
                        EventDataPool.instance.GetViewEventLootBoxOpenRequestedData(new List<LootChest>(){nextKey});
                    gardenGameView.ViewEventLootBoxOpenRequested?.Invoke(eventData);
                }
                else
                {
                    yield return WaitForButtonClick(chestOpenView);
                    chestOpenView.IsPlaying = false;
                }
            }
            else
            {
                yield return WaitForButtonClick(chestOpenView);
                chestOpenView.IsPlaying = false;
            }
        }

        private static IEnumerator WaitForButtonClick(UIChestOpeningView chestOpenView)
        {
            // Resetting first means taps made before the wait do not count.
            chestOpenView.lastButtonClick_ = -1;
            while (true)
            {
                if (chestOpenView.isInteractable_ == true && chestOpenView.lastButtonClick_ >= 0)
                {
                    // A tap is consumed on use, so each tap ends at most one wait.
                    chestOpenView.lastButtonClick_ = -1;
                    AudioUtil.PlaySound("SFX_ButtonPress");
                    yield break;
                }
                
                yield return null;
            }
        }
        
        private static void HideItemPage(UIChestOpeningView chestOpenView, int chestIndex)
        {
            // Guards against list-only mode, where there are no pages, and against indexes past
            // the page list.
            if (chestOpenView.itemPages_ == null || chestIndex >= chestOpenView.itemPages_.Count)
            {
                return;
            }

            chestOpenView.itemPages_[chestIndex]?.Unload();
            chestOpenView.itemPages_[chestIndex]?.gameObject.SetActive(false);
        }

        /// <summary>
        /// Activates and initializes a chest's page with its starting count from originalCounts_.
        /// Returns null in list-only mode, for an out-of-range index, or when the chest type had no
        /// page.
        /// </summary>
        private static UIChestOpeningItemPage ShowItemPage(UIChestOpeningView chestOpenView, int chestIndex)
        {
            if (chestOpenView.chests_ == null || 
                chestOpenView.itemPages_ == null || 
                chestIndex >= chestOpenView.chests_.Length)
            {
                return null;
            }

            UIChestOpeningItemPage itemPage = chestOpenView.itemPages_[chestIndex];
            if (itemPage == null)
            {
                return null;
            }
            itemPage.gameObject.SetActive(true);
            
            LootChest chest = chestOpenView.chests_[chestIndex];
            itemPage.Initialize(chestOpenView.Game, chestOpenView.GameView, chest, chestOpenView.originalCounts_[chestIndex]);
            return itemPage;
        }

        /// <summary>
        /// Returns the index of the first entry that matches the target exactly or through a
        /// category entry: resource, resource chest, butterfly, merge resource or merge currency.
        /// Returns -1 when nothing matches. Callers only test for 0 or more.
        /// </summary>
        private static int GetSupportedSpecTypeIndex(SpecType[] supportedTypes, SpecType targetType)
        {
            for (int i = 0; i < supportedTypes.Length; ++i)
            {
                SpecType supportedType = supportedTypes[i];
                if (supportedType == targetType)
                {
                    return i;
                }

                if ((supportedType == SpecType.TYPE_CATEGORY_RESOURCE || 
                     supportedType == SpecType.TYPE_CATEGORY_RESOURCE_CHEST) &&
                    targetType.IsResource() == true)
                {
                    return i;
                }

                if (supportedType == SpecType.TYPE_CATEGORY_BUTTERFLY_RESOURCE &&
                    targetType.IsFestivalResource() == true)
                {
                    return i;
                }

                if (supportedType == SpecType.TYPE_CATEGORY_MERGE_RESOURCE &&
                    targetType.IsMergeResource() == true)
                {
                    return i;
                }

                if (supportedType == SpecType.TYPE_CATEGORY_MERGE_CURRENCY &&
                    targetType.IsMergeCurrency() == true)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
