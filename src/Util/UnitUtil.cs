/*
 * Works out per-unit staff bonuses from the StaffUnitTemplate that a Unit's templateId resolves
 * to. Each bonus method scans the template's staffBonuses entries for one SpecType and folds their
 * dropCount into a single number. A null unit, a template that is not a staff template, or a null
 * bonus list gives a neutral result: 1 for multipliers and 0 for tip chance. The string constants
 * are fixed template ids, used by the avatar checks, the avatar index mapping and other callers.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;

namespace Miraren.Util
{
    public static partial class UnitUtil
    {

        /// <summary>
        /// These ids must match UnitTemplate ids exactly, because every comparison here is an
        /// ordinal string equality.
        /// </summary>
        public const string UNIT_ID_MAMABEAR = "MamaBear001GuestUnitTemplate";
        public const string UNIT_ID_INVESTOR = "Investor001UnitTemplate";
        public const string UNIT_ID_BOOST_HARVEST_SPD = "HarvestSpdBoostUnitTemplate";
        public const string UNIT_ID_BOOST_MV_SPD = "MvSpdBoostUnitTemplate";
        public const string UNIT_ID_AVATAR_YOU = "AvatarYouUnitTemplate";
        public const string UNIT_ID_AVATAR_PARTNER = "AvatarPartnerUnitTemplate";
        public const string UNIT_ID_NEIGHBOR_01 = "AvatarNeighborYouUnitTemplate";
        public const string UNIT_ID_NEIGHBOR_02 = "AvatarNeighborPartnerUnitTemplate";
        public const string UNIT_ID_FEST_VALENTINE = "FestValentineUnitTemplate";
        public const string UNIT_ID_FEST_SPRING = "FestSpringUnitTemplate";
        public const string UNIT_ID_FEST_EASTER = "FestEasterUnitTemplate";
        public const string UNIT_ID_FEST_MOTHERSDAY = "FestMothersDayUnitTemplate";
        public const string UNIT_ID_FEST_PRIDE = "FestPrideUnitTemplate";
        public const string UNIT_ID_FEST_SUMMER = "FestSummerUnitTemplate";
        public const string UNIT_ID_FEST_SCHOOL = "FestSchoolUnitTemplate";
        public const string UNIT_ID_FEST_FALL = "FestFallUnitTemplate";
        public const string UNIT_ID_FEST_SPOOKY = "FestSpookyUnitTemplate";
        public const string UNIT_ID_FEST_LANTERN = "FestLanternUnitTemplate";
        public const string UNIT_ID_FEST_WINTER = "FestWinterUnitTemplate";
        public const string UNIT_ID_FEST_NEWYEAR = "FestNewYearUnitTemplate";
        public const string UNIT_ID_PET_TRAINER_TOWER = "PetTrainerTowerUnitTemplate";
        public const string UNIT_ID_BATTLEPASS_CELESTE = "CelesteGlobalProfitAdditiveLegendaryStaffUnitTemplate";
        public const string UNIT_ID_BATTLEPASS_MAIA = "MaiaGlobalProfitAdditiveLegendaryStaffUnitTemplate";
        public const string UNIT_ID_MERGE_MAGIC_M = "MagicSchoolMMergeEpicStaffUnitTemplate";
        public const string UNIT_ID_STORY_HEATHER = "HeatherStoryUnitTemplate";
        public const string UNIT_ID_STORY_PLACEHOLDER = "PlaceholderStoryUnitTemplate";
        public const string UNIT_ID_STORY_DIARY = "DiaryStoryUnitTemplate";
        public const string UNIT_ID_STORY_SHERIFF = "SheriffStoryUnitTemplate";
        public const string UNIT_ID_STORY_SHERIFF_HIDDEN = "SheriffHiddenStoryUnitTemplate";
        public const string UNIT_ID_STORY_HOMELESS_BEAR = "HomelessBearStoryUnitTemplate";
        public const string UNIT_ID_STORY_HOMELESS_BEAR_SAD = "HomelessBearSadStoryUnitTemplate";
        public const string UNIT_ID_STORY_MAMA_BEAR = "MamaBearStoryUnitTemplate";
        
        public static bool IsAvatar(string unitTemplateId)
        {
            return unitTemplateId == UNIT_ID_AVATAR_YOU || unitTemplateId == UNIT_ID_AVATAR_PARTNER;
        }

        public static bool IsNeighborAvatar(string unitTemplateId)
        {
            return unitTemplateId == UNIT_ID_NEIGHBOR_01 || unitTemplateId == UNIT_ID_NEIGHBOR_02;
        }

        /// <summary>
        /// Maps the player and partner avatars to 0 and 1, and the two neighbour avatars to 2 and
        /// 3. Any other id gives -1, so callers must check for it before using the result as an
        /// index.
        /// </summary>
        public static int GetAvatarIndexFromTemplateId(string unitTemplateId)
        {
            switch (unitTemplateId)
            {
                case UNIT_ID_AVATAR_YOU:
                    return 0;
                case UNIT_ID_AVATAR_PARTNER:
                    return 1;
                case UNIT_ID_NEIGHBOR_01:
                    return 2;
                case UNIT_ID_NEIGHBOR_02:
                    return 3;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Starts from 1 and adds each matching entry. For example, entries of 0.1 and 0.2 give
        /// 1.3.
        /// </summary>
        public static float GetUnitHarvestSpd(Unit unit)
        {
            if (unit == null) { return 1f; }
            var template = UnitTemplate.GetUnitById(unit.templateId);
            float bonus = 1f;
            // Non-staff units, and ids that resolve to no template at all, fail this type test and
            // get the neutral 1.
            if (!(template is StaffUnitTemplate))
            {
                return 1f;
            }
            var staffUnit = template as StaffUnitTemplate;
            if (staffUnit.staffBonuses != null)
            {
                foreach (var bonusData in staffUnit.staffBonuses)
                {
                    if (bonusData.specType == SpecType.PerksUnitHarvestSpd)
                    {
                        bonus += (float)bonusData.dropCount;
                    }
                }
            }
            return bonus;
        }

        /// <summary>
        /// Same accumulation as GetUnitHarvestSpd, but it only adds entries of type
        /// PerksUnitMoveSpd.
        /// </summary>
        public static float GetUnitBaseMoveSpeed(Unit unit)
        {
            if (unit == null) { return 1f; }
            var template = UnitTemplate.GetUnitById(unit.templateId);
            if (!(template is StaffUnitTemplate))
            {
                return 1f;
            }
            float bonus = 1f;
            var staffUnit = template as StaffUnitTemplate;
            if (staffUnit?.staffBonuses != null)
            {
                foreach (var bonusData in staffUnit.staffBonuses)
                {
                    if (bonusData.specType == SpecType.PerksUnitMoveSpd)
                    {
                        bonus += (float)bonusData.dropCount;
                    }
                }
            }
            return bonus;
        }

        /// <summary>
        /// Unlike the other bonus methods, each match overwrites the value instead of adding to it,
        /// so the last matching entry wins. For example, entries of 1.5 then 2 give 2. With no
        /// match, the result stays 1.
        /// </summary>
        public static float GetUnitProfitMul(Unit unit)
        {
            if (unit == null) { return 1f; }
            var template = UnitTemplate.GetUnitById(unit.templateId);
            if (!(template is StaffUnitTemplate))
            {
                return 1f;
            }
            float bonus = 1f;
            var staffUnit = template as StaffUnitTemplate;
            if (staffUnit?.staffBonuses != null)
            {
                foreach (var bonusData in staffUnit.staffBonuses)
                {
                    if (bonusData.specType == SpecType.PerksUnitProfitMul)
                    {
                        bonus = (float)bonusData.dropCount;
                    }
                }
            }
            return bonus;
        }

        /// <summary>
        /// The default reads the coin tip bonus. Any type in the enum range from
        /// PerksUnitBonusTipCoinMultiplier to PerksUnitBonusTipMoodMultiplier is accepted. The
        /// result is the sum of matching entries, starting from 0 rather than 1.
        /// </summary>
        public static float GetUnitBonusTipChance(Unit unit, SpecType staffPerkTipType = SpecType.PerksUnitBonusTipCoinMultiplier)
        {
            // The range check depends on the declared order of the SpecType members. It runs
            // before the null-unit check, so a bad type throws even when unit is null.
            if(staffPerkTipType < SpecType.PerksUnitBonusTipCoinMultiplier || staffPerkTipType > SpecType.PerksUnitBonusTipMoodMultiplier)
            {
                throw new UnityEngine.UnityException("[UnitUtil].GetUnitBonusTipChance Unsupported Type: " + staffPerkTipType.ToString());
            }
            
            if (unit == null) { return 0f; }
            var template = UnitTemplate.GetUnitById(unit.templateId);
            if (!(template is StaffUnitTemplate))
            {
                return 0f;
            }
            float bonus = 0f;
            var staffUnit = template as StaffUnitTemplate;
            if (staffUnit.staffBonuses != null)
            {
                foreach (var bonusData in staffUnit.staffBonuses)
                {
                    if (bonusData.specType == staffPerkTipType)
                    {
                        bonus += (float)bonusData.dropCount;
                    }
                }
            }
            return bonus;
        }

        /// <summary>
        /// The id is expected to resolve to a StaffUnitTemplate. The cast result is read directly,
        /// with no fallback.
        /// </summary>
        public static string GetUnitBattlePassDesc(string unitTemplateId)
        {
            var template = UnitTemplate.GetUnitById(unitTemplateId) as StaffUnitTemplate;
            IdleNum bonus = IdleNum.one;
            if (template.staffBonuses != null)
            {
                foreach (var bonusData in template.staffBonuses)
                {
                    if (bonusData.specType == SpecType.PerksGlobeProfitMulAdditive)
                    {
                        // Only the first PerksGlobeProfitMulAdditive entry counts, because of the
                        // break. The total is 1 plus its dropCount, so dropCount 2 gives 3.
                        bonus += bonusData.dropCount;
                        break;
                    }
                }
            }
            // The bonus is rounded to an integer and inserted into the short global-profit text as
            // "x{0}". For example, a total of 3 shows as x3. The localized object is then returned
            // as a string.
            var output = new StringParamLoc(I2.Loc.ScriptLocalization.gardener_legendary_globalprofitshort.des, new StringParamLoc("x{0}", IdleNumUtil.RoundToInt(bonus)));
            return output;
        }

    }
}
