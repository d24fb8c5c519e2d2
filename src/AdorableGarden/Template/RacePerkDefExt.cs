/*
 * Keeps two-tier value tables for race perks and turns a perk into a localized description using
 * the value at its tier. GetDescription reads a single tier's entry, while GetCumulativeBonus sums
 * from tier 0 up to the given tier to give the stacked total.
 */
using I2.Loc;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
    public static class RacePerkDefExt
    {
        
        /// <summary>
        /// Adds entries 0 through tier inclusive; for example, perkRacePtsPerBox at tier 1 gives 5
        /// + 12 = 17. A tier past the end sums the whole array, and a negative tier gives 0.
        /// </summary>
        public static int   GetCumulativeBonus(int[] tgtArray,   int tier)
        {
            int result = 0; for (int i = 0; i < tgtArray.Length; i++) { if(i > tier) { break; } result += tgtArray[i]; } return result;
        }

        /// <summary>
        /// Same sum for float tables; for example, perkMvSpdByLvl at tier 1 gives 0.4 + 0.8 = 1.2.
        /// </summary>
        public static float GetCumulativeBonus(float[] tgtArray, int tier)
        {
            float result = 0; for (int i = 0; i < tgtArray.Length; i++) { if (i > tier) { break; } result += tgtArray[i]; } return result;
        }
        
        #region Bonus values
        

        /// <summary>
        /// Each table has two entries, so GetDescription only handles tier 0 or 1; any other tier
        /// makes the direct index throw IndexOutOfRangeException.
        /// </summary>
        public static int[]    perkRacePtsByLvl       = { 1, 1 };
        public static float[]  perkInstantHarvestByLvl = { .3f, .3f }; // stacking
        public static float[]  perkMvSpdByLvl          = { .4f, .8f }; // stacking
        public static float[]  perkPerfectTipByLvl     = { .3f, .3f }; // stacking
        public static int[]    perkBonusGemsPerStar    = { 1, 1 }; // stacking
        public static int[]    perkRacePtsPerBox       = { 5, 12 }; // stacking
        public static int[]    perkRacePtsPerQuest     = { 6, 15 }; // stacking
        
        #endregion
        #region Ext

        public static StringParamLoc GetDescription(RacePerkDef perkDef)
        {
            int  scalar = 0;
            float actual = 0;
            switch (perkDef.racePerkType)
            {
                
                case RacePerkType.ARTIFACT_FREE_BASE_RACE_PTS:
                    scalar = perkRacePtsByLvl[perkDef.tier];
                    return new StringParamLoc(ScriptLocalization.Race_Perks.RacePtsPerStar,
                                              scalar, "<sprite name=\"RacePoint\">", "<sprite name=\"CropStar\">");
                
                case RacePerkType.ARTIFACT_INCREASE_WALK_SPEED:
                    actual = perkMvSpdByLvl[perkDef.tier];
                    // The arguments are the localized category, the tier value as a whole percent,
                    // and half of that percent. Tier 1 walk speed (0.8) gives 80 and 40, and tier
                    // 0 gives 40 and 20. The two chance perks below follow the same pattern.
                    return new StringParamLoc(ScriptLocalization.Race_Perks.MvSpeed,
                                              perkDef.category.Localize(),
                                              MathUtil.RoundToInt(actual * 100f),
                                              MathUtil.RoundToInt(actual * 0.5f * 100f));
                
                case RacePerkType.ARTIFACT_INCREASE_CHANCE_INSTANT:
                    actual = perkInstantHarvestByLvl[perkDef.tier];
                    return new StringParamLoc(ScriptLocalization.Race_Perks.InstantHarvestChance,
                                              perkDef.category.Localize(),
                                              MathUtil.RoundToInt(actual * 100f),
                                              MathUtil.RoundToInt(actual * 0.5f * 100f));
                
                case RacePerkType.ARTIFACT_INCREASE_CHANCE_BIGTOP:
                    actual = perkPerfectTipByLvl[perkDef.tier];
                    return new StringParamLoc(ScriptLocalization.Race_Perks.PerfectTipChance,
                                              perkDef.category.Localize(),
                                              MathUtil.RoundToInt(actual * 100f),
                                              MathUtil.RoundToInt(actual * 0.5f * 100f));
                
                #region Skyagram
                
                case RacePerkType.SKYAGRAM_INCREASE_BONUS_GEMS:
                    scalar = perkBonusGemsPerStar[perkDef.tier];
                    // Reuses the RacePtsPerStar string, swapping the race-point sprite for the gem
                    // sprite.
                    return new StringParamLoc(ScriptLocalization.Race_Perks.RacePtsPerStar,
                                              scalar, "<sprite name=\"Gem\">", "<sprite name=\"CropStar\">");
                
                case RacePerkType.SKYAGRAM_INCREASE_BOX_QUEST_RACEPTS:
                    scalar = perkRacePtsPerBox[perkDef.tier];
                    // Box and quest perks pass the value and a single race-point sprite, one
                    // argument fewer than the per-star form.
                    return new StringParamLoc(ScriptLocalization.Race_Perks.RacePtsPerBox,
                                              scalar, "<sprite name=\"RacePoint\">");
                
                case RacePerkType.SKYAGRAM_INCREASE_QUEST_TIMER_RACEPTS:
                    scalar = perkRacePtsPerQuest[perkDef.tier];
                    return new StringParamLoc(ScriptLocalization.Race_Perks.RacePtsPerQuest,
                                              scalar, "<sprite name=\"RacePoint\">");
                
                #endregion
                
                // Any perk type without a case, including a newly added one, throws here rather
                // than returning a blank description.
                default:
                    throw new UnityException("[RacePerkDefExt].GetDescription Unsupported PerkType: " +
                                             perkDef.racePerkType);
            }
        }
        #endregion
    }
}
