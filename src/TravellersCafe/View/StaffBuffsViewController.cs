/*
 * Rebuilds the list of staff bonus lines. It releases every pooled line, then writes one line for
 * each recognised bonus at the current level, adding an increment when the next level raises that
 * bonus. After that it appends one more line from the staff buff's dynamic tooltip, if the buff
 * has one. FindChest pairs each current bonus with the next level's bonus of the same spec type.
 */
using I2.Loc;
using LootData;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class StaffBuffsViewController
    {
        public static void OnInitialize(CoreGame game, StaffBuffsView buffsView, string staffTemplateId)
        {
            buffsView.buffViewPool?.ReleaseAll();
            var staffData = UnitData.GetUnitById(staffTemplateId) as StaffUnitData;
            var staffModel = game.staffManager.Get(staffTemplateId);
            // A staff member who is not owned is shown at level 1.
            int currentLvl = staffModel != null ? staffModel.lvl : 1;
            // The next level is clamped to the cap, so at max level it equals the current level
            // and no increments appear.
            int nextLvl = Mathf.Min(currentLvl + 1, CoreGameSettings.GetSettings().maxUnitLvl);
            Chest[] currentBonuses = staffData.GetBonusAtLvl(currentLvl);
            if (currentBonuses != null)
            {
                Chest[] nextBonuses = null;
                // Next-level bonuses are looked up only for owned staff; locked staff show base
                // values with no "(+n)".
                if (staffModel != null) nextBonuses = currentLvl < nextLvl ? staffData.GetBonusAtLvl(nextLvl) : null;

                // Increment on top of current bonus
                foreach (var bonus in currentBonuses)
                {
                    if (bonus == null) continue;
                    string text = null;
                    switch (bonus.specType)
                    {
                        case SpecType.SUPERSTAR:
                            text = ScriptLocalization.Staff.BonusStar;
                            break;
                        case SpecType.TIP_PER_MIN:
                            text = ScriptLocalization.Staff.BonusTipsPerMin;
                            break;
                        default:
                            // Other spec types are logged and get no line.
                            SkyDebug.LogWarning($"[StaffBuffView] Unrecognized bonus type: {bonus.specType}");
                            break;
                    }

                    if (text != null)
                    {
                        var buffView = buffsView.buffViewPool.Get<StaffBuffView>();
                        var nextChest = FindChest(nextBonuses, bonus.specType);
                        int increment = 0;
                        if (nextChest != null)
                            increment = (nextChest.dropCount - bonus.dropCount).RoundToInt();

                        buffView.buffText?.SetText(new StringParamLoc(text, bonus.dropCount,
                            increment <= 0 ? null : $"(+{increment})"));
                    }
                }
            }

            var dynamicTooltip = BuffManagerCore.GetDynamicTooltip(staffData.buffId);
            if (dynamicTooltip != null)
            {
                var unitModel = game.unitsManager.GetUnitByTemplateId(staffTemplateId);
                var buffView = buffsView.buffViewPool.Get<StaffBuffView>();
                // Unowned staff build the tooltip context with no unit and levels 1 and 1.
                if (staffModel == null)
                    buffView.buffText?.SetText(
                        dynamicTooltip.ToDynamicString(
                            DynamicTooltip.CreateContext(null, 1, 1)));
                else
                    buffView.buffText?.SetText(
                        dynamicTooltip.ToDynamicString(DynamicTooltip.CreateContext(unitModel, currentLvl, nextLvl)));
            }
        }

        /// <summary>
        /// Returns the first non-null chest with the given spec type, or null for a null array or
        /// no match.
        /// </summary>
        private static Chest FindChest(Chest[] chests, SpecType specType)
        {
            if (chests == null) return null;
            foreach (var c in chests)
            {
                if (c != null && c.specType == specType) return c;
            }

            return null;
        }
    }
}
