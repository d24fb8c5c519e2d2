/*
 * Fills a fairy's level widget. OnInitialize works out the current level and the shard target for
 * the next step, sets the bar's maximum to that target, and then passes the owned shard count to
 * SetShardCount. SetShardCount fills the bar and switches the level-up colour, panel and
 * animation. It reads the bar's maximum, so that maximum must already be set. It can also be
 * called on its own later to change the count, with instant passed straight through to the bar.
 */
using I2.Loc;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class FairyUnitInfoLevelController
    {
        #region Methods

        public static void OnInitialize(CoreGame game, FairyUnitInfoLevel infoLevel, string unitTemplateId)
        {
            FairyUnitData fairyUnitData = FairyUnitData.GetById(unitTemplateId);
            // An unknown template id leaves the widget as it was.
            if (fairyUnitData == null) { return; }

            int shardCount = game.CountFairyShards(unitTemplateId);

            int nextLvlShardCount = 0;
            int currentLvl = 0;

            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // A locked fairy stays at level 0 and its target is the shard count needed to unlock
            // it. An unlocked one targets the shards for the level after its stored one.
            if (game.fairyManager.IsFairyUnlocked(unitTemplateId))
            {
                currentLvl = game.fairyManager.GetFairy(unitTemplateId).lvl;
                nextLvlShardCount = settings.GetFairyShardsToNextLevel(fairyUnitData.rarity, currentLvl);

                int maxLevel = settings.GetFairyMaxLvl();
                // At the max level the shard values give way to the max panel. The bar maximum is
                // still set from the next-level count.
                if (currentLvl < maxLevel)
                {
                    if (infoLevel.shardValuesPanel != null) infoLevel.shardValuesPanel.SetActive(true);
                    if (infoLevel.maxPanel != null) infoLevel.maxPanel.SetActive(false);
                }
                else
                {
                    if (infoLevel.shardValuesPanel != null) infoLevel.shardValuesPanel.SetActive(false);
                    if (infoLevel.maxPanel != null) infoLevel.maxPanel.SetActive(true);
                }
            }
            else
            {
                nextLvlShardCount = settings.GetFairyShardsToUnlock(fairyUnitData.rarity);
                if (infoLevel.shardValuesPanel != null) infoLevel.shardValuesPanel.SetActive(true);
                if (infoLevel.maxPanel != null) infoLevel.maxPanel.SetActive(false);
            }

            infoLevel.shardsBar?.UpdateMaxValue(0, nextLvlShardCount, true);
            infoLevel.lvlText?.SetValue(currentLvl, true);
            SetShardCount(game, infoLevel, shardCount, true);
        }

        public static void SetShardCount(CoreGame game, FairyUnitInfoLevel infoLevel, int shardCount, bool instant)
        {
            infoLevel.ShardCount = shardCount;

            float maxValue = infoLevel.shardsBar.GetMaxValue(0);
            // Level-up is flagged when the owned shards reach the bar maximum. For example, 10
            // shards against a maximum of 10 qualifies and 9 does not. A maximum of 0 lets any
            // count qualify, even 0.
            bool isCanLevelUp = shardCount >= maxValue;

            infoLevel.shardsBar?.UpdateValue(0, shardCount, instant);

            if (isCanLevelUp)
            {
                if (infoLevel.fillImage != null) infoLevel.fillImage.color = infoLevel.canLevelUpFillColor;
                if (infoLevel.canLevelUpPanel != null) infoLevel.canLevelUpPanel.SetActive(true);
                if (infoLevel.canLevelUpAnim != null) infoLevel.canLevelUpAnim.enabled = true;
            }
            else
            {
                if (infoLevel.fillImage != null) infoLevel.fillImage.color = infoLevel.cannotLevelUpFillColor;
                if (infoLevel.canLevelUpPanel != null) infoLevel.canLevelUpPanel.SetActive(false);
                if (infoLevel.canLevelUpAnim != null) infoLevel.canLevelUpAnim.enabled = false;
            }
        }
        #endregion
    }
}
