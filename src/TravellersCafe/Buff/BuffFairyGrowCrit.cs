/*
 * Gives a sanctuary fairy a level-based chance to duplicate a grow-pot harvest of one specific
 * grow item. When a claim from one of the four sanctuary pot slots drops this buff's item at
 * random, a crit chance is worked out from the fairy's level and its current miss streak. That
 * chance is rolled on the game's random source. A hit pays a second chest built from the loot and
 * resets the streak, and a miss raises the streak by one. Each subclass only picks the grow item
 * id.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.Util;
using System;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public abstract class BuffFairyGrowCrit : BuffSanctuary
    {
        private string growItemId;
        private StringParamLoc growItemName;

        /// <summary>
        /// Crit chance in percent for fairy levels 1 to 20: 5.5 at level 1, rising by 0.5 per level
        /// to 15.0 at level 20; higher levels read the last entry. It is public so that the
        /// tooltip's _X1 key can read it.
        /// </summary>
        public float[] chances = new float[] { 5.5f, 6.0f, 6.5f, 7.0f, 7.5f, 8.0f, 8.5f, 9.0f, 9.5f, 10.0f, 10.5f, 11.0f, 11.5f, 12.0f, 12.5f, 13.0f, 13.5f, 14.0f, 14.5f, 15.0f };

        /// <summary>
        /// Looks up the grow item to get its display name; the id must resolve to a GrowItemData,
        /// or the cast gives null and reading its name throws.
        /// </summary>
        public BuffFairyGrowCrit(string growItemId)
        {
            this.growItemId = growItemId;

            GrowItemData growItemData = ItemData.GetItemById(this.growItemId) as GrowItemData;
            this.growItemName = growItemData.name;

            des = new StringParamLoc(I2.Loc.ScriptLocalization.BuffDes.BuffFairyGrowCrit);

            // _X1 shows chances as a percent at the viewer's level, and _X2 binds growItemName.
            desKeyToNames = InitAbilityDesKeyNames("_X1", nameof(chances), DynamicTooltip.ValueMode.Percent, "_X2", nameof(growItemName));
        }
        
        /// <summary>
        /// Each filter returns before the streak is read, so claims that don't qualify leave the
        /// miss streak unchanged.
        /// </summary>
        public override void OnBuffClaimGrowPot(GameLogicContext context, long unitInstanceId, LootData.Chest loot, string decorSlotId)
        {
            Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);

            // Units without a fairy record get no crit.
            Fairy fairy = context.game.fairyManager.GetFairy(unit.templateId);

            if (fairy == null)
            {
                return;
            }

            CoreGameSettings cgs = CoreGameSettings.GetSettings();
            if (decorSlotId != cgs.sanctuaryPot1DecorSlotId
                && decorSlotId != cgs.sanctuaryPot2DecorSlotId
                && decorSlotId != cgs.sanctuaryPot3DecorSlotId
                && decorSlotId != cgs.sanctuaryPot4DecorSlotId
                )
            {
                return;
            }

            if (loot.specType != SpecType.DropRandomItem)
            {
                return;
            }

            if (loot.dropType != growItemId)
            {
                return;
            }

            // E.g. a level 3 fairy reads 6.5.
            float levelBonus = GetStatsByLvl(chances, fairy.lvl);

            int consecutiveFailures = GetMissStreak(context, unitInstanceId);

            // The inherited helper combines the base chance and the streak; the result is compared
            // with a roll from 0 to 100.
            float playerCritChance = CalcCumulativeCritChance(levelBonus, consecutiveFailures);

            float roll = context.game.Random.Range(0f, 100f);
            // A hit needs the chance to be at least the roll, e.g. a chance of 20 against a roll
            // of 42.3 misses and raises the streak by one.
            if (playerCritChance < roll)
            {
                SetMissStreak(context, unitInstanceId, consecutiveFailures + 1);
                return;
            }

            // The extra chest is built from the claimed loot, so the bonus matches what the pot
            // gave.
            LootData.Chest newLoot = new(loot);

            string sourceId = "SancutaryFairyDrops";
            // Paid as normal items under a fixed source id and reason tag.
            AIUtil.Pay(context, unit, sourceId, new LootData.Chest[] { newLoot }, "FairyGrowCrit", Item.ItemProperty.NormalItem);
            // The streak restarts from zero after a crit.
            SetMissStreak(context, unitInstanceId, 0);
        }
    }

    /// <summary>
    /// Each subclass below only fixes the grow item id passed to the base constructor.
    /// </summary>
    public class BuffFairyGrowCritAlmond : BuffFairyGrowCrit
    {
        public BuffFairyGrowCritAlmond()
            : base("AlmondGrowItemData")
        {

        }
    }

    public class BuffFairyGrowCritCocoa : BuffFairyGrowCrit
    {
        public BuffFairyGrowCritCocoa()
            : base("CocoaGrowItemData")
        {

        }
    }

    public class BuffFairyGrowCritGrapes : BuffFairyGrowCrit
    {
        public BuffFairyGrowCritGrapes()
            : base("GrapesGrowItemData")
        {
        }
    }

    public class BuffFairyGrowCritMatcha : BuffFairyGrowCrit
    {
        public BuffFairyGrowCritMatcha()
            : base("MatchaGrowItemData")
        {
        }
    }

    public class BuffFairyGrowCritMilk : BuffFairyGrowCrit
    {
        public BuffFairyGrowCritMilk()
            : base("MilkGrowItemData")
        {
        }
    }

    public class BuffFairyGrowCritSugar : BuffFairyGrowCrit
    {
        public BuffFairyGrowCritSugar()
            : base("SugarGrowItemData")
        {
        }
    }

    public class BuffFairyGrowCritYuzu : BuffFairyGrowCrit
    {
        public BuffFairyGrowCritYuzu()
            : base("YuzuGrowItemData")
        {
        }
    }
}
