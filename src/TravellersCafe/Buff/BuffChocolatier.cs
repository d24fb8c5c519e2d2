
/*
 * Gives the chocolatier sanctuary staff a chance, adjusted by its miss streak, to pay out a copy
 * of loot claimed from the second sanctuary maker slot. It also sets its wander point and idle
 * times.
 */
namespace Miraren.TravellersCafe.Buff
{
    using UnityEngine;
    using AI;
    using Model;
    using Template;

    public class BuffChocolatier : BuffSanctuaryStaff
    {
        /// <summary>
        /// Percent crit chance per level, from 10 up to 19.5 in steps of 0.5, picked by
        /// GetStatsByLvl.
        /// </summary>
        public float[] chances =
        {
            10.0f, 10.5f, 11.0f, 11.5f, 12.0f, 12.5f, 13.0f, 13.5f, 14.0f, 14.5f,
            15.0f, 15.5f, 16.0f, 16.5f, 17.0f, 17.5f, 18.0f, 18.5f, 19.0f, 19.5f
        };

        public BuffChocolatier() : base("SanctuaryChocolatierWander")
        {
            des = new StringParamLoc(I2.Loc.ScriptLocalization.Staff_SanctuaryMaker.BuffDes,
                new StringParamLoc(I2.Loc.ScriptLocalization.DecorSlot_SanctuaryMaker2.Name));
            desKeyToNames = InitAbilityDesKeyNames("_X1", nameof(chances), DynamicTooltip.ValueMode.Percentage);
        }

        /// <summary>
        /// Ignores every slot but sanctuaryMaker2. If the 0–100 roll is above the streak-adjusted
        /// chance, the streak grows by one. Otherwise a copy of the loot is paid at the
        /// SanctuaryGardenerDrop2 placement with SkipAds, and the streak resets to 0.
        /// </summary>
        public override void OnBuffClaimMaker(GameLogicContext context, long unitInstanceId, global::LootData.Chest loot, string decorSlotId)
        {
            var game = context.game;
            var unit = game.GetUnitByInstanceId(unitInstanceId);
            var owner = game.staffManager.Get(unit.templateId);
            if (owner == null) return;

            var settings = CoreGameSettings.GetSettings();
            if (decorSlotId != settings.sanctuaryMaker2DecorSlotId) return;

            float chance = Buff.GetStatsByLvl(chances, owner.lvl);
            int numMiss = GetMissStreak(context, unitInstanceId);
            float chancesCumulated = CalcCumulativeCritChance(chance, numMiss);

            var val = context.game.Random.Range(0f, 100f);
            if (chancesCumulated < val)
            {
                SetMissStreak(context, unitInstanceId, numMiss + 1);
                return;
            }

            var pay = new global::LootData.Chest(loot);
            const string id = "SanctuaryGardenerDrop2";
            AIUtil.Pay(context, unit, id, new [] { pay }, "ChocolatierCrit-" + pay.dropType, Item.ItemProperty.SkipAds);
            SetMissStreak(context, unitInstanceId, 0);
        }

        protected override string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            return "SanctuaryChocolatierWander";
        }

        protected override bool IsMoverWorkingFaceWanderPoint(GameLogicContext context, string wanderPlacementId)
        {
            return false;
        }

        /// <summary>
        /// Idle times come from Random.Range rather than context.game.Random: 4–8 seconds working,
        /// 4–6 resting.
        /// </summary>
        protected override float GetMoverWorkIdleSec(GameLogicContext context)
        {
            return Random.Range(4f, 8f);
        }

        protected override float GetMoverRestIdleSec(GameLogicContext context)
        {
            return Random.Range(4f, 6f);
        }
    }
}
