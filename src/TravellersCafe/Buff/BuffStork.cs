/*
 * Runs a special guest that, once clicked, may play an intro conversation and then offers three
 * gift chests. OnBuffUpdate is polled repeatedly and moves the unit's state from none, to waiting
 * for a click, to a dialog or straight to the gift state. It completes the unit's special AI
 * action once the gift state reports done. SetUnitStateStorkGift decides whether bakery rewards
 * apply and asks GenerateLoots for the chests, which returns either a fixed first-visit set or
 * three weighted draws from a pool filled by the GenerateLoots* helpers.
 */
using System.Collections.Generic;

using I2.Loc;
using LootData;

using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;


namespace Miraren.TravellersCafe.Buff
{
    public class BuffStork : BuffSpecialUnit
    {
        /// <summary>
        /// Each call advances at most one state step. Units without an AIActionSpecialUnit are
        /// ignored, and once that action is Completed every later call returns at once.
        /// </summary>
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
            AIUnit ai = context.ai.GetAIUnit(unit.instanceId);
            int aiActionIndex = ai.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (aiActionIndex < 0)
                return;

            AIActionSpecialUnit aiAction = ai.GetAIActionByIndex(aiActionIndex) as AIActionSpecialUnit;
            if (aiAction.status == AIActionStatus.Completed)
                return;

            if (unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
            }
            else if (unit.unitState is UnitStateSpecialWaitForClick &&
                (unit.unitState as UnitStateSpecialWaitForClick).isClicked)
            {
                // The intro plays only while this guest is still locked. The unit sits in
                // UnitStateDialog until the coroutine's callback switches it to the gift state.
                if (!context.game.IsGuestUnlocked("StorkSpecialUnitData"))
                {
                    unit.SetUnitState(new UnitStateDialog());
                    context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(),
                        () => {
                            SetUnitStateStorkGift(context, unit);
                        }));
                }
                else
                {
                    SetUnitStateStorkGift(context, unit);
                }
            }
            else if (unit.unitState is UnitStateStorkGift && (unit.unitState as UnitStateStorkGift).isDone)
            {
                // Marks the visit as spent; the Completed check above then stops all further
                // updates.
                aiAction.isUsed = true;
                aiAction.status = AIActionStatus.Completed;
            }
        }

        /// <summary>
        /// Flour and bread are enabled together, only when the bakery room is unlocked and its oven
        /// slot has at least one unlocked player decor. Spades stay enabled and the first-visit
        /// check is on.
        /// </summary>
        private void SetUnitStateStorkGift(GameLogicContext context, Unit unit)
        {
            bool isFlourReward = false;
            if (context.game.IsRoomUnlocked(CoreGameSettings.GetSettings().bakeryRoomId))
            {
                DecorSlot bakeryOvenDecor = context.game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId);
                isFlourReward = bakeryOvenDecor != null && bakeryOvenDecor.CountNumPlayerDecorsUnlocked() > 0;
            }
            // isClaimed and isRevealed hold one flag per chest, matching the three chests from
            // GenerateLoots.
            UnitStateStorkGift unitState = new UnitStateStorkGift()
            {
                loots = GenerateLoots(context, true, isFlourReward, isFlourReward, true),
                isClaimed = new bool[3],
                isRevealed = new bool[3],
            };
            unit.SetUnitState(unitState);
        }

        private DialogSequence GetIntroDialogSequence()
        {
            return DialogSequence.Create(
                DialogMessage.Create("StorkSpecialUnitData", UnitSpeechBubble.Position.TimeBoneCorner,
                    ScriptLocalization.SpecialGuestDialog_Stork.A_StorkSwimPants,
                    ScriptLocalization.SpecialGuestDialog_Stork.B_StorkBook,
                    ScriptLocalization.SpecialGuestDialog_Stork.C_StorkIncredibleKitty),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.MW,
                    ScriptLocalization.SpecialGuestDialog_Stork.D_ChefWrongAddress),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TimeBoneCorner,
                    ScriptLocalization.SpecialGuestDialog_Stork.E_PromoterSign)
            );
        }

        /// <summary>
        /// The optional flags drop whole categories from the pool; gems and acorns are always
        /// included.
        /// </summary>
        public static Chest[] GenerateLoots(GameLogicContext context,
                                            bool isCheckFirstTimeReward,
                                            bool isFlourReward = true,
                                            bool isBreadReward = true,
                                            bool isSpadeReward = true)
        {
            UnitData unitData = UnitData.GetUnitById("StorkSpecialUnitData");
            Chest[] loots = new Chest[3];
            // First visit gives fixed chests with no randomness: 5 gems, acorns worth half the
            // cooking-skill perk value (a value of 300 gives 150), then 10 gems.
            if (isCheckFirstTimeReward && !context.game.guestsManager.IsUnlocked(unitData.guestIndex))
            {
                SkyNum cookingSkillValue = context.game.CountPerkValue(SpecType.CookingSkillPercentage);
                loots[0] = Chest.ChestGems(5);
                loots[1] = Chest.ChestAcorn((cookingSkillValue * SkyNumUtil.Percent(50)).RoundToLong());
                loots[2] = Chest.ChestGems(10);
                return loots;
            }

            // Each entry's weight is its share within its category times the category chance. With
            // every category on, the chances add to 1.2, but only ratios matter because draws are
            // made against the running total.
            List<KeyValuePair<Chest, SkyNum>> possibleLoots = new List<KeyValuePair<Chest, SkyNum>>();
            // Spades also need the camp room unlocked, whatever the flag says.
            if (isSpadeReward && context.game.IsRoomUnlocked(CoreGameSettings.GetSettings().campRoomId))
            {
                GenerateLootsSpades(possibleLoots, context, (SkyNum)200 / (SkyNum)1000);
            }
            if (isFlourReward)
            {
                GenerateLootsFlour(possibleLoots, context, (SkyNum)225 / (SkyNum)1000);
            }
            if (isBreadReward)
            {
                GenerateLootsBread(possibleLoots, context, (SkyNum)200 / (SkyNum)1000);
            }
            GenerateLootsGems(possibleLoots, context, (SkyNum)150 / (SkyNum)1000);
            GenerateLootsAcorn(possibleLoots, context, (SkyNum)425 / (SkyNum)1000);

            // Gems and acorns alone add eight entries, so the pool always holds enough for all
            // three slots.
            SkyNum sumWeight = SkyNum.Zero;
            foreach (KeyValuePair<Chest, SkyNum> pair in possibleLoots)
            {
                sumWeight += pair.Value;
            }

            // Draws without replacement: each pick removes its entry and weight. Two bread tiers
            // can still resolve to the same bread, so equal chests may appear together.
            for (int i = 0; i < loots.Length; i++)
            {
                SkyNum roll = context.game.Random.Range(SkyNum.Zero, sumWeight);
                for (int j = 0; j < possibleLoots.Count; j++)
                {
                    // With only gems and acorns enabled (sum 0.575), a roll of 0.1 minus the 5-gem
                    // weight 0.105 gives -0.005, so 5 gems are picked. The last-entry test catches
                    // a roll that never reaches zero.
                    roll -= possibleLoots[j].Value;
                    if (roll <= SkyNum.Zero || j == possibleLoots.Count - 1)
                    {
                        loots[i] = possibleLoots[j].Key;

                        sumWeight -= possibleLoots[j].Value;
                        possibleLoots.RemoveAt(j);
                        break;
                    }
                }
            }

            return loots;
        }

        /// <summary>
        /// Acorn sizes are 20%, 40%, 60% and 100% of the cooking-skill perk value, weighted 66%,
        /// 29%, 4.5% and 0.5% of the category. With a value of 1000 and category 0.425, the
        /// smallest is 200 acorns at weight 0.2805.
        /// </summary>
        private static void GenerateLootsAcorn(List<KeyValuePair<Chest, SkyNum>> possibleLoots, GameLogicContext context, SkyNum categoryChance)
        {
            SkyNum k = context.game.CountPerkValue(SpecType.CookingSkillPercentage);
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestAcorn((SkyNumUtil.Percent(20) * k).RoundToLong()), SkyNumUtil.Percent(66) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestAcorn((SkyNumUtil.Percent(40) * k).RoundToLong()), SkyNumUtil.Percent(29) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestAcorn((SkyNumUtil.Percent(60) * k).RoundToLong()), (SkyNum)45 / (SkyNum)1000 * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestAcorn((SkyNumUtil.Percent(100) * k).RoundToLong()), (SkyNum)5 / (SkyNum)1000 * categoryChance));
            return;
        }

        /// <summary>
        /// One spade carries 85% of the category; the rest goes to 2 or 3 gems.
        /// </summary>
        private static void GenerateLootsSpades(List<KeyValuePair<Chest, SkyNum>> possibleLoots, GameLogicContext context, SkyNum categoryChance)
        {
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestSpade(1), SkyNumUtil.Percent(85) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestGems(2), SkyNumUtil.Percent(13) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestGems(3), SkyNumUtil.Percent(2) * categoryChance));
        }

        private static void GenerateLootsGems(List<KeyValuePair<Chest, SkyNum>> possibleLoots, GameLogicContext context, SkyNum categoryChance)
        {
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestGems(5), SkyNumUtil.Percent(70) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestGems(10), SkyNumUtil.Percent(20) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestGems(15), SkyNumUtil.Percent(8) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestGems(30), SkyNumUtil.Percent(2) * categoryChance));
        }

        /// <summary>
        /// Seven tiers each set a hearts target as a percentage of the bread perk value and carry
        /// the paired weight; the tier weights add to 100%.
        /// </summary>
        private static void GenerateLootsBread(List<KeyValuePair<Chest, SkyNum>> possibleLoots, GameLogicContext context, SkyNum categoryChance)
        {
            SkyNum resourceBreadGachaValue = context.game.CountPerkValue(SpecType.ResourceBread);
            var breadChance = new[] {
                System.Tuple.Create(SkyNumUtil.Percent(10), SkyNumUtil.Percent(10)),
                System.Tuple.Create(SkyNumUtil.Percent(25), SkyNumUtil.Percent(10)),
                System.Tuple.Create(SkyNumUtil.Percent(40), SkyNumUtil.Percent(20)),
                System.Tuple.Create(SkyNumUtil.Percent(55), SkyNumUtil.Percent(25)),
                System.Tuple.Create(SkyNumUtil.Percent(70), SkyNumUtil.Percent(20)),
                System.Tuple.Create(SkyNumUtil.Percent(85), SkyNumUtil.Percent(10)),
                System.Tuple.Create(SkyNumUtil.Percent(100), SkyNumUtil.Percent(5)),
            };
            List<BreadData> allBreads = BreadData.GetAllBreadSortedByHearts();
            foreach (System.Tuple<SkyNum, SkyNum> tuple in breadChance)
            {
                SkyNum target = resourceBreadGachaValue * tuple.Item1;
                int index = 0;
                // Scans from the last bread down and keeps the first whose hearts do not exceed
                // the rounded target, falling back to index 0. With a perk value of 20, the 40%
                // tier has target 8.
                for (int i = allBreads.Count - 1; i >= 0; i--)
                {
                    if (allBreads[i].numHearts <= target.RoundToInt() || i == 0)
                    {
                        index = i;
                        break;
                    }
                }

                possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                    Chest.ChestBread(allBreads[index].templateId, 0), tuple.Item2 * categoryChance));
            }

            return;
        }

        /// <summary>
        /// Amounts run from 200 to 3000 flour, weighted 70, 20, 6, 3 and 1 percent of the category.
        /// </summary>
        private static void GenerateLootsFlour(List<KeyValuePair<Chest, SkyNum>> possibleLoots, GameLogicContext context, SkyNum categoryChance)
        {
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestIngredientFlour(200), SkyNumUtil.Percent(70) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestIngredientFlour(400), SkyNumUtil.Percent(20) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestIngredientFlour(600), SkyNumUtil.Percent(6) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestIngredientFlour(1000), SkyNumUtil.Percent(3) * categoryChance));
            possibleLoots.Add(new KeyValuePair<Chest, SkyNum>(
                Chest.ChestIngredientFlour(3000), SkyNumUtil.Percent(1) * categoryChance));
        }
    }
}
