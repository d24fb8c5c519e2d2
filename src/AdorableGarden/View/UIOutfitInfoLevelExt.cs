/*
 * Shows an outfit's level and its shard progress. OnInitialize takes the level from the given
 * Outfit, or from the outfit manager when there is none, and uses the max level in template-only
 * mode. It then passes that level with the manager's shard count to SetLvlAndShardCount. That
 * method writes the one-based level text, fills the shard bar and count toward the next level (or
 * shows max), and tints the lock-status graphics.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIOutfitInfoLevelExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIOutfitInfoLevel infoLevel)
        {
            int level = 0;
            if ( infoLevel.Outfit == null )
            {
                level = game.outfitManager.GetLvl(infoLevel.TemplateId);
            }
            else
            {
                level = infoLevel.Outfit.lvl;
            }
            
            
            if ( infoLevel.IsShowTemplateOnly )
            {
                // Template-only mode always shows the maximum level, whatever level is owned.
                level = infoLevel.GetOutfitTemplate().GetMaxLvl();
            }
            
            // The shard count always comes from the outfit manager, even when a specific Outfit
            // was given.
            float shardCount = game.outfitManager.GetShardCount(infoLevel.TemplateId);
            SetLvlAndShardCount(game, gameView, infoLevel, level, shardCount);
        }
        
        public static void SetLvlAndShardCount(BaseGame game, BaseGameView gameView, UIOutfitInfoLevel infoLevel, int level, float shardCount)
        {
            var outfitTemplate = infoLevel.GetOutfitTemplate();
            int maxLvl = outfitTemplate.GetMaxLvl();
            if ( infoLevel.levelText != null )
            {
                // Levels are stored zero-based and shown one-based. Clamping to maxLvl first means
                // that with maxLvl 4, a level of 6 displays "5".
                int levelPlusOne = Mathf.Min(level, maxLvl) + 1;
                string levelStr = string.Empty;
                if (infoLevel.showNumberOnly)
                {
                    levelStr = levelPlusOne.ToString();
                }
                else
                {
                    levelStr = (string)new StringParamLoc(ScriptLocalization.Common.LevelNumShort, levelPlusOne);
                }
                infoLevel.levelText.SetText(levelStr);
            }


            bool canLevelUp = false;
            bool hasShards = false;
            // At or above the max level, the bar shows full (1 of 1) and the count text shows the
            // localized max word. canLevelUp and hasShards stay false, so the no-shards color is
            // used.
            if ( level >= maxLvl )
            {
                if ( infoLevel.shardsBar != null )
                {
                    infoLevel.shardsBar.UpdateMaxValue(1.0f);
                    infoLevel.shardsBar.UpdateValue(1.0f);
                }

                // Shard count
                infoLevel.shardsCountText?.SetText(ScriptLocalization.Word.Max);
            }
            else
            {
                // Determine shard # and bar anim
                int shardsForNextLvl = outfitTemplate.GetShardsToNextLvl(level);

                hasShards = (shardCount > 0.0f);
                // For example, 7.5 shards with 10 needed gives a bar at 7.5/10 and the text
                // "7/10", because the count is floored, and no level-up. With 10 or more shards,
                // canLevelUp is true.
                if ( shardCount >= shardsForNextLvl )
                {

                    canLevelUp = true;
                }

                if ( infoLevel.shardsBar != null )
                {
                    infoLevel.shardsBar.UpdateMaxValue(shardsForNextLvl);
                    infoLevel.shardsBar.UpdateValue(shardCount);
                }

                // Shard count
                string shardCountStr = (string)new StringParamLoc("{0}/{1}", Mathf.FloorToInt(shardCount), shardsForNextLvl);
                infoLevel.shardsCountText?.SetText(shardCountStr);
            }
            
            // Color for level-up status
            var color = infoLevel.canLevelColor;
            if ( !canLevelUp )
            {
                color = hasShards ? infoLevel.hasShardsColor : infoLevel.noShardsColor;
            }

            foreach ( var graphic in infoLevel.lockStatusGraphics )
            {
                if (graphic != null)
                {
                    graphic.SetColor(color);
                }
            }
        }
    }
}
