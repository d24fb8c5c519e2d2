
/*
 * Gives the godmother sanctuary staff a fixed 15 percent base chance, adjusted by its miss streak,
 * to add extra shards to an egg hatch bonus. Its working time is spread over three wander points.
 */
namespace Miraren.TravellersCafe.Buff
{
    using UnityEngine;
    using AI;
    using Model;
    using Template;

    public class BuffGodmother : BuffSanctuaryStaff
    {
        private const string WANDER_PLACEMENT_MID = "SanctuaryGodmotherWander1";
        private const string WANDER_PLACEMENT_LEFT = "SanctuaryGodmotherWander2";
        private const string WANDER_PLACEMENT_RIGHT = "SanctuaryGodmotherWander3";

        /// <summary>
        /// Shards added on a hit, from 1 to 20 by level through GetStatsByLvl.
        /// </summary>
        public int[] bonusShards =
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
            11, 12, 13, 14, 15, 16, 17, 18, 19, 20
        };

        public float chance = 15f;

        public BuffGodmother(): base(WANDER_PLACEMENT_MID)
        {
            des = new StringParamLoc(I2.Loc.ScriptLocalization.Staff_Godmother.BuffDes);
            desKeyToNames = InitAbilityDesKeyNames("_X1", nameof(chance), DynamicTooltip.ValueMode.Percentage,
                "_X2", nameof(bonusShards));
        }

        /// <summary>
        /// Returns curBonus unchanged when the owner is missing or the roll misses; a miss also
        /// grows the streak. On a hit the streak resets and the level's bonusShards entry is added,
        /// so a curBonus of 3 with an entry of 5 returns 8.
        /// </summary>
        public override int OnBuffHatchEggGetBonus(GameLogicContext context, long unitInstanceId, string fairyId, int curBonus)
        {
            var game = context.game;
            var unit = game.GetUnitByInstanceId(unitInstanceId);
            var owner = game.staffManager.Get(unit.templateId);
            if (owner == null) return curBonus;

            int numMiss = GetMissStreak(context, unitInstanceId);
            float chancesCumulated = CalcCumulativeCritChance(chance, numMiss);

            var val = context.game.Random.Range(0f, 100f);
            if (chancesCumulated < val)
            {
                SetMissStreak(context, unitInstanceId, numMiss + 1);
                return curBonus;
            }

            SetMissStreak(context, unitInstanceId, 0);
            int sanity = Buff.GetStatsByLvl(bonusShards, owner.lvl);
            return curBonus + sanity;
        }

        protected override string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            // Roughly a quarter of draws go left, a quarter right and half to the middle.
            float val = context.game.Random.Range(0f, 1f);
            if (val <= 0.25f) return WANDER_PLACEMENT_LEFT;
            if (val <= 0.5f) return WANDER_PLACEMENT_RIGHT;
            return WANDER_PLACEMENT_MID;
        }
    }
}
