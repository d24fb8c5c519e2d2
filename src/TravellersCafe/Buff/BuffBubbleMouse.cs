/*
 * Runs a special guest's stop-the-bubble minigame as a buff on a unit. OnBuffUpdate moves the unit
 * from waiting for a click, through an intro dialog shown only before the guest is unlocked, and
 * then a confirm dialog. Accepting puts the unit into UnitStateBubbleMouseGame, whose weighted
 * bubble slots come from GenerateBubbleState and FillBubbleState. Each stop on the overlay runs
 * HandleRewardSelected, which maps the stop to a slot, adds that slot's reward and tier, and
 * speeds up the next round. After the last attempt it offers an ad to double the total, plays the
 * loot animations and grants the loot. HandleBubbleMouseLeaves, reached on decline or after the
 * final reward, releases the tutorial and pause locks taken on click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using Miraren.TravellersCafe.View.LiveEvent.Summer;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffBubbleMouse : BuffSpecialUnit
    {
        public BuffBubbleMouse() : base()
        {
        }

        /// <summary>
        /// Runs on each update for the unit carrying the buff, and returns at once while the unit
        /// has no AIActionSpecialUnit or that action has ENDed.
        /// </summary>
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
            AIUnit aiUnit = context.ai.GetAIUnit(unit.instanceId);
            int specialUnitActionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (specialUnitActionIndex < 0)
                return;

            AIActionSpecialUnit specialUnitAction = aiUnit.GetAIActionByIndex(specialUnitActionIndex) as AIActionSpecialUnit;
            if (specialUnitAction.status == AIActionStatus.END)
                return;

            // Set the wait for click state
            if (unit.unitState == null)
            {
                // The first update only sets up the click state; the click itself is checked on a
                // later update.
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
                return;
            }

            // Once the state is replaced below by UnitStateDialog or UnitStateSpecialUnitSetup,
            // this check fails on every later update, so a click is handled only once.
            if (unit.unitState is not UnitStateSpecialWaitForClick state || !state.isClicked)
                return;

            // Both locks use the same key that HandleBubbleMouseLeaves decrements, so each
            // increment here must stay paired with that release.
            context.ai.tutorialAI.IncTutorialLock(nameof(BuffBubbleMouse) + ".Game");
            context.ai.IncPauseLock(nameof(BuffBubbleMouse) + ".Game");

            // The intro dialog runs only until the guest is unlocked; after that, a click goes
            // straight to the confirm dialog.
            if (!context.game.IsGuestUnlocked(nameof(BubbleMouseSpecialUnitData)))
            {
                unit.SetUnitState(new UnitStateDialog());
                context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(),
                    () => HandleSetStateConfirmationDialog(context, unit)));
                return;
            }

            HandleSetStateConfirmationDialog(context, unit);
        }

        /// <summary>
        /// Accepting starts the minigame, while declining sends the guest away and releases the
        /// locks without a reward.
        /// </summary>
        private void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit)
        {
            // Set state to temporarily disable other interactions while dialog active.
            unit.SetUnitState(new UnitStateSpecialUnitSetup());

            SpecialGuestBubbleMouseUtil.OpenConfirmDialog(
                () => HandleSetStateBubbleMouseGame(context, unit),
                () => HandleBubbleMouseLeaves(context, unit));
        }

        private DialogSequence GetIntroDialogSequence()
        {
            return DialogSequence.Create(
                // 1:
                DialogMessage.Create(nameof(BubbleMouseSpecialUnitData), UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_BubbleMouse.A_BubbleMouseWondrous,
                    ScriptLocalization.SpecialGuestDialog_BubbleMouse.B_BubbleMouseGiantWheel,
                    ScriptLocalization.SpecialGuestDialog_BubbleMouse.C_BubbleMousePoked,
                    ScriptLocalization.SpecialGuestDialog_BubbleMouse.D_BubbleGrow)
            );
        }

        private void HandleBubbleMouseLeaves(GameLogicContext context, Unit unitOwner)
        {
            // Clears the minigame state, then marks the special-unit action used and ENDed, so
            // that OnBuffUpdate returns early from then on.
            unitOwner.SetUnitState(null);

            var aiUnit = context.ai.GetAIUnit(unitOwner.instanceId);
            int specialUnitActionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (specialUnitActionIndex < 0)
                return;

            AIActionSpecialUnit specialUnitAction = aiUnit.GetAIActionByIndex(specialUnitActionIndex) as AIActionSpecialUnit;
            specialUnitAction.isUsed = true;
            specialUnitAction.status = AIActionStatus.END;

            // Releases the locks taken on click, using the same keys.
            context.ai.tutorialAI.DecTutorialLock(nameof(BuffBubbleMouse) + ".Game");
            context.ai.DecPauseLock(nameof(BuffBubbleMouse) + ".Game");
        }

        /// <summary>
        /// Builds the ordered slot list that a stop is matched against, with weights summing to
        /// one, and reports through rewardSpecType whether the rewards are gems or acorns. About
        /// 67% of rolls pick the low-tier layout (three rewards, up to five slots); the rest pick
        /// the high-tier layout (two rewards, up to three slots).
        /// </summary>
        private List<UnitStateBubbleMouseGame.BubbleState> GenerateBubbleState(GameLogicContext context, out SpecType rewardSpecType)
        {
            var toReturn = new List<UnitStateBubbleMouseGame.BubbleState>();
            bool isLowTier = context.game.Random.Range(SkyNum.Zero, SkyNum.One) <= SkyNumUtil.Percent(67);

            SkyNum slot1Amount = SkyNum.Zero;

            // Reward specType & Q it appears
            SkyNum acornSpecCount = context.game.CountPerkValue(SpecType.acornCap);
            SkyNum probToAppear = SkyNumUtil.Percent(25);
            // Gems can appear only when the acornCap perk total is above 100, and then they
            // replace acorns with a 25% chance.
            if (acornSpecCount <= (SkyNum)100d)
            {
                probToAppear = SkyNum.Zero;
            }
            SkyNum roll1 = context.game.Random.Range(SkyNum.Zero, SkyNum.One);
            List<LootData.Chest> rewards = new List<LootData.Chest>();
            if (roll1 <= probToAppear)
            {
                // Gem
                if (isLowTier)
                {
                    rewards.Add(LootData.Chest.ChestGems(1));
                    rewards.Add(LootData.Chest.ChestGems(3));
                    rewards.Add(LootData.Chest.ChestGems(5));
                }
                else
                {
                    rewards.Add(LootData.Chest.ChestGems(2));
                    rewards.Add(LootData.Chest.ChestGems(4));
                }
                rewardSpecType = SpecType.poi_GrantGems;
            }
            else
            {
                // Acorn
                SkyNum acornSpecValue = context.game.CountPerkValue(SpecType.acornIncome);
                // Acorn amounts are rounded fractions of the acornIncome perk total. With 1000,
                // the low tier gives 50, 200 and 350, and the high tier gives 100 and 300.
                if (isLowTier)
                {
                    rewards.Add(LootData.Chest.ChestAcorn((acornSpecValue * SkyNumUtil.Percent(5)).RoundToLong()));
                    rewards.Add(LootData.Chest.ChestAcorn((acornSpecValue * SkyNumUtil.Percent(20)).RoundToLong()));
                    rewards.Add(LootData.Chest.ChestAcorn((acornSpecValue * SkyNumUtil.Percent(35)).RoundToLong()));
                }
                else
                {
                    rewards.Add(LootData.Chest.ChestAcorn((acornSpecValue * SkyNumUtil.Percent(10)).RoundToLong()));
                    rewards.Add(LootData.Chest.ChestAcorn((acornSpecValue * SkyNumUtil.Percent(30)).RoundToLong()));
                }
                rewardSpecType = SpecType.acorn;
            }

            // High tier: the 7% centre slot holds the larger reward at tier 3, and the other 93%
            // is split around it for the smaller reward at tier 2, with each kept side slot at
            // least 10%. For example, a 40% split roll gives [40% t2, 7% t3, 53% t2].
            if (!isLowTier)
            {
                slot1Amount = SkyNumUtil.Percent(7);
                toReturn.Add(new UnitStateBubbleMouseGame.BubbleState(slot1Amount, rewards[1], 3));
                FillBubbleState(context.game.Random, rewards[0], 2, SkyNumUtil.Percent(93), SkyNumUtil.Percent(20 - 10), toReturn);
            }
            else
            {
                // Middle: 4~6, Sides: 18~22+X
                var middleSlotWeight = context.game.Random.Range(SkyNumUtil.Percent(4), SkyNumUtil.Percent(6));
                toReturn.Add(new UnitStateBubbleMouseGame.BubbleState(middleSlotWeight, rewards[2], 4));

                var middleSideSlotWeight = context.game.Random.Range(SkyNumUtil.Percent(18), SkyNumUtil.Percent(22));
                FillBubbleState(context.game.Random, rewards[1], 2, middleSideSlotWeight, SkyNumUtil.Percent(20 - 12), toReturn);

                // The outer ring takes whatever the centre and inner ring leave, so all weights
                // sum to one. For example, a 5% centre and 20% inner ring leave 75%. An inner roll
                // of 10% and an outer roll of 30% then yield [30% t1, 10% t2, 5% t4, 10% t2, 45%
                // t1].
                var lowestSlotWeight = (SkyNum.One - middleSlotWeight - middleSideSlotWeight);
                FillBubbleState(context.game.Random, rewards[0], 1, lowestSlotWeight, SkyNumUtil.Percent(20 - 8), toReturn);
            }

            return toReturn;
        }

        // To guarantee at least 1 slot exists for each reward tier
        private void FillBubbleState(RandomUtil.Generator random, LootData.Chest reward, int tier, SkyNum totalFillRange,
            SkyNum minBlockRange, List<UnitStateBubbleMouseGame.BubbleState> toFill)
        {
            // Splits totalFillRange into one slot inserted at the front and one appended at the
            // end, so repeated calls wrap the slots symmetrically around the existing middle.
            // Throws when the range is smaller than the minimum block.
            if (totalFillRange < minBlockRange)
            {
                // Invalid scenario! Can't fill due to overfill.
                throw new UnityException($"[{nameof(BuffBubbleMouse)}].{nameof(FillBubbleState)} minBlockRange {minBlockRange} > totalFillRange {totalFillRange}");
            }

            // Slot 1
            var slot1Weight = random.Range(SkyNum.Zero, totalFillRange - minBlockRange);
            // Capping the roll at totalFillRange - minBlockRange keeps the appended slot at least
            // minBlockRange wide. A first slot below the minimum is dropped, and the whole range
            // then goes to the end: with a 93% total and 10% minimum, a 6% roll yields a single
            // 93% slot.
            if (slot1Weight < minBlockRange)
            {
                slot1Weight = SkyNum.Zero;
            }
            if (slot1Weight > SkyNum.Zero)
            {
                toFill.Insert(0, new UnitStateBubbleMouseGame.BubbleState(slot1Weight, reward, tier));
                totalFillRange -= slot1Weight;
            }

            // Slot 2
            if (totalFillRange > SkyNum.Zero)
            {
                toFill.Add(new UnitStateBubbleMouseGame.BubbleState(totalFillRange, reward, tier));
            }
        }

        private void HandleSetStateBubbleMouseGame(GameLogicContext context, Unit unit)
        {
            // One roll picks the starting speed by quarters: 90%, 100%, 110% or 120%.
            var roll = context.game.Random.Range(SkyNum.Zero, SkyNum.One);
            SkyNum speed = SkyNum.One;
            if (roll <= SkyNumUtil.Percent(25))
            {
                speed = SkyNumUtil.Percent(90);
            }
            else if (roll <= SkyNumUtil.Percent(50))
            {
                speed = SkyNumUtil.Percent(100);
            }
            else if (roll <= SkyNumUtil.Percent(75))
            {
                speed = SkyNumUtil.Percent(110);
            }
            else
            {
                speed = SkyNumUtil.Percent(120);
            }

            // Attempts are counted from 1, and curRewards starts at zero of the rolled spec type,
            // then accumulates each stop's drop count.
            var unitState = new UnitStateBubbleMouseGame()
            {
                maxAttempts = 3,
                curAttempt = 1,
                bubbleStates = GenerateBubbleState(context, out SpecType rewardSpecType),
                curRewards = new LootData.Chest(rewardSpecType, SkyNum.Zero),
                speed = speed
            };
            unit.SetUnitState(unitState);

            SpecialGuestBubbleMouseOverlay gameOverlay = SpecialGuestBubbleMouseUtil.OpenGameOverlay(context.game, context.view, unitState);
            // The clickRange that the overlay reports is matched against the cumulative bubble
            // weights in GetBubbleState.
            gameOverlay.onStopButtonClick += (SkyNum clickRange) => OnGameStopButtonClick(context, gameOverlay, unit, clickRange);
        }

        private void OnGameStopButtonClick(GameLogicContext context, SpecialGuestBubbleMouseOverlay gameOverlay, Unit unit, SkyNum clickRange)
        {
            context.view.StartCoroutine(HandleRewardSelected(context, gameOverlay, unit, clickRange));
        }

        private IEnumerator HandleRewardSelected(GameLogicContext context, SpecialGuestBubbleMouseOverlay gameOverlay,
            Unit unit, SkyNum clickRange)
        {
            // Ignores stops once the unit has left the minigame state.
            if (unit.unitState is not UnitStateBubbleMouseGame unitState)
                yield break;

            // Update play attempt indicator
            SpecialGuestBubbleMouseOverlayController.SetPlayAttemptDone(gameOverlay, unitState.curAttempt);

            var bubbleState = GetBubbleState(unitState.bubbleStates, clickRange);
            var rewards = bubbleState.reward;
            // Over three stops curAttempt goes 1→2→3→4. Speed compounds by 125% per stop, so a
            // 100% start runs the next rounds at 125% and then 156.25%.
            unitState.curAttempt++;
            unitState.curTierSum += bubbleState.rewardTier;
            unitState.curRewards.dropCount += rewards.dropCount;
            unitState.speed *= SkyNumUtil.Percent(125);

            // Waits for the overlay's reward animation before deciding whether another round
            // follows.
            yield return SpecialGuestBubbleMouseOverlayController.HandleRewardGain(gameOverlay, rewards, unitState.curRewards, bubbleState.rewardTier);
            if (unitState.curAttempt <= unitState.maxAttempts)
            {
                // Next game. Re-generate bubble states.
                SpecialGuestBubbleMouseOverlayController.OnContinueGame(gameOverlay, unitState.speed);
            }
            else
            {
                var finalReward = unitState.curRewards;

                // No more attempts: wait for the user to decline or accept watching ad.
                bool isDialogDone = false;
                bool isWatchAdSuccess = false;
                // The dialog rates the summed tiers with GetResultTier. Its accept callback starts
                // an ad, and its decline callback finishes straight away.
                SpecialGuestBubbleMouseUtil.OpenCollectRewardsDialog(context.game, context.view,
                    unitState.curRewards,
                    gameOverlay.BubbleSize,
                    GetResultTier(unitState.bubbleStates, unitState.maxAttempts, unitState.curTierSum),
                    () =>
                    {
                        context.ai.WatchAd("SpecialGuest_Cafe_BubbleMouse", SkyAdsCategory.STORE_BONUS, (bool result) =>
                        {
                            isWatchAdSuccess = result;
                            isDialogDone = true;
                        });
                    },
                    () =>
                    {
                        isDialogDone = true;
                    });
                // The dialog and the ad report back only through callbacks, so this polls once per
                // frame until a flag is set.
                while (!isDialogDone)
                    yield return null;

                if (isWatchAdSuccess)
                {
                    // A successful ad doubles the total.
                    finalReward.dropCount *= 2;
                }

                // Wait for the loot gain to finish.
                bool isLootGainDone = false;
                LootGainSubView lootGainView = context.view.GetSubView<LootGainSubView>();
                lootGainView.PlayLootGain(context.game, context.view, finalReward, null, new LootGainSubView.LootGainOverlayOptions(), false, new LootGainSubView.FlyupOptions(),
                    onDone: () => { isLootGainDone = true; });
                while (!isLootGainDone)
                    yield return null;

                // The overlay closes and the guest is released before the fly-up animation, and
                // the loot is granted only after every animation has finished.
                gameOverlay.Close();
                HandleBubbleMouseLeaves(context, unit);

                // OK, flyup baby
                if (lootGainView.IsSupportFlyUpLootGain(finalReward))
                {
                    isLootGainDone = false;
                    lootGainView.PlayFlyUpLootGain(context.view, finalReward, null, new LootGainSubView.FlyupOptions(),
                    onCompleteCB: () => isLootGainDone = true);
                    while (!isLootGainDone)
                        yield return null;
                }

                context.game.GrantLoot(finalReward);
            }
        }

        /// <summary>
        /// Walks the cumulative weights and returns the first slot whose running total reaches
        /// range. With [40%, 7%, 53%], a range of 0.45 passes 0.40 and reaches 0.47 at the 7% slot.
        /// Returns null when range exceeds the total.
        /// </summary>
        private UnitStateBubbleMouseGame.BubbleState GetBubbleState(List<UnitStateBubbleMouseGame.BubbleState> states, SkyNum range)
        {
            SkyNum sum = SkyNum.Zero;
            for (int i = 0; i < states.Count; ++i)
            {
                sum += states[i].weight;
                if (sum >= range)
                {
                    return states[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Rates tierSum against the highest slot tier times the attempt count: 4 for a perfect
        /// score, 3 from 85%, 2 from 50%, otherwise 1. In the low tier (max tier 4, three
        /// attempts), sums of 12, 11, 6 and 5 give 4, 3, 2 and 1.
        /// </summary>
        private int GetResultTier(List<UnitStateBubbleMouseGame.BubbleState> states, int maxAttempts, int tierSum)
        {
            int tierMax = 0;
            for (int i = 0; i < states.Count; ++i)
            {
                if (states[i].rewardTier > tierMax)
                {
                    tierMax = states[i].rewardTier;
                }
            }
            int maxTierSum = tierMax * maxAttempts;
            float percent = (float)tierSum / (float)maxTierSum;
            if (maxTierSum == tierSum)
            {
                return 4;
            }
            if (percent >= 0.85)
            {
                return 3;
            }
            if (percent >= 0.5)
            {
                return 2;
            }
            return 1;
        }
    }
}
