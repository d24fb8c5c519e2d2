/*
 * Turns a LootChest perk into display data for the UI: localized descriptions, a formatted value
 * and an icon sprite. The result depends on the perk's specType. Shared perks are resolved through
 * their PerkTemplate, looked up by dropType. Other perks fall back to text keys or sprites taken
 * from the enum itself. Spec types a method does not handle give null, or an empty description for
 * garden-floor perks.
 */
using UnityEngine;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;

namespace Miraren.Util
{
    public static class PerkUtil
    {
        public const string WATCH_AD_PERK_TEMPLATE = "WatchAdBoostSharedPerkTemplate";
        public const string WATCH_AD_MV_SPD_PERK_TEMPLATE = "WatchAdMvSpdSharedPerkTemplate";
        public const string WATCH_AD_HARVEST_SPD_PERK_TEMPLATE = "WatchAdHarvestSpdSharedPerkTemplate";
        public const string HEART_LVL_PERK_TEMPLATE = "PermaHeartLvlSharedPerkTemplate";


        /// <summary>
        /// floorId is used only by the crop-based cases to look up the crop template, whose name
        /// goes into the text. Spec types not listed here leave desc empty.
        /// </summary>
        public static StringParamLoc GetGardenPerkDescription(string floorId, LootChest perk)
        {
            string desc = string.Empty;
            // This is the highlight colour wrapped around the numeric part of each description,
            // not around the whole sentence.
            Color blue = new Color(1f, 0.416f, 0.027f);
            var count = perk.dropCount;
            var lvl = perk.dropLvl;

            switch (perk.specType)
            {
                case SpecType.PerkGardeningFloorMvSpd:
                    desc = new StringParamLoc(ScriptLocalization.Perks.Perk_MvSpd);
                    break;
                case SpecType.PerkGardeningFloorCoins:
                    // This case shows dropLvl, while the gardener and price cases below show
                    // dropCount.
                    desc = new StringParamLoc(ScriptLocalization.Perks.Perk_MaxCoins, new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.AddCount, lvl), blue));
                    break;
                case SpecType.PerkGardeningFloorLvl:
                    var cropTemplate = CropTemplate.GetCropById(floorId);
                    desc = new StringParamLoc(ScriptLocalization.Perks.Perk_Gardener, cropTemplate.name, new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.AddCount, count), blue));
                    break;
                case SpecType.PerkGardeningFloorHarvest:
                    var cropTemplate_HarvestSpd = CropTemplate.GetCropById(floorId);
                    desc = new StringParamLoc(ScriptLocalization.Perks.Perk_Crop_HarvestSpd, cropTemplate_HarvestSpd.name);
                    break;
                case SpecType.PerkGardeningFloorPrice:
                    var cropTemplate_Value = CropTemplate.GetCropById(floorId);
                    desc = new StringParamLoc(ScriptLocalization.Perks.Perk_Crop_Value, cropTemplate_Value.name, new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.Multiplier, count), blue));
                    break; 
            }
            return desc;
        }

        /// <summary>
        /// Returns null when the spec type is not a perk, or is a perk type that no case below
        /// lists.
        /// </summary>
        public static StringParamLoc GetPerkValue(LootChest perk)
        {
            if (perk.specType.IsPerk())
            {
                switch (perk.specType)
                {
                    case SpecType.PerkGardenLvl:
                    case SpecType.PerkGardenMvSpd:
                    case SpecType.PerkGym:
                    case SpecType.PerkGymIconBounce:
                    case SpecType.PerkGymMeter:
                    case SpecType.PerkGymCritChance:
                        // dropCount is a fraction here. For example, 0.15 becomes RoundToInt(15.0)
                        // = 15 and is passed to the AddPercent text.
                        var valInPercent = Mathf.RoundToInt((float)perk.dropCount * 100);
                        return new StringParamLoc(ScriptLocalization.Common.AddPercent, valInPercent);
                    case SpecType.PerkGardenCoins:
                    case SpecType.PerkGardenHarvest:
                        return new StringParamLoc(ScriptLocalization.Common.Multiplier, perk.dropCount);
                    case SpecType.PerkCharReward:
                        // Each unit of dropCount is worth 300 seconds, shown in minutes. For
                        // example, dropCount 2 gives 600 seconds, which is passed on as 10.
                        var valInSec = 300d * perk.dropCount;
                        return new StringParamLoc(ScriptLocalization.Perks.ValueAddTime, (valInSec / 60d));
                    case SpecType.PerkSalesEvent:
                        // Each unit of dropCount adds 10800 seconds. For example, dropCount 2
                        // gives 21600 seconds, which TimeUtil formats with hours as the smallest
                        // unit shown.
                        var ts_perkSales = 10800d * perk.dropCount;
                        return global::TimeUtil.GetTimeSpanString(System.TimeSpan.FromSeconds((double)ts_perkSales), global::TimeUtil.TimeSpanFormat.MinimalUnitH);
                    case SpecType.PerkDecorTypeMod:
                        var decorTypeModPercent = Mathf.RoundToInt((float)perk.dropCount * 100);
                        return new StringParamLoc(ScriptLocalization.Common.AddPercent, decorTypeModPercent);
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// For shared perks, the template text is tried first. If that lookup finds no template,
        /// the plain perk check below still runs.
        /// </summary>
        public static StringParamLoc GetPerkDescription(LootChest perk)
        {
            if (perk.specType.IsSharedPerk())
            {
                var template = PerkTemplate.GetTemplateById(perk.dropType);
                if (template != null)
                {
                    return template.perkDes;
                }
            }
            if (perk.specType.IsPerk())
            {
                // The localization key is built from the enum name. Renaming a SpecType member
                // therefore changes the key it looks up.
                return new StringParamLoc("Perks/" + perk.specType.ToString());
            }
            return null;
        }


        /// <summary>
        /// Uses the same resolution order as GetPerkDescription: the template icon for shared
        /// perks, then a sprite derived from the spec type, otherwise null.
        /// </summary>
        public static SkyAssetSprite GetPerkIconSprite(LootChest perk)
        {
            if (perk.specType.IsSharedPerk())
            {
                var template = PerkTemplate.GetTemplateById(perk.dropType);
                if (template != null)
                {
                    return template.iconSprite;
                }
            }
            if (perk.specType.IsPerk())
            {
                return perk.specType.GetSpriteAsset();
            }
            return null;
        }

    }
}
