/*
 * Plays the reward sequence for a hatched fairy egg, first the shard loot gain and then, if the
 * chest opening overlay is open and the event carries bonus rewards, one bonus reward card per
 * matching chest page. The coroutine polls the chest opening view's CurPage every frame and treats
 * each page change as a step. For each item page whose chest matches a bonus, it blocks input,
 * lets a bonus reward view animate from the card and fly the bonus into the resource bar, then
 * restores input. It waits for the page to move on and destroys the view. The loop ends once the
 * chest opening overlay is no longer open.
 */
using I2.Loc;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventFairyEggHatchedViewHandler : ModelEventViewHandler
    {
        public ModelEventFairyEggHatchedViewHandler() { }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData myEventData)
        {

            // The as-cast yields null for any other event type, so a mismatched event plays
            // nothing.
            ModelEventFairyEggHatchedData eggHatchedData = myEventData as ModelEventFairyEggHatchedData;
            if (eggHatchedData == null)
                yield break;

            //Gain Loot
            coreGameView.GetSubView<LootGainSubView>().PlayLootGain(coreGame, coreGameView, eggHatchedData.rewards, null, new LootGainSubView.LootGainOverlayOptions(ScriptLocalization.Fairy.Shards, false), false, new LootGainSubView.FlyupOptions(), null);

            //if reopened egg hatch overlay close that one
            UIOverlay overlay = UIOverlayController.instance.GetOpenedOverlay<SanctuaryHatchEggOverlay>();
            // Any reopened hatch-egg overlay is closed before the chest pages are followed, so it
            // cannot sit over the card sequence.
            overlay?.Close();
            //Find my chest open overlay
            UIChestOpeningView chestOpenView = UIOverlayController.instance.GetOpenedOverlay<UIChestOpeningView>();
            // Without an open chest opening overlay only the loot gain above is played.
            if (chestOpenView != null)
            {
                // A null or empty bonus list skips the whole card sequence.
                if (eggHatchedData.bonusRewards != null && eggHatchedData.bonusRewards.Length > 0)
                {
                    //Load Bonus rewards card prefab
                    SkyAssetPrefab bonusRewardPrefab = new SkyAssetPrefab(AssetLoadType.Resource, "sanctuary/ui/hatchery/prefabs", "ChestOpeningFairyBonusRewards");

                    LootData.Chest[] bonusRewards = eggHatchedData.bonusRewards;
                    // The chest opening view is handed the same array that is later passed to each
                    // bonus reward view.
                    chestOpenView.SetBonusChests(0, bonusRewards);

                    //wait for first card to comeout
                    while (chestOpenView.CurPage == null)
                    {
                        // CurPage stays null until the first card appears, so this waits one frame
                        // at a time before the page loop starts.
                        yield return null;
                    }

                    //play cards come out animation
                    while (chestOpenView?.isOpen == true)
                    {
                        // Pages that are not item pages are waited out one frame at a time by the
                        // else branch.
                        if (chestOpenView.CurPage is UIChestOpeningItemPage curChestItemPage)
                        {
                            //find corresponding bonusReards' Chest
                            LootData.Chest itemChest = null;
                            // The first non-null bonus of the same type as the page's chest wins;
                            // later bonuses of that type are never matched.
                            foreach (LootData.Chest bonus in eggHatchedData.bonusRewards)
                            {
                                if (bonus != null && bonus.IsSameType(curChestItemPage.Chest))
                                {
                                    itemChest = bonus;
                                    break;
                                }
                            }

                            // A page with no matching bonus is held until it changes, then
                            // continue re-reads CurPage and checks again.
                            if (itemChest == null)
                            {
                                //Keep yield return while a page without bonus (sublegendary) is still being shown
                                while (curChestItemPage == chestOpenView.CurPage)
                                {
                                    yield return null;
                                }
                                continue;
                            }

                            //Disable ChestOpening input
                            chestOpenView.SetIsInteractable(false);

                            //Wait till current item card gainChestAnim is done
                            while (!chestOpenView.CurPage.IsCanGoToNextAnimation())
                            {
                                // The bonus view is created only after the card's own gain
                                // animation allows the next step, so both never overlap.
                                yield return null;
                            }

                            //Start hose bonus rewards showing up from card's initial position
                            UIChestOpeningBonusRewardsView bonusRewardsView = InstantiateBonusRewardView(coreGame, coreGameView, bonusRewardPrefab, chestOpenView, bonusRewards);
                            // Started on the bonus view itself, this animation runs in parallel
                            // while the handler goes on waiting.
                            bonusRewardsView.StartCoroutine(bonusRewardsView.StartAndWaitForAnimation(chestOpenView));

                            // The card gain is held back 0.2 seconds behind the animation started
                            // just before.
                            yield return new WaitForSeconds(0.2f);

                            //Wait till card flyup into resource bar
                            yield return bonusRewardsView.PlayBonusRewardCardGain(coreGame, coreGameView, chestOpenView.CurPage, curChestItemPage.Chest, bonusRewards);

                            //Enable ChestOpening input
                            chestOpenView.SetIsInteractable(true);

                            //Wait till current item card gets removed
                            while (curChestItemPage == chestOpenView.CurPage)
                            {
                                yield return null;
                            }

                            // Each matched page gets its own view, removed once the page has moved
                            // on, so views never pile up.
                            if (bonusRewardsView != null)
                            {
                                GameObject.Destroy(bonusRewardsView.gameObject);
                            }
                        }
                        else
                        {
                            yield return null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the bonus reward view from the prefab and initializes it with one of three
        /// dialog texts. With integer arguments Unity's Random.Range(0,3) returns 0, 1 or 2 with
        /// equal chance, so each dialog line shows about a third of the time.
        /// </summary>
        UIChestOpeningBonusRewardsView InstantiateBonusRewardView(CoreGame coreGame, CoreGameView coreGameView, SkyAssetPrefab bonusRewardPrefab, UIChestOpeningView chestOpenView, LootData.Chest[] bonusRewards)
        {
            UIChestOpeningBonusRewardsView rewardsView = bonusRewardPrefab.Instantiate<UIChestOpeningBonusRewardsView>();

            string text = null;
            switch(Random.Range(0,3))
            {
                case 0:
                    text = ScriptLocalization.Sanctuary.BonusShardsDialog1;
                    break;
                case 1:
                    text = ScriptLocalization.Sanctuary.BonusShardsDialog2;
                    break;
                case 2:
                    text = ScriptLocalization.Sanctuary.BonusShardsDialog3;
                    break;
                default:
                    break;
            }

            rewardsView.Initialize(coreGame, coreGameView, chestOpenView, text, bonusRewards);

            return rewardsView;
        }
    }
}
