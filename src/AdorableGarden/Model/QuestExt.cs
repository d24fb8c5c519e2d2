/*
 * Picks an icon and a localized description for a quest by testing its concrete type in turn. Coin
 * and gold quests share the gold icon, crop-level quests use their crop template's icon, and
 * total-level quests use a fixed asset-bundle sprite. Story quests get a description but no icon,
 * and types not listed get neither.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    public static class QuestExt
    {
        public static SkyAssetSprite GetIconSprite(Quest quest)
        {
            if (quest is QuestCollectCoins ||
                quest is QuestCollectGold)
            {
                return SpecType.GOLD.GetSpriteAsset();
            }
            else if (quest is QuestCropLvl)
            {
                return CropTemplate.GetCropById((quest as QuestCropLvl).cropTemplateId).iconSprite;
            }
            else if (quest is QuestTotalCropLvl)
            {

                return new SkyAssetSprite(Miraren.AssetLoadType.ASSETBUNDLE,
                    "gardengame/quests/textures.hd", "Icon_QuestTotalCropLvl");
            }

            return null;
        }


        public static StringParamLoc GetDescription(Quest quest)
        {
            // One highlight colour applied to each target amount or level shown in the text.
            Color levelColor = new Color(0.898f, 0.439f, 0.075f);

            if (quest is QuestCollectCoins)
            {
                return new StringParamLoc(ScriptLocalization.Quests.CollectCoins,
                    new StringParamLoc((StringParamLoc)quest.tgtProgress.ToString(), levelColor));
            }
            else if (quest is QuestCollectGold)
            {
                return new StringParamLoc(ScriptLocalization.Quests.CollectGold,
                    new StringParamLoc((StringParamLoc)quest.tgtProgress.ToString(), levelColor));
            }
            else if (quest is QuestCropLvl)
            {
                var crop = CropTemplate.GetCropById((quest as QuestCropLvl).cropTemplateId);
                // A target of level 1 means unlocking the crop, so it uses the unlock text instead
                // of a level.
                if ((int)quest.tgtProgress == 1)
                {
                    return new StringParamLoc("Quests/CropUnlock", crop.name);
                }
                return new StringParamLoc(ScriptLocalization.Quests.CropLvl, crop.name,
                    new StringParamLoc(
                        new StringParamLoc(ScriptLocalization.Common.LevelNumShort, (int)quest.tgtProgress),
                        levelColor));
            }
            else if (quest is QuestTotalCropLvl)
            {
                return new StringParamLoc(ScriptLocalization.Quests.TotalLvl,
                    new StringParamLoc(
                        new StringParamLoc(ScriptLocalization.Common.LevelNumShort, (int)quest.tgtProgress),
                        levelColor));
            }
            else if (quest is QuestStory)
            {
                return new StringParamLoc(ScriptLocalization.Quests.Story);
            }

            // Quest types not matched above get no description.
            return (string)null;
        }
    }
}
