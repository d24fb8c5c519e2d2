/*
 * Fills a UIChestInfoCount view from a loot chest. OnChestChanged rounds the chest's drop count
 * and passes it to SetCount. SetCount chooses the display by spec type: guest and timer-removal
 * chests hide the panel. Timed use-buy chests show the Timer text sprite followed by a formatted
 * duration. Every other type shows the numeric count.
 */
using System;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// 负责处理 UIChestInfoCount 的业务逻辑
    /// </summary>
    public static class UIChestInfoCountController
    {
        public static void OnChestChanged(
            TravellersCafe.Core.CoreGame game,
            UIChestInfoCount infoCount,
            LootData.Chest chest
        ) {
            if (chest == null) 
                return;
            
            // Rounds the SkyNum drop count to a whole number before display.
            long count = chest.dropCount.RoundToLong();
            SetCount(game, infoCount, chest, count);
        }

        public static void SetCount(
            TravellersCafe.Core.CoreGame game,
            UIChestInfoCount infoCount,
            LootData.Chest chest,
            long count
        ) {
            switch (chest.specType) {
                // These types have no meaningful count to show, so the panel is hidden.
                case SpecType.Cus_Guest:
                case SpecType.Timer_Remove:
                    if (infoCount.panelContainer != null)
                        infoCount.panelContainer?.SetActive(false);
                    
                    break;
                
                case SpecType.Timer_UseBuy: {
                    if (infoCount.panelContainer != null)
                        infoCount.panelContainer?.SetActive(true);
                    
                    using var stringBuilder = StringBuild.Get();
                    stringBuilder.Append(TextUtil.TextSprites.Timer);
                    // Reads the drop count as seconds, so 3661 becomes one hour, one minute and
                    // one second before formatting.
                    var timeSpan = TimeSpan.FromSeconds(chest.dropCount.RoundToInt());
                    stringBuilder.Append(TimeUtil.GetTimeSpanString(timeSpan, TimeUtil.TimeSpanFormat.HMS_u));
                    infoCount.countText?.SetOverrideFormat(stringBuilder.ToString());
                    }
                    break;
                
                default: {
                    if (infoCount.panelContainer != null) {
                        // The panel is hidden only when hideOnSingleCount is set and the count is
                        // 1 or less. A count of 1 hides it, and a count of 2 shows it.
                        if (infoCount.hideOnSingleCount && count <= 1) {
                            infoCount.panelContainer.SetActive(!infoCount.hideOnSingleCount || count > 1);
                        }
                        else {
                            infoCount.panelContainer.SetActive(true);
                        }
                    }
                    
                    // Clears any override left by the timer branch, so a reused view shows the
                    // plain number instead of old timer text.
                    infoCount.countText?.ClearOverrideFormat();
                    infoCount.countText?.SetValue(count, true);
                    }
                    break;
            }
        }
    }
}
