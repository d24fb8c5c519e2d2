
/*
 * Gives the gardener sanctuary staff a chance, adjusted by its miss streak, to pay out a copy of
 * loot claimed from any of the four sanctuary pots. The copy drops at whichever of three
 * placements is closest, and the unit's working time is spread over three wander points.
 */
namespace Miraren.TravellersCafe.Buff
{
    using UnityEngine;
    using AI;
    using Model;
    using Template;

    public class BuffGardener : BuffSanctuaryStaff
    {
        private const string WANDER_PLACEMENT_LEFT = "SanctuaryGardenerWander2";
        private const string WANDER_PLACEMENT_MID = "SanctuaryGardenerWander";
        private const string WANDER_PLACEMENT_RIGHT = "SanctuaryGardenerWander3";

        public float[] chances =
        {
            10.0f, 10.5f, 11.0f, 11.5f, 12.0f, 12.5f, 13.0f, 13.5f, 14.0f, 14.5f,
            15.0f, 15.5f, 16.0f, 16.5f, 17.0f, 17.5f, 18.0f, 18.5f, 19.0f, 19.5f
        };

        public BuffGardener() : base(WANDER_PLACEMENT_MID)
        {
            des = new StringParamLoc(I2.Loc.ScriptLocalization.Staff_SanctuaryMaker.BuffDes,
                new StringParamLoc(I2.Loc.ScriptLocalization.DecorSlot_SanctuaryPotGeneric.Name));
            desKeyToNames = InitAbilityDesKeyNames("_X1", nameof(chances), DynamicTooltip.ValueMode.Percentage);
        }

        /// <summary>
        /// Returns early for any slot other than the four sanctuary pots. A miss on the 0–100 roll
        /// lengthens the streak. A hit pays a loot copy with SkipAds and resets the streak.
        /// </summary>
        public override void OnBuffClaimGrowPot(GameLogicContext context, long unitInstanceId, global::LootData.Chest loot, string decorSlotId)
        {
            var game = context.game;
            var unit = game.GetUnitByInstanceId(unitInstanceId);
            var owner = game.staffManager.Get(unit.templateId);
            if (owner == null) return;

            var settings = CoreGameSettings.GetSettings();
            if (decorSlotId != settings.sanctuaryPot1DecorSlotId && 
                decorSlotId != settings.sanctuaryPot2DecorSlotId &&
                decorSlotId != settings.sanctuaryPot3DecorSlotId &&
                decorSlotId != settings.sanctuaryPot4DecorSlotId) return;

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
            // AIUtil.GetClosestPlacementId picks the drop placement among the three listed ids
            // relative to the unit; that id also goes into the payout tag.
            var id = AIUtil.GetClosestPlacementId(context, new[]
            {
                "SanctuaryGardenerDrop1",
                "SanctuaryGardenerDrop2",
                "SanctuaryGardenerDrop3"
            }, unit);

            AIUtil.Pay(context, unit, id, new [] { pay }, "Gardener-" + id + "-" + pay.dropType, Item.ItemProperty.SkipAds);
            SetMissStreak(context, unitInstanceId, 0);
        }

        /// <summary>
        /// Draws from 0 to 1: up to 0.25 picks the left point, up to 0.5 the right, and anything
        /// higher the middle, so the middle gets about half the draws.
        /// </summary>
        protected override string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            float val = context.game.Random.Range(0f, 1f);
            if (val <= 0.25f) return WANDER_PLACEMENT_LEFT;
            if (val <= 0.5f) return WANDER_PLACEMENT_RIGHT;
            return WANDER_PLACEMENT_MID;
        }
    }
}
