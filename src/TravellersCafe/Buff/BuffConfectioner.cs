
/*
 * Gives the confectioner sanctuary staff a chance, adjusted by its miss streak, to pay out a copy
 * of loot claimed from the first sanctuary maker slot. Its movement uses the base class defaults
 * with the wander point passed to the constructor.
 */
namespace Miraren.TravellersCafe.Buff
{
    using UnityEngine;
    using AI;
    using Model;
    using Template;

    public class BuffConfectioner : BuffSanctuaryStaff
    {
        /// <summary>
        /// Percent crit chance per level, from 10 to 19.5.
        /// </summary>
        public float[] chances =
        {
            10.0f, 10.5f, 11.0f, 11.5f, 12.0f, 12.5f, 13.0f, 13.5f, 14.0f, 14.5f,
            15.0f, 15.5f, 16.0f, 16.5f, 17.0f, 17.5f, 18.0f, 18.5f, 19.0f, 19.5f
        };

        public BuffConfectioner() : base("SanctuaryConfectionerWander")
        {
            des = new StringParamLoc(I2.Loc.ScriptLocalization.Staff_SanctuaryMaker.BuffDes,
                new StringParamLoc(I2.Loc.ScriptLocalization.DecorSlot_SanctuaryMaker1.Name));
            desKeyToNames = InitAbilityDesKeyNames("_X1", nameof(chances), DynamicTooltip.ValueMode.Percentage);
        }

        /// <summary>
        /// Acts only for sanctuaryMaker1. A roll above the streak-adjusted chance adds one miss. A
        /// hit pays a loot copy at SanctuaryGardenerDrop1 with SkipAds and resets the streak.
        /// </summary>
        public override void OnBuffClaimMaker(GameLogicContext context, long unitInstanceId, global::LootData.Chest loot, string decorSlotId)
        {
            var game = context.game;
            var unit = game.GetUnitByInstanceId(unitInstanceId);
            var owner = game.staffManager.Get(unit.templateId);
            if (owner == null) return;

            var settings = CoreGameSettings.GetSettings();
            if (decorSlotId != settings.sanctuaryMaker1DecorSlotId) return;

            float chance = Buff.GetStatsByLvl(chances, owner.lvl);
            int numMiss = GetMissStreak(context, unitInstanceId);
            float chancesCumulated = CalcCumulativeCritChance(chance, numMiss);

            var val = context.game.Random.Range(0f, 100f);
            // A roll equal to the chance is not above it, so it counts as a hit.
            if (chancesCumulated < val)
            {
                SetMissStreak(context, unitInstanceId, numMiss + 1);
                return;
            }

            var pay = new global::LootData.Chest(loot);
            const string id = "SanctuaryGardenerDrop1";
            AIUtil.Pay(context, unit, id, new [] { pay }, "ConfectionerCrit-" + pay.dropType, Item.ItemProperty.SkipAds);
            SetMissStreak(context, unitInstanceId, 0);
        }
    }
}
