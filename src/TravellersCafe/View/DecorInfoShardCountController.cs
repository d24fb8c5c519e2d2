/*
 * Sets up the shard progress display on a decor info panel. The panel is hidden for unlocked
 * decors and for decors with no positive shard cost. For a locked decor with a positive cost, the
 * panel shows a bar from 0 to the cost, unless the player owns no shards and hideOnNoOwnedShards
 * is set. SetShardCount stores the count, moves the bar and tints the fill to show whether enough
 * shards are owned. It reads the bar's max back, so OnInitialize sets that max before calling it.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using DG.Tweening;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class DecorInfoShardCountController
    {
        public static void OnInitialize(CoreGame game, DecorInfoShardCount infoShardCount, string decorTemplateId)
        {
            // An unlocked decor needs no shards, so the whole panel is hidden.
            bool isDecorUnlocked = game.IsDecorUnlocked(decorTemplateId);

            if (isDecorUnlocked)
            {
                if (infoShardCount.mainPanel != null)
                {
                    infoShardCount.mainPanel.SetActive(false);
                }
            }
            else
            {
                // For an unknown decor id no branch runs, and the panel keeps whatever visibility
                // it already had.
                var decorData = DecorData.GetDecorById(decorTemplateId);
                if (decorData != null)
                {
                    // A cost of 0 or below hides the panel in the outer else branch.
                    int shardCost = decorData.GetDecorShardCost(game);

                    if (shardCost > 0)
                    {
                        int shardCount = game.CountDecorShards(decorTemplateId);
                        // With 0 owned shards and hideOnNoOwnedShards false, the panel still shows
                        // an empty bar at 0 of the cost.
                        if (shardCount > 0 || infoShardCount.hideOnNoOwnedShards == false)
                        {
                            //show object
                            if (infoShardCount.mainPanel != null)
                            {
                                infoShardCount.mainPanel.SetActive(true);
                            }

                            //show shards
                            if (shardCost >= 0)
                            {
                                if (infoShardCount.shardValuesPanel != null)
                                {
                                    infoShardCount.shardValuesPanel.SetActive(true);
                                }

                                // The max must be set first, because SetShardCount compares the
                                // count against the bar's max to pick the fill colour.
                                infoShardCount.shardsBar?.UpdateMaxValue(0, shardCost);
                                // instant is true so the bar jumps straight to the count when the
                                // panel opens.
                                SetShardCount(game, infoShardCount, shardCount, true);
                            }
                        }
                        else //hide
                        {
                            if (infoShardCount.mainPanel != null)
                            {
                                infoShardCount.mainPanel.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (infoShardCount.mainPanel != null)
                        {
                            infoShardCount.mainPanel.SetActive(false);
                        }
                    }
                }
            }
        }
        
          /// <summary>
          /// Can be called again later with a new count, and instant false lets the bar animate.
          /// The colour test depends on UpdateMaxValue having already been called on the bar.
          /// </summary>
          public static void SetShardCount(CoreGame game, DecorInfoShardCount infoShardCount, int shardCount, bool instant)
        {
            infoShardCount.ShardCount = shardCount;
            
            //progress bar
            infoShardCount.shardsBar?.UpdateValue(0, shardCount, instant);
            
            //update level up fill
            float maxVal = infoShardCount.shardsBar.GetMaxValue(0);
            // Example: a cost of 10 sets max 10, so a count of 10 or 12 gives canLevelUpFillColor
            // and a count of 9 gives cannotLevelUpFillColor.
            if (shardCount >= maxVal) //add level up fill
            {
                if (infoShardCount.fillImage != null)
                {
                    infoShardCount.fillImage.color = infoShardCount.canLevelUpFillColor;
                }
            }
            else //remove level up fill
            {
                if (infoShardCount.fillImage != null)
                {
                    infoShardCount.fillImage.color = infoShardCount.cannotLevelUpFillColor;
                }
            }
        }
    }
}
