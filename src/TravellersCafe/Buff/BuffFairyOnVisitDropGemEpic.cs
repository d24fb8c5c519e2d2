/*
 * Fairy visit drop that gives gemsDropped gems, with a daily cap that depends on the fairy's
 * level; the cap is checked against the base's GetDropTimesToday count.
 */
using FixMath.NET;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.Util;
namespace Miraren.TravellersCafe.Buff
{
    public class BuffFairyOnVisitDropGemEpic : BuffFairyOnVisitDropLoot
    {
        public float dropChance = 15.0f;
        public int gemsDropped = 1;
        
        /// <summary>
        /// Daily drop cap per fairy level: it equals the level for levels 1 to 20 and stays at 20
        /// above that.
        /// </summary>
        public int[] maxTimes = new int[20] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };
        /// <summary>
        /// Like dropChance, hours feeds only a tooltip key (_B1) in this class.
        /// </summary>
        public int hours = 12;

        public BuffFairyOnVisitDropGemEpic() : base(Fix64Util.Percent(11), (Fix64)9 / (Fix64)1000, 10)
        {
            des = new StringParamLoc(I2.Loc.ScriptLocalization.BuffDes.BuffFairyOnVisitDropGems);

            desKeyToNames = InitAbilityDesKeyNames("_X1", nameof(dropChance), DynamicTooltip.ValueMode.Percent, "_Y1", nameof(gemsDropped), "_A1", nameof(maxTimes), "_B1", nameof(hours));
        }

        protected override LootData.Chest GetDrop(GameLogicContext context, long unitInstanceId)
        {
            Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
            Fairy fairy = context.game.fairyManager.GetFairy(unit.templateId);
            if (fairy == null)
            {
                // Units without a fairy record get no chest.
                return null;
            }
            int level = fairy.lvl;

            // The local variable hides the field, so the table is read through this.maxTimes; e.g.
            // a level 5 fairy stops dropping once 5 drops are counted today.
            int maxTimes = GetStatsByLvl(this.maxTimes, level);
            if (GetDropTimesToday(context) >= maxTimes)
            {
                return null;
            }
            return LootData.Chest.ChestGems(gemsDropped);
        }
    }
}
