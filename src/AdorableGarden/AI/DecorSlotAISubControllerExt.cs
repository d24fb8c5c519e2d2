/*
 * Builds, checks and spends the yard's decor offers: unlocking or upgrading decor slots for honey,
 * then choosing the reward for each tier the slot has reached. GetOrGenNextDecorUnlocks keeps up
 * to three of the cheapest unlock or upgrade offers in game.decorUpgradeChoices. It reuses that
 * list for as long as IsCachedLootChoicesValid accepts it, and rebuilds it otherwise.
 * PurchaseDecor only accepts a choice that == matches in that list; it then spends the honey and
 * raises the slot's curTier. Each tier gained leaves a reward pick pending (choosenTier lags
 * curTier), which GetSecondaryChoices offers and ChooseDecor grants, sometimes after an ad. At
 * yard level 0 the stone house slot gets fixed costs and adjusted heart rewards.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.View;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Miraren.AdorableGarden.Loot.SpecType;

namespace Miraren.AdorableGarden.AI
{
    public static class DecorSlotAISubControllerExt
    {
        /// <summary>
        /// Builds or validates the offer list up front, so the list exists before the first
        /// purchase looks up a choice in it.
        /// </summary>
        public static void FirstUpdate(this DecorSlotAISubController subController, YardLogicContext context)
        {
            subController.GetOrGenNextDecorUnlocks(context);
        }

        /// <summary>
        /// Returns the cached array when it is still valid. Otherwise it walks the yard template's
        /// slot ids in order: a locked slot gives an unlock offer, and an unlocked slot below its
        /// last tier gives an upgrade offer for the next tier. Callers should pass an entry of the
        /// returned array to PurchaseDecor, because that method finds the choice with ==.
        /// </summary>
        public static LootChoice[] GetOrGenNextDecorUnlocks(this DecorSlotAISubController subController, YardLogicContext context)
        {
            if (DecorSlotAISubControllerExt.IsCachedLootChoicesValid(context.Game))
            {
                return context.Game.decorUpgradeChoices;
            }
            YardTemplate template = YardTemplate.GetById(context.Game.yard.templateId);
            string[] slotIds = template.decorSlotIds; 
            List<LootChoice> choices = new List<LootChoice>();
            for (int i = 0; i < slotIds.Length; i++)
            {
                string decorSlotId = slotIds[i];
                DecorSlotTemplate decorSlotTemplate = DecorSlotTemplate.GetById(slotIds[i]);
                if (!context.Game.IsDecorSlotUnlocked(decorSlotId))
                {
                    // The cost depends on the slot's position i in the template list, not on its
                    // id. For example, a locked slot at position 2 costs 60 honey to unlock.
                    IdleNum cost = CalcUnlockCost(context.Game.yardLvl, i, 0);
                    // Tutorial pricing: on the first yard, unlocking the stone house costs a flat
                    // 10 honey instead of the table value.
                    if ((context.Game.yardLvl == 0) &&
                        (decorSlotId == "StoneHouseDecorSlotTemplate"))
                    {
                        cost = new IdleNum(10);
                    }
                    choices.Add(new LootChoice(LootChest.ChestUnlockDecorSlot(decorSlotId), LootChest.ChestHoney(cost)));
                }
                else
                {
                    DecorSlot decorSlot = context.Game.decorSlotsManager.GetDecorSlotById(decorSlotId);
                    // A slot already at its top tier adds no offer. For example, with 3 tiers,
                    // curTier 2 is the top tier.
                    if (decorSlot.curTier < decorSlotTemplate.tiers.Count - 1)
                    {
                        // Every upgrade tier above 0 uses the same second table, so upgrading a
                        // slot to tier 1 or to tier 4 costs the same for the same slot position.
                        IdleNum cost = CalcUnlockCost(context.Game.yardLvl, i, decorSlot.curTier + 1);
                        if ((context.Game.yardLvl == 0) &&
                            (decorSlotId == "StoneHouseDecorSlotTemplate"))
                        {
                            cost = new IdleNum(20);
                        }
                        choices.Add(new LootChoice(LootChest.ChestUpgradeDecorSlot(decorSlotId, decorSlot.curTier + 1), LootChest.ChestHoney(cost)));
                    }
                }
            }
            // sort by cost
            choices.Sort((LootChoice c1, LootChoice c2) =>
            {
                // Orders the offers by the honey count of the first cost option, cheapest first.
                // List.Sort is not stable, so the order of offers with equal costs is not fixed.
                if (c1.costOptions[0].dropCount < c2.costOptions[0].dropCount)
                {
                    return -1;
                }
                else if (c1.costOptions[0].dropCount > c2.costOptions[0].dropCount)
                {
                    return 1;
                }

                return 0;
            });
            // Keeps the three cheapest offers. It stores fewer when fewer remain, and an empty
            // array when every slot is at its top tier.
            context.Game.SetDecorUpgradeChoices(choices.Take(3).ToArray());
            return context.Game.decorUpgradeChoices;
        }

        /// <summary>
        /// Picks the unlock table when decorTier is 0 and the upgrade table otherwise, then indexes
        /// it by slot position, clamped to the last entry. For example, position 15 at tier 2 gives
        /// index 11, which is 600 honey.
        /// </summary>
        private static IdleNum CalcUnlockCost(int yardLvl, int decorIndex, int decorTier)
        {
            int[] cost = null;
            if (decorTier == 0)
            {
                cost = new int[] { 40, 40, 60, 60, 80, 80, 100, 100, 120, 150, 200, 250 };
            }
            else
            {
                cost = new int[] { 150, 150, 200, 200, 250, 250, 300, 300, 350, 350, 450, 600 };
            }
            int index = Mathf.Min(decorIndex, cost.Length - 1);
            return new IdleNum(cost[index]);
        }

        /// <summary>
        /// Rejects the cache when it is null or when any entry fails one of these checks: its first
        /// reward must be a decor unlock or upgrade, its slot must belong to the current yard
        /// template and have a template, and its target must still be reachable. An empty array
        /// passes. A bought entry fails these checks afterwards, so the next call rebuilds the
        /// list.
        /// </summary>
        public static bool IsCachedLootChoicesValid(YardGame game)
        {
            if (game.decorUpgradeChoices == null)
            { 
                return false;
            }
            YardTemplate template = YardTemplate.GetById(game.yard.templateId);
            for (int i = 0; i < game.decorUpgradeChoices.Length; i++)
            {
                // Only the first reward of each choice is inspected. Its dropType holds the slot
                // id and its dropLvl holds the target tier.
                SpecType specType = game.decorUpgradeChoices[i].rewards[0].specType;
                if (specType != LootSpecType_DecorUnlock &&
                    specType != LootSpecType_DecorUpgrade)
                {
                    return false;
                }
                string decorSlotId = game.decorUpgradeChoices[i].rewards[0].dropType;
                if (!template.IsHasDecorSlot(decorSlotId))
                { 
                    return false;
                }
                DecorSlotTemplate decorSlotTemplate = DecorSlotTemplate.GetById(decorSlotId);
                if (decorSlotTemplate == null)
                {
                    return false;
                }
                if (specType == LootSpecType_DecorUnlock)
                {
                    if (game.IsDecorSlotUnlocked(decorSlotId))
                    {
                        return false;
                    }
                }
                else if (specType == LootSpecType_DecorUpgrade)
                {
                    if (!game.IsCanUpgradeDecorSlotTo(decorSlotId, (int)game.decorUpgradeChoices[i].rewards[0].dropLvl))
                    { 
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns "Invalid Choice" when the choice is not in the current offer list. It throws
        /// when the first cost option is not affordable. A null result means the purchase may go
        /// ahead.
        /// </summary>
        public static string PurchaseDecorCheck(this DecorSlotAISubController subController, YardLogicContext context, LootChoice primaryChoice)
        {
            LootChoice[] primaryChoices = subController.GetOrGenNextDecorUnlocks(context);
            int choiceIndex = -1;
            for (int i = 0; i < primaryChoices.Length; i++)
            {
                if (primaryChoices[i] == primaryChoice)
                {
                    choiceIndex = i;
                    break;
                }
            }
            if (choiceIndex < 0)
            {
                return "Invalid Choice";
            }
            if (!context.Game.IsHaveEnough(primaryChoice.costOptions[0]))
            {
                throw new UnityException("Insufficient Honey");
            }
            return null;
        }

        /// <summary>
        /// Regenerates or reuses the offer list and repeats its checks before changing anything. It
        /// then spends the cost and unlocks or upgrades the slot, one tier at a time. It returns
        /// null on success or the check message, and throws for anything it cannot honour.
        /// </summary>
        public static string PurchaseDecor(this DecorSlotAISubController subController, YardLogicContext context, LootChoice primaryChoice)
        {
            LootChoice[] primaryChoices = subController.GetOrGenNextDecorUnlocks(context);
            int choiceIndex = -1;
            for (int i = 0; i < primaryChoices.Length; i++)
            {
                if (primaryChoices[i] == primaryChoice)
                {
                    choiceIndex = i;
                    break;
                }
            }
            if (choiceIndex < 0)
            {
                throw new UnityException("[DecorSlotAISubControllerExt].PurchaseDecorUnlock Failed to find the same loot choice: " + primaryChoice);
            }

            if (!context.Game.IsHaveEnough(primaryChoice.costOptions[0]))
            {
                throw new UnityException("[DecorSlotAISubControllerExt].PurchaseDecorUnlock Insufficient Primary Cost: " + primaryChoice.costOptions[0]);
            }
            // A decor offer must carry exactly one reward, the unlock or upgrade itself, because
            // only rewards[0] is applied below.
            if (primaryChoice.rewards.Length > 1)
            {
                throw new UnityException("[DecorSlotAISubControllerExt].PurchaseDecorUnlock Does not support multiple primary choice rewards");
            }

            string res = subController.PurchaseDecorCheck(context, primaryChoice);
            if (res != null)
            {
                return res;
            }

            LootChest choice = primaryChoice.rewards[0];
            string decorSlotId = choice.dropType;
            if (choice.specType == LootSpecType_DecorUnlock)
            {
                // Here a curTier of 0 or more counts as unlocked, so a locked slot is expected to
                // hold a negative curTier.
                if (context.Game.decorSlotsManager.GetDecorSlotById(decorSlotId).curTier >= 0)
                {
                    throw new UnityException("[DecorSlotAISubControllerExt].PurchaseDecor Unlocking Decor which is already unlocked");
                }

                // consume cost
                context.Game.ConsumeCost(primaryChoice.costOptions[0]);

                // give reward
                context.Game.UnlockDecorSlot(decorSlotId);
                SkyAnalyticsSubManager.LogYardPurchasedDecor();
            }
            else if (choice.specType == LootSpecType_DecorUpgrade)
            {
                DecorSlot decorSlot = context.Game.decorSlotsManager.GetDecorSlotById(decorSlotId);
                if (decorSlot == null)
                {
                    throw new UnityException("[DecorSlotAISubControllerExt].PurchaseDecor Upgrading decor that does not exist");
                }
                // Only a one-step upgrade is accepted. For example, a slot at curTier 1 can only
                // be bought up to dropLvl 2.
                if (decorSlot.curTier + 1 != choice.dropLvl)
                {
                    throw new UnityException($"[DecorSlotAISubControllerExt].PurchaseDecor Upgrading to: {choice.dropLvl} but curLvl is {decorSlot.curTier}");
                }

                // consume cost
                context.Game.ConsumeCost(primaryChoice.costOptions[0]);

                // give reward
                context.Game.UpgradeDecorSlot(decorSlotId, decorSlot.curTier + 1);
                SkyAnalyticsSubManager.LogYardPurchasedDecor();
            }
            else
            {
                throw new UnityException("[DecorSlotAISubControllerExt].PurchaseDecorUnlock unsupported specType: " + choice.specType);
            }
            return null;
        }

        /// <summary>
        /// Offers the reward set of the tier after choosenTier, as long as that tier is at or below
        /// curTier. For example, with curTier 2 and choosenTier 0 it offers tier 1; after one
        /// ChooseDecor it offers tier 2, and then null. It also returns null when the slot or its
        /// template is missing, and outside the tutorial case it returns the template's own array.
        /// </summary>
        public static LootChoice[] GetSecondaryChoices(this DecorSlotAISubController subController, YardLogicContext context, string decorSlotId)
        {
            DecorSlot decor = context.Game.decorSlotsManager.GetDecorSlotById(decorSlotId);
            if (decor == null)
            {
                return null;
            }

            DecorSlotTemplate decorTemplate = DecorSlotTemplate.GetById(decorSlotId);
            if (decorTemplate == null)
            {
                return null;
            }

            if (decor.choosenTier >= decor.curTier)
            {
                return null;
            }

            int nextTier = decor.choosenTier + 1;
            if (nextTier < 0 || nextTier >= decorTemplate.tiers.Count)
            {
                return null;
            }

            if ((context.Game.yardLvl == 0) &&
                (decorSlotId == "StoneHouseDecorSlotTemplate"))
            { 
                // The tutorial stone house gets adjusted heart rewards, made once a tier so that
                // ChooseDecor finds the pick among them with ==.
                if (!subController.tutorialChoices.TryGetValue(decorTemplate.tiers[nextTier], out LootChoice[] tutorialChoices))
                {
                    // The cache is keyed by the template's tier array, so every later call for the
                    // same tier returns the same modified objects.
                    tutorialChoices = subController.tutorialChoices[decorTemplate.tiers[nextTier]] = DecorSlotAISubControllerExt.ModifyChoiceForTutorial(decorTemplate.tiers[nextTier], nextTier);
                }
                return tutorialChoices;
            }
            
            return decorTemplate.tiers[nextTier];
        }

        /// <summary>
        /// Builds one new choice per input choice. Each keeps its own first reward and prefab, but
        /// its remaining rewards and its cost options follow choices[0]. A GardenHeart reward in
        /// those remaining slots becomes 1 heart at tier 0 and 3 hearts at later tiers.
        /// </summary>
        static private LootChoice[] ModifyChoiceForTutorial(LootChoice[] choices, int tier)
        {
            List<LootChoice> modifiedChoices = new List<LootChoice>();
            for (int i = 0; i < choices.Length; ++i)
            {
                List<LootChest> rewardChests = new List<LootChest>();
                rewardChests.Add(choices[i].rewards[0]);
                for (int j = 1; j < choices[0].rewards.Length; ++j)
                {
                    LootChest newChest = null;
                    if (choices[0].rewards[j].specType == SpecType_GardenHeart)
                    {
                        newChest = LootChest.ChestHeart(tier == 0 ? new IdleNum(1) : new IdleNum(3));
                    }
                    else
                    {
                        newChest = choices[0].rewards[j];
                    }
                    rewardChests.Add(newChest);
                }
                LootChoice modifiedChoice = new LootChoice(rewardChests.ToArray(), choices[0].costOptions, choices[i].rewardPrefab);

                modifiedChoices.Add(modifiedChoice);
            }
            return modifiedChoices.ToArray();
        }

        /// <summary>
        /// Grants one reward set for the next pending tier of a slot. It checks that a pick is
        /// pending and that secondaryChoice == matches an entry of GetSecondaryChoices, then
        /// resolves the cost by costIndex. The result goes to doneCallback: an error string with
        /// null rewards, or null with the granted rewards.
        /// </summary>
        public static void ChooseDecor(this DecorSlotAISubController subController, YardLogicContext context, string decorSlotId, LootChoice secondaryChoice, int costIndex, Action<string, LootChest[]> doneCallback)
        {
            DecorSlot decorSlot = context.Game.decorSlotsManager.GetDecorSlotById(decorSlotId);
            if (decorSlot == null)
            {
                throw new UnityException("[DecorSlotAISubControllerExt].ChooseDecor for " + decorSlotId + " but DecorSlot is null");
            }
            if (decorSlot.choosenTier >= decorSlot.curTier)
            {
                throw new UnityException($"[DecorSlotAISubControllerExt].Choose Decor for {decorSlotId} choosenTier: {decorSlot.choosenTier} >= decorSlot.curTier {decorSlot.curTier}");
            }

            LootChoice[] choices = subController.GetSecondaryChoices(context, decorSlotId);
            DecorSlotTemplate template =DecorSlotTemplate.GetById(decorSlotId);
            if (choices == null)
            {
                throw new UnityException("[DecorSlotAISubControllerExt].ChooseDecor no valid secondary choices: " + decorSlotId);
            }

            int choiceIndex = GetLootChoiceIndex(choices, secondaryChoice);
            if (choiceIndex < 0)
            {
                throw new UnityException("[DecorSlotAISubControllerExt].ChooseDecor failed to find secondary choice for " + decorSlotId);
            }

            secondaryChoice = choices[choiceIndex];

            LootChest cost = null;
            // A choice with no cost options leaves cost null and ignores costIndex; that null cost
            // then goes down the direct path below.
            if (secondaryChoice.costOptions != null && secondaryChoice.costOptions.Length > 0)
            {
                if (costIndex < 0 || costIndex >= secondaryChoice.costOptions.Length)
                {
                    throw new UnityException($"[DecorSlotAISubControllerExt].ChooseDecor costIndex {costIndex} out of range for {decorSlotId}");
                }
                cost = secondaryChoice.costOptions[costIndex];
            }
            // On failure nothing is granted and choosenTier stays put, so the same tier can be
            // offered again. On success every reward of the choice is granted before choosenTier
            // advances and the slot's decor is re-applied.
            Action<bool> completeAction = (bool isSuccess) =>
            {
                if (!isSuccess)
                {
                    doneCallback("Watch Ad Failed", null);
                    return;
                }

                foreach (LootChest chest in secondaryChoice.rewards)
                {
                    context.Game.GrantLoot(chest, AnalyticsSource.AssetYard_DecorSeed);
                }

                // Advancing choosenTier moves GetSecondaryChoices on to the next tier, so this
                // tier cannot be chosen twice.
                ++decorSlot.choosenTier;

                context.Game.SetDecor(decorSlot.decorSlotId, decorSlot.curDecorId);

                doneCallback(null, secondaryChoice.rewards);
            };

            // Any cost except an ad refresh is spent right away and the rewards are granted within
            // this call. An ad refresh defers everything to the ad callback.
            if (cost == null ||
                cost.specType != SpecType_AdRefresh)
            {
                context.Game.ConsumeCost(cost);
                completeAction(true);
                return;
            }
            else
            {
                SkyAdsSubManager adaptor = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
                // The callback can run later. Only AdViewState.Completed counts as success; any
                // other state reports "Watch Ad Failed".
                context.ai.WatchAd.Invoke("DecorSlotUpgrade", (AdViewState state) =>
                {
                    completeAction(state == AdViewState.Completed);
                });
                return;
            }
        }
        /// <summary>
        /// Returns the position of the first entry that == matches, or -1 when none does.
        /// </summary>
        private static int GetLootChoiceIndex(LootChoice[] choices, LootChoice toFind)
        {
            for (int i = 0; i < choices.Length; i++)
            {
                if (choices[i] == toFind)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
