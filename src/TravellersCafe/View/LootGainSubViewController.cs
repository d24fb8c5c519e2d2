/*
 * Static helpers show loot gains in one of two ways: as a fly-up animation per chest, sent through
 * the sub view's sender toward a registered receiver, or as a chest-opening overlay followed by
 * unlock ceremonies shown one at a time. PlayLootGainRoutine picks fly-ups when they are requested
 * and every chest's spec type supports them; otherwise it splits the chests into ceremony types
 * and overlay types. Receivers live in the sub view's lootGainReceivers list, which Register fills
 * and Unregister prunes, and they are looked up by spec type when a fly-up needs a target. The
 * coroutines wait by polling each frame, either on counters bumped from done callbacks or on the
 * views' isOpen flags, and then invoke the caller's done callback.
 */
#pragma warning disable 0162
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using UnityEngine;
using System.Linq.Expressions;
using Miraren;
using Miraren.Loot;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.Audio;

namespace Miraren.TravellersCafe.View
{
    public static partial class LootGainSubViewController
    {
        /// <summary>
        /// Defers entirely to the spec type's own fly-up check; subView is not used.
        /// </summary>
        public static bool IsSupportFlyUpLootGainBySpecType(LootGainSubView subView, SpecType specType)
        {
            return specType.IsSupportFlyupLootGain();
        }
        
        public static bool IsSupportFlyUpLootGainByChest(LootGainSubView subView, LootData.Chest chest)
        {
            // A null chest counts as supported; PlayFlyUpLootGainByChest later logs it and
            // completes at once.
            if (chest != null && !IsSupportFlyUpLootGainBySpecType(subView, chest.specType))
            {
                return false;
            }

            return true;
        }
        
        public static bool IsSupportFlyUpLootGainByChests(LootGainSubView subView, IEnumerable<LootData.Chest> chests)
        {
            // A null sequence is unsupported, but an empty one returns true, which sends
            // PlayLootGainRoutine down the fly-up path with nothing to play.
            if (chests == null)
                return false;

            foreach (var chest in chests)
            {
                if (!IsSupportFlyUpLootGainByChest(subView, chest))
                    return false;
            }

            return true;
        }
        
        public static bool IsSupportUnlockCeremonyBySpecType(LootGainSubView subView, SpecType specType)
        {
            // These spec types go to an unlock ceremony instead of the chest-opening overlay;
            // CreateUnlockCeremony has no case for VipQuestPoint, so such chests get no ceremony.
            switch (specType)
            {
                case SpecType.VipDecor:
                case SpecType.VipQuestPoint:
                case SpecType.Unit:
                case SpecType.LimitedTimeUnitShard:
                case SpecType.Pet:
                case SpecType.Skin:
                    return true;
            }

            return false;
        }

        public static LootGainReceiver GetLootGainReceiverBySpecType(LootGainSubView subView, SpecType specType)
        {
            if (subView.lootGainReceivers != null)
            {
                // Scanning from the end means the most recently registered receiver for a spec
                // type wins; null entries fail the comparison and are passed over.
                for (int i = subView.lootGainReceivers.Count - 1; i >= 0; i--)
                {
                    if (subView.lootGainReceivers[i]?.specType == specType)
                    {
                        return subView.lootGainReceivers[i];
                    }
                }
            }

            return null;
        }
        
        public static void RegisterLootGainReceiver(LootGainSubView subView, LootGainReceiver receiver)
        {
            // Null receivers are ignored, the list is created on first use, and a receiver that is
            // already present is not added twice.
            if (receiver != null)
            {
                if (subView.lootGainReceivers == null)
                    subView.lootGainReceivers = new List<LootGainReceiver>();

                if (!subView.lootGainReceivers.Contains(receiver))
                {
                    subView.lootGainReceivers.Add(receiver);
                }
            }
        }
        
        public static void UnregisterLootGainReceiver(LootGainSubView subView, LootGainReceiver receiver)
        {
            if (receiver == null)
                return;

            if (subView.lootGainReceivers != null)
            {
                // Walking backward lets RemoveAt run without shifting entries not yet visited;
                // null entries met before the match are dropped, and the scan stops at the first
                // match.
                for (int i = subView.lootGainReceivers.Count - 1; i >= 0; i--)
                {
                    if (subView.lootGainReceivers[i] == null) // trying to remove deallocated UI
                    {
                        subView.lootGainReceivers.RemoveAt(i);
                        continue;
                    }

                    if (subView.lootGainReceivers[i] == receiver)
                    {
                        subView.lootGainReceivers.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        
        public static void PlayFlyUpLootGainByChest(CoreGameView gameView, LootGainSubView subView, LootData.Chest chest, long? endQuantity, LootGainSubView.FlyupOptions options, System.Action doneCallback)
        {
            // A null chest logs a warning but still completes the callback, so waiting coroutines
            // can finish.
            if (chest == null)
            {
                SkyDebug.LogWarning($"[LootGainView].PlayFlyUpLootGain(): null chest");
                doneCallback?.Invoke();
                return;
            }

            var spriteAsset = chest.GetSpriteAsset();
            if (spriteAsset != null)
            {
                // The chest's fractional drop count is rounded to a whole quantity for the fly-up.
                HandleFlyUpLootGain(gameView, subView, spriteAsset, chest.specType, chest.dropCount.RoundToLong(), endQuantity, options, doneCallback);
            }
            else
            {
                SkyDebug.LogWarning($"[LootGainView].PlayFlyUpLootGain(): Cannot find sprite asset: {chest.specType}");
                doneCallback?.Invoke();
            }
        }

        public static void PlayFlyUpLootGainBySpecType(CoreGameView gameView, LootGainSubView subView, SpecType specType, long quantity, long endQuantity, LootGainSubView.FlyupOptions options, System.Action doneCallback)
        {
            // Unlike the chest variant, the caller supplies the quantity and a non-null end
            // quantity.
            var spriteAsset = specType.GetSpriteAsset();
            if (spriteAsset != null)
            {
                HandleFlyUpLootGain(gameView, subView, spriteAsset, specType, quantity, endQuantity, options, doneCallback);
            }
            else
            {
                SkyDebug.LogWarning($"[LootGainView].PlayFlyUpLootGain(): Unsupported spec type: {specType}");
                doneCallback?.Invoke();
            }
        }

        private static void HandleFlyUpLootGain(CoreGameView gameView, LootGainSubView subView, SkyAssetSprite spriteAsset, SpecType specType, long quantity, long? endQuantity, LootGainSubView.FlyupOptions options, System.Action doneCallback)
        {
            // With no sender nothing is animated, but the callback still fires, so the counters in
            // the calling coroutines reach their totals.
            if (subView.lootGainSender == null)
            {
                doneCallback?.Invoke();
                return;
            }

            // The receiver is passed as a getter, so it is resolved whenever the sender calls it
            // rather than now; an explicit options.receiver takes precedence over the lookup by
            // spec type.
            System.Func<LootGainReceiver> lootGainReceiverGetter =
                () => options.receiver != null ? options.receiver : GetLootGainReceiverBySpecType(subView, specType);

            // With no endWorldPos, the target stays at the zero vector.
            Vector2 targetWorldPos = default(Vector2);
            if (options.endWorldPos != null)
            {
                targetWorldPos = (Vector2) options.endWorldPos;
            }

            if (options.playAudio)
            {
                // The collect sound plays when the fly-up is handed to the sender.
                AudioTrigger.PlaySound(specType.GetCollectAudioName(), 0);
            }
            
            // Without a start position, the fly-up begins at the current pointer position,
            // converted to world space by the main camera.
            Vector2 targetStartWorldPos = (options.startWorldPos != null) ? (Vector2) options.startWorldPos 
                                                                          : (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                
            // hideText is inverted into a show-text flag for the sender.
            subView.lootGainSender.Send(spriteAsset, quantity, endQuantity, targetStartWorldPos, targetWorldPos, lootGainReceiverGetter, 
                                        options.useOneIconOnly, !options.hideText, options.overrideText, doneCallback);
        }
        
        public static void PlayLootGain(CoreGame game, CoreGameView gameView, LootGainSubView subView, IEnumerable<LootData.Chest> chests, ResourceManager postResourceManager, LootGainSubView.LootGainOverlayOptions overlayOptions, bool tryFlyup, LootGainSubView.FlyupOptions flyupOptions, System.Action doneCallback)
        {
            // The routine runs as a coroutine on the sub view, so it stops if that GameObject is
            // deactivated or destroyed.
            subView.StartCoroutine(PlayLootGainRoutine(game, gameView, subView, chests, postResourceManager, overlayOptions, tryFlyup, flyupOptions, doneCallback));
        }

        public static IEnumerator PlayLootGainRoutine(CoreGame game, CoreGameView gameView, LootGainSubView subView, IEnumerable<LootData.Chest> chests,
                                                                                     ResourceManager postResourceManager, LootGainSubView.LootGainOverlayOptions overlayOptions,  
                                                                                     bool tryFlyup, LootGainSubView.FlyupOptions flyupOptions, 
                                                                                     System.Action doneCallback)
        {
            // A null sequence logs a warning and completes immediately. An empty sequence takes
            // the fly-up path when tryFlyup is set; otherwise it ends with both lists null and no
            // overlay.
            if (chests == null)
            {
                SkyDebug.LogWarning($"[LootGainManager].PlayLootGain: Null chests", subView);
                doneCallback?.Invoke();
                yield break;
            }
            
            // TryFlyUp? -------------------------------------------------------------
            if (tryFlyup && IsSupportFlyUpLootGainByChests(subView, chests))
            {
                // Play flyups
                int totalCount = 0;
                // Every chest, null ones included, adds one to totalCount, and its done callback
                // adds one to curCount; e.g. with three chests where one has no sprite, that one
                // counts as done at once and the wait ends when the other two report done.
                int curCount = 0;

                var playAudio = false;
                foreach (var chest in chests)
                {
                    long? endQuantity = null;
                    if (chest != null && chest.specType.IsResource() && postResourceManager != null)
                    {
                        // Take endCount back from result screen
                        postResourceManager.GetResourceCount(chest.specType);
                    }

                    // Play audio only once
                    if (!playAudio && chest != null)
                    {
                        // The flag is set from each chest until one has a non-empty collect sound
                        // name; after that this block is skipped and flyupOptions.playAudio keeps
                        // its last value.
                        var collectAudioName = chest.specType.GetCollectAudioName();
                        playAudio = !string.IsNullOrEmpty(collectAudioName);
                        flyupOptions.playAudio = playAudio;
                        
                        if (playAudio)
                            playAudio = true;
                    }

                    PlayFlyUpLootGainByChest(gameView, subView, chest, endQuantity, flyupOptions, () => curCount++);
                    totalCount++;
                }

                // Polls once per frame until every fly-up callback has fired; an empty sequence
                // skips the wait.
                while (curCount < totalCount) {
                    yield return null;
                }

                doneCallback?.Invoke();
            }
            else if (chests != null)
            {
                List<LootData.Chest> lootGainOverlayChests = null;
                List<LootData.Chest> unlockCeremonyChests = null;

                // Null chests are dropped and the rest are split by spec type; a list stays null
                // when no chest falls into it.
                foreach (var chest in chests)
                {
                    if (chest == null) continue;

                    if (IsSupportUnlockCeremonyBySpecType(subView, chest.specType))
                    {
                        if (unlockCeremonyChests == null)
                            unlockCeremonyChests = new List<LootData.Chest>();

                        unlockCeremonyChests.Add(chest);
                    }
                    else
                    {
                        if (lootGainOverlayChests == null)
                            lootGainOverlayChests = new List<LootData.Chest>();

                        lootGainOverlayChests.Add(chest);
                    }
                }

                // Going throuh this route means it does not support flyup lossgain
                // Display chest opening screen first, then rewards
                UIChestOpeningView chestOpenView = null;
                // The overlay is created only when at least one chest needs it; a null view makes
                // the next step go straight to the ceremonies.
                if (lootGainOverlayChests != null)
                {
                    chestOpenView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UIChestOpeningView>(subView.chestOpeningViewPrefab);
                }

                // Yielding the nested routine makes this coroutine wait until the overlay closes
                // and every ceremony has finished.
                yield return PlayLootGainOverlayThenUnlockCeremony(game, gameView, subView, chestOpenView, overlayOptions, 
                                                                   lootGainOverlayChests, unlockCeremonyChests, doneCallback);
            }
        }
        
        public static IEnumerator PlayLootGainOverlayThenFlyUp(CoreGame game, CoreGameView gameView, LootGainSubView subView, IEnumerable<LootData.Chest> chests, ResourceManager postResourceManager, LootGainSubView.LootGainOverlayOptions overlayOptions, LootGainSubView.FlyupOptions flyupOptions,
                                                               System.Action overlayDoneCallback, System.Action doneCallback = null)
        {
            if (chests == null)
            {
                SkyDebug.LogWarning($"[LootGainManager].PlayLootGainOverlayThenFlyUp: Null chests", subView);
                yield break;
            }

            // Runs the overlay and ceremony path first, with fly-ups off and no done callback, and
            // waits for it to finish before any fly-up starts.
            yield return subView.PlayLootGainRoutine(game, gameView, chests, postResourceManager, overlayOptions, false, flyupOptions, null);
            
            overlayDoneCallback?.Invoke();
            
            // Play flyups
            int totalFlyUpCount = 0;
            int doneFlyUpCount = 0;

            // Only non-null chests whose spec type supports fly-ups are animated here; resource
            // chests take their end quantity from postResourceManager when one is given.
            foreach (var chest in chests)
            {
                if (chest != null && IsSupportFlyUpLootGainByChest(subView, chest))
                {
                    totalFlyUpCount++;

                    long? endQuantity = null;
                    // playAudio is reset for each chest, so flyupOptions.playAudio follows whether
                    // the current chest has a collect sound name.
                    var playAudio = false;
                    if (chest.specType.IsResource() && postResourceManager != null)
                    {
                        endQuantity = postResourceManager.GetResourceCount(chest.specType);
                    }

                    // Play audio only once
                    if (!playAudio)
                    {
                        var collectAudioName = chest.specType.GetCollectAudioName();
                        playAudio = !string.IsNullOrEmpty(collectAudioName);
                        flyupOptions.playAudio = playAudio;
                    }

                    PlayFlyUpLootGainByChest(gameView, subView, chest, endQuantity, flyupOptions,
                                             () => {
                                                 doneFlyUpCount++;
                                             });
                }
            }

            // With no supported chests nothing is waited on, and doneCallback runs right after the
            // overlay path.
            if (totalFlyUpCount > 0)
            {
                while (doneFlyUpCount < totalFlyUpCount) 
                { 
                    yield return null;
                }
            }

            doneCallback?.Invoke();
        }

        public static IEnumerator PlayLootGainOverlayWithBonusRewards(CoreGame game, CoreGameView gameView, LootGainSubView subView, SkyAssetPrefab bonusRewardPrefab, IEnumerable<LootData.Chest> chests, IEnumerable<LootData.Chest> bonusChests, LootGainSubView.LootGainOverlayOptions overlayOptions, 
                                                                      System.Action doneCallback = null)
        {
            // The overlay shows the regular chests with no title and not in item-list-only mode;
            // if it cannot be created, only doneCallback runs.
            UIChestOpeningView chestOpenView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UIChestOpeningView>(subView.chestOpeningViewPrefab);
            if (chestOpenView != null)
            {
                chestOpenView.Initialize(game, gameView, chests, null, false, overlayOptions.chestPrefab);

                // No bonus rewards -> just regular chest opening
                if (bonusChests == null || bonusChests.Count() != chests.Count())
                {
                    // A null bonus sequence or a count mismatch (e.g. 3 chests with 2 bonus
                    // entries) falls back to a plain opening that is only waited on until it
                    // closes.
                    SkyDebug.LogWarning($"[LootGainSubViewController].PlayLootGainOverlayWithBonusRewards: Invalid bonus rewards count");
                    chestOpenView.Open();
                    while (chestOpenView.isOpen)
                    {
                        yield return null;
                    }
                    doneCallback?.Invoke();
                    yield break;
                }

                // Bonus chests pair with the regular chests by index; a null entry means that
                // chest has no bonus.
                var bonusChestsArray = bonusChests.ToArray();
                UIChestOpeningViewController.SetBonusChests(game, gameView, chestOpenView, bonusChestsArray);

                chestOpenView.Open();

                // Waits until the view has a current page before tracking pages.
                while (chestOpenView.CurPage == null)
                {
                    yield return null;
                }

                while (chestOpenView?.isOpen ?? false)
                {
                    // Frames where the current page is not an item page, or no chest index is set
                    // yet, are skipped without ending the loop.
                    if (!(chestOpenView.CurPage is UIChestOpeningItemPage curPage))
                    {
                        yield return null;
                        continue;
                    }

                    if (chestOpenView.CurChestIndex < 0)
                    {
                        yield return null;
                        continue;
                    }

                    // Once the chest index passes the last bonus entry, the loop stops and
                    // doneCallback runs without waiting for the view to close.
                    if (chestOpenView.CurChestIndex >= bonusChestsArray.Length)
                        break;

                    // Bonus reward exist for this item
                    var bonusReward = bonusChestsArray[chestOpenView.CurChestIndex];
                    if(bonusReward != null)
                    {
                        // Wait til previous item animation ends
                        chestOpenView.SetIsInteractable(false);

                        // Waits until the current page reports it may move on to its next
                        // animation before the bonus view is laid over it.
                        while (!chestOpenView.CurPage.IsCanGoToNextAnimation())
                        {
                            yield return null;
                        }

                        // A pooled one-element list carries the bonus chest into both the bonus
                        // view and the card gain, and it is released once the card gain has
                        // finished.
                        List<LootData.Chest> tempBonusChestList = ListPool<LootData.Chest>.Get();
                        var bonusRewardsView = bonusRewardPrefab.Instantiate<UIChestOpeningBonusRewardsView>();

                        tempBonusChestList.Add(bonusReward);
                        bonusRewardsView.Initialize(game, gameView, chestOpenView, null, tempBonusChestList);
                        bonusRewardsView.StartCoroutine(bonusRewardsView.StartAndWaitForAnimation(chestOpenView)); // Not wait for this
                        // The display animation runs on the bonus view's own coroutine while this
                        // one waits 0.2 seconds and then plays the card gain.
                        yield return new WaitForSeconds(.2f);
                        yield return bonusRewardsView.PlayBonusRewardCardGain(game, gameView, chestOpenView.CurPage, curPage.Chest, tempBonusChestList);
                        ListPool<LootData.Chest>.Release(tempBonusChestList);

                        // Interaction is restored after the card gain so the player can move on;
                        // the bonus view is destroyed only after the page changes.
                        chestOpenView.SetIsInteractable(true);
                        
                        while (curPage == chestOpenView.CurPage) // Wait til this page ends
                        {
                            yield return null;
                        }

                        if (bonusRewardsView != null)
                        {
                            GameObject.Destroy(bonusRewardsView.gameObject);
                        }
                    }
                    else // No bonus reward - wait if this page ends
                    {
                        while (curPage == chestOpenView.CurPage)
                        {
                            yield return null;
                        }
                    }
                }
            }

            doneCallback?.Invoke();
        }

        private static UnlockCeremony CreateUnlockCeremony(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            if (chest == null)
                return null;

            UnlockCeremony ceremony = null;
            switch (chest.specType)
            {
                case SpecType.Unit:
                    {
                        // Each ceremony spec type loads its own addressable prefab from the shared
                        // ceremonies folder; Unit and LimitedTimeUnitShard pass the whole chest,
                        // while the other cases pass only its dropType.
                        var unitUnlockCelemonyPrefab = new SkyAssetPrefab(AssetLoadType.Addressables, "shared/ceremonies/prefabs", "UnlockCeremony_Staff");
                        var ceremonyView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UnitUnlockCeremony>(unitUnlockCelemonyPrefab);
                        ceremonyView.Initialize(game, gameView, chest);
                        ceremony = ceremonyView;
                    }
                    break;

                case SpecType.VipDecor:
                    {
                        var decorUnlockCelemonyPrefab = new SkyAssetPrefab(AssetLoadType.Addressables, "shared/ceremonies/prefabs", "UnlockCeremony_Decor");
                        var ceremonyView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<DecorUnlockCeremony>(decorUnlockCelemonyPrefab);
                        ceremonyView.Initialize(game, gameView, chest.dropType);
                        ceremony = ceremonyView;
                    }
                    break;

                case SpecType.LimitedTimeUnitShard: // for limited-time guests
                    {
                        var unitUnlockCelemonyPrefab = new SkyAssetPrefab(AssetLoadType.Addressables, "shared/ceremonies/prefabs", "UnlockCeremony_LimitedTimeGuest");
                        var ceremonyView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UnitUnlockCeremony>(unitUnlockCelemonyPrefab);
                        ceremonyView.Initialize(game, gameView, chest);
                        ceremony = ceremonyView;
                    }
                    break;

                case SpecType.Skin:
                    {
                        var skinUnlockCelemonyPrefab = new SkyAssetPrefab(AssetLoadType.Addressables, "shared/ceremonies/prefabs", "UnlockCeremony_Skin");
                        var ceremonyView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<SkinUnlockCeremony>(skinUnlockCelemonyPrefab);
                        ceremonyView.Initialize(game, gameView, chest.dropType);
                        ceremony = ceremonyView;
                    }
                    break;

                case SpecType.Pet:
                    {
                        var petUnlockCelemonyPrefab = new SkyAssetPrefab(AssetLoadType.Addressables, "shared/ceremonies/prefabs", "UnlockCeremony_Pet");
                        // Pets reuse the UnitUnlockCeremony component, initialized from the drop
                        // type rather than from the chest.
                        var ceremonyView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UnitUnlockCeremony>(petUnlockCelemonyPrefab);
                        ceremonyView.Initialize(game, gameView, chest.dropType);
                        ceremony = ceremonyView;
                    }
                    break;
            }

            // Spec types without a case return null, and the caller skips them.
            return ceremony;
        }

        private static IEnumerator PlayLootGainOverlayThenUnlockCeremony(CoreGame game, CoreGameView gameView, LootGainSubView subView, UIChestOpeningView chestOpenView, LootGainSubView.LootGainOverlayOptions chestOpenOptions, List<LootData.Chest> openViewChests, List<LootData.Chest> unlockChests, System.Action doneCallback)
        {
            if (chestOpenView != null)
            {
                // The overlay uses the caller's title, item-list mode and chest prefab, and it is
                // waited on until it closes before any ceremony starts.
                chestOpenView.Initialize(game, gameView, openViewChests, chestOpenOptions.title, chestOpenOptions.showItemListOnly, chestOpenOptions.chestPrefab);
                chestOpenView.Open();
                while (chestOpenView.isOpen)
                {
                    yield return null;
                }
            }

            if (unlockChests != null && unlockChests.Count > 0)
            {
                // Ceremonies open one at a time in list order, each waited on until it closes;
                // chests that yield no ceremony are skipped.
                foreach (var chest in unlockChests)
                {
                    var unlockCeremony = CreateUnlockCeremony(game, gameView, chest);
                    if (unlockCeremony != null)
                    {
                        unlockCeremony.Open();
                        while (unlockCeremony.isOpen)
                        {
                            yield return null;
                        }
                    }
                }
            }

            // doneCallback runs after both stages, even when there was neither an overlay nor a
            // ceremony.
            doneCallback?.Invoke();
        }
    }
}
