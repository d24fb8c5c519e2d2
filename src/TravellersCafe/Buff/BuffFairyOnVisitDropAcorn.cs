/*
 * Fairy visit drop that gives acorns, with the amount set by the fairy's level from acornDropped;
 * the Common and Rare subclasses supply the 20-entry tables. The chance settings are passed to the
 * BuffFairyOnVisitDropLoot base constructor, and GetDrop overrides the base's hook that builds the
 * chest.
 */
using FixMath.NET;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.Util;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffFairyOnVisitDropAcorn : BuffFairyOnVisitDropLoot
    {

        /// <summary>
        /// Number of acorns per fairy level, read with GetStatsByLvl.
        /// </summary>
        public int[] acornDropped;
        /// <summary>
        /// Bound to the _X1 tooltip key; GetDrop doesn't read it.
        /// </summary>
        public float dropChance = 15.0f;
        public BuffFairyOnVisitDropAcorn(int[] acornDropCount) : base(Fix64Util.Percent(11), (Fix64)9 / (Fix64)1000, 10)
        {
            des = new StringParamLoc(I2.Loc.ScriptLocalization.BuffDes.BuffFairyOnVisitDropAcorn);

            // The bindings can be set before acornDropped is assigned, because fields are read by
            // name only when the tooltip is shown.
            desKeyToNames = InitAbilityDesKeyNames("_X1", nameof(dropChance), DynamicTooltip.ValueMode.Percent, "_Y1", nameof(acornDropped));
            this.acornDropped = acornDropCount;
        }

        protected override LootData.Chest GetDrop(GameLogicContext context, long unitInstanceId)
        {
            Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
            
            Fairy fairy = context.game.fairyManager.GetFairy(unit.templateId);

            if (fairy == null)
            {
                return null;
            }

            int level = fairy.lvl;
            // E.g. Common at level 3 gives 60 acorns, and Rare at level 25 is clamped to the
            // level-20 entry, 473.
            return LootData.Chest.ChestAcorn(GetStatsByLvl(acornDropped, level));
        }
    }
    public class BuffFairyOnVisitDropAcornCommon : BuffFairyOnVisitDropAcorn
    {
        public BuffFairyOnVisitDropAcornCommon()
            : base(new int[20] { 30, 45, 60, 75, 90, 105, 120, 135, 150, 165, 180, 195, 210, 225, 240, 255, 270, 285, 300, 315 })
        {

        }
    }

    public class BuffFairyOnVisitDropAcornRare : BuffFairyOnVisitDropAcorn
    {
        public BuffFairyOnVisitDropAcornRare()
            : base( new int[20] {45, 68, 90, 113, 135, 158, 180, 202, 225, 248, 270, 292, 315, 337, 360, 382, 405, 427, 450, 473})
        {

        }
    }
}
