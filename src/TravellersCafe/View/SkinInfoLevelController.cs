/*
 * Fills a skin's level widget: the bar, the level text, and the panels for shard progress, max
 * level and "can level up". OnInitialize looks up the skin template and picks the bar target: the
 * unlock cost for a skin not yet owned, the next-level cost for an owned one, or nothing at max
 * level. It then passes the current shard count to SetShardCount. SetShardCount stores that count,
 * reads the bar maximum back to decide whether a level-up is possible, and recolours the fill to
 * match. The bar maximum must therefore be set before SetShardCount runs.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class SkinInfoLevelController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SkinInfoLevel infoLevel,
            string skinTemplateId)
        {
            var skin = TravellersCafe.Template.SkinData.GetSkinDataById(skinTemplateId);
            // With an unknown template id nothing is touched, so the widget keeps whatever state
            // it showed before.
            if (skin == null)
                return;

            if (infoLevel.panel != null)
                infoLevel.panel.SetActive(skin.isCanLevel);

            var shardCount = game.CountSkinShards(skinTemplateId);
            // Both stay 0 unless a branch below sets them, so a locked skin shows level 0 and a
            // maxed skin leaves the bar maximum at 0.
            int maxValue = 0;
            int lvl = 0;
            CoreGameSettings settings = CoreGameSettings.GetSettings();

            if (game.skinsManager.IsSkinUnlocked(skinTemplateId))
            {
                lvl = game.skinsManager.GetSkin(skinTemplateId).lvl;
                int maxLvl = settings.GetSkinsMaxLvl(skin.rarity);
                // Example: if the rarity's max level is 5, a skin at level 4 shows shard progress
                // toward level 5, while a skin at level 5 takes the else branch and shows only the
                // max panel.
                if (lvl < maxLvl)
                {
                    maxValue = settings.GetSkinShardsToNextLevel(skin.rarity, lvl);
                    if (infoLevel.shardValuesPanel != null)
                        infoLevel.shardValuesPanel.SetActive(true);
                    if (infoLevel.maxPanel != null)
                        infoLevel.maxPanel.SetActive(false);
                }
                else
                {
                    if (infoLevel.shardValuesPanel != null)
                        infoLevel.shardValuesPanel.SetActive(false);
                    if (infoLevel.maxPanel != null)
                        infoLevel.maxPanel.SetActive(true);
                }
            }
            else
            {
                // A locked skin measures progress toward its unlock cost, not toward a level.
                maxValue = settings.GetSkinShardsToUnlock(skin.rarity);
                if (infoLevel.shardValuesPanel != null)
                    infoLevel.shardValuesPanel.SetActive(true);
                if (infoLevel.maxPanel != null)
                    infoLevel.maxPanel.SetActive(false);
            }

            // SetShardCount later reads this maximum through GetMaxValue, so this call has to come
            // first.
            infoLevel.shardsBar?.UpdateMaxValue(0, maxValue, true);
            infoLevel.skinLvlText?.SetValue(lvl, true);

            SetShardCount(game, gameView, infoLevel, shardCount);
        }

        public static void SetShardCount(CoreGame game, CoreGameView gameView, SkinInfoLevel infoLevel, int shardCount,
            bool instant = true)
        {
            // The count is stored before any check, so the widget keeps it even when the skin is
            // already maxed.
            infoLevel.ShardCount = shardCount;

            // The skin id comes from the widget's TemplateId, not from a parameter, so that id
            // must match the skin being shown.
            var skin = TravellersCafe.Template.SkinData.GetSkinDataById(infoLevel.TemplateId);
            var skinModel = game.skinsManager.GetSkin(infoLevel.TemplateId);

            var isSkinReachedMaxLvl = false;
            // No model means the skin is not owned; it counts as not maxed and takes the
            // progress-bar path below.
            if (skinModel != null)
            {
                CoreGameSettings settings = CoreGameSettings.GetSettings();
                int maxLvl = settings.GetSkinsMaxLvl(skin.rarity);
                isSkinReachedMaxLvl = skinModel.lvl >= maxLvl;
            }

            var isCanLevelUp = false;
            if (isSkinReachedMaxLvl)
            {
                // At max level the bar is pinned full at 1 of 1, whatever the shard count.
                infoLevel.shardsBar?.UpdateMaxValue(0, 1, true);
                infoLevel.shardsBar?.UpdateValue(0, 1, true);
            }
            else
            {
                float maxValue = infoLevel.shardsBar.GetMaxValue();
                // Example: with a bar maximum of 20, 20 or more shards allow a level-up and 19 do
                // not; for a locked skin the maximum is the unlock cost.
                isCanLevelUp = shardCount >= maxValue;
                infoLevel.shardsBar?.UpdateValue(0, shardCount, instant);
            }

            // There are three visual states: maxed and not ready share the "cannot" colour with
            // the panel and animation off, and only the ready state turns them on.
            if (isSkinReachedMaxLvl)
            {
                if (infoLevel.fillImage != null)
                    infoLevel.fillImage.color = infoLevel.cannotLevelUpFillColor;
                if (infoLevel.canLevelUpPanel != null)
                    infoLevel.canLevelUpPanel.SetActive(false);
                if (infoLevel.canLevelUpAnim != null)
                    infoLevel.canLevelUpAnim.enabled = false;
            }
            else if (isCanLevelUp)
            {
                if (infoLevel.fillImage != null)
                    infoLevel.fillImage.color = infoLevel.canLevelUpFillColor;
                if (infoLevel.canLevelUpPanel != null)
                    infoLevel.canLevelUpPanel.SetActive(true);
                if (infoLevel.canLevelUpAnim != null)
                    infoLevel.canLevelUpAnim.enabled = true;
            }
            else
            {
                if (infoLevel.fillImage != null)
                    infoLevel.fillImage.color = infoLevel.cannotLevelUpFillColor;
                if (infoLevel.canLevelUpPanel != null)
                    infoLevel.canLevelUpPanel.SetActive(false);
                if (infoLevel.canLevelUpAnim != null)
                    infoLevel.canLevelUpAnim.enabled = false;
            }
        }
    }
}
