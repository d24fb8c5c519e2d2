/*
 * Chooses the text and color for a UIResourceInfoCount. UpdateCount builds override text by
 * resource type: ad labels, a timer, a store price for IAP, an owned/required pair, or a Free
 * label. When it builds none, it falls back to the plain numeric count. GetTextColor picks free,
 * affordable or unaffordable colors from the mode flags. GetIapProductID picks which chest
 * property holds the store product id on each platform.
 */
using System;
using I2.Loc;
using Miraren.BundleVersion;
using Miraren.Loot;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.Util;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// 负责处理 UIResourceInfoCount 的业务逻辑
    /// </summary>
    public static class UIResourceInfoCountController
    {
        private const string OwnedCountFormat = "{0}/{1}";

        public static void UpdateCount(
            TravellersCafe.Core.CoreGame game,
            UIResourceInfoCount infoCount
        ) {
            var countText = infoCount.countText;
            var chest = infoCount.Chest;
            // A count of zero or less is what triggers the Free label and free color.
            bool cannotAfford = infoCount.Count <= 0;
            bool changeTextColor = true;
            
            // set display text
            string displayText = null;
            
            switch (infoCount.ResourceType) {
                case SpecType.T_Ad:
                    // Label priority is skip-ads first, then use-ticket, then watch-ad.
                    if (TravellersCafe.Buff.BuffSkipAdsBySec.IsSkipAllAds(game)) {
                        displayText = ScriptLocalization.Common.SkipAds;
                    }
                    else if (!string.IsNullOrEmpty(infoCount.Chest?.dropType)) {
                        if (game.CountPerkValue(SpecType.Cus_FreeTimerBypassAdByLocation, infoCount.Chest.dropType) > 0 || TravellersCafe.Buff.BuffSkipAdsBySec.IsSkipAllAds(game)) {
                            displayText = ScriptLocalization.Common.SkipAds;
                        }
                    }
                    
                    if (displayText == null) {
                        // With a null game, the ticket count is 0 and the label is WatchAd.
                        var ticketCount = game?.GetResourceCount(SpecType.W_Aticket) ?? 0;
                        if (ticketCount > 0) {
                            displayText = ScriptLocalization.Common.UseTicket;
                        } else {
                            displayText = ScriptLocalization.Common.WatchAd;
                        }
                    }
                    break;
                
                case SpecType.Timer_UseBuy: {
                    using var stringBuilder = StringBuild.Get();
                    stringBuilder.Append(TextUtil.TextSprites.Timer);
                    // The chest's drop count is read as seconds, the same way as in the chest info
                    // count view.
                    var timeSpan = TimeSpan.FromSeconds(infoCount.Chest.dropCount.RoundToInt());
                    stringBuilder.Append(TimeUtil.GetTimeSpanString(timeSpan, TimeUtil.TimeSpanFormat.HMS_u));
                    displayText = stringBuilder.ToString();
                    }
                    break;
                
                default:
                    if (infoCount.ResourceType == SpecType.Iap) {
                        // With no chest, displayText stays null, so the numeric count is shown
                        // instead of a price.
                        if (chest != null) {
                            var skyStoreSubManager = MetaManager.instance.GetSubManager<SkyStoreSubManager>();
                            string productID = GetIapProductID(chest);
                            var priceMetadata = skyStoreSubManager.GetProductPricing(productID);
                            // No price data for the product id gives the region-unavailable text.
                            if (priceMetadata == null) {
                                displayText = ScriptLocalization.IAP.RegionUnavailable;
                            }
                            else {
                                displayText = priceMetadata.formattedPrice;
                            }
                        }
                    }
                    else if (infoCount.showOwnedCount && infoCount.Chest != null) 
                    {
                        if (infoCount.colorChangeMode != UIResourceInfoCount.ColorChangeMode.None) {
                            var options = GetTextColor(game, infoCount);
                            using var stringBuilder = StringBuild.Get();
                            // Wraps only the owned-count placeholder in the chosen color and
                            // leaves {1} plain, then puts the pair into originalFormat's {0}.
                            stringBuilder.AppendFormat(OwnedCountFormat, StringUtil.ToRichTextColor("{0}", options), "{1}");
                            displayText = countText.originalFormat.Replace("{0}", stringBuilder.ToString());

                            // The color lives in the rich text here, so the text color is later
                            // reset to default.
                            changeTextColor = false;
                        } else {
                            // Without color, an originalFormat of "x{0}" becomes "x{0}/{1}".
                            displayText = countText.originalFormat.Replace("{0}", OwnedCountFormat);
                        }

                        var ownCount = infoCount.Chest.GetPlayerOwnCount(game);
                        // Fills {0} with the owned amount and {1} with the required count, so
                        // owning 3 of 5 gives "x3/5".
                        displayText = new StringParamLoc(displayText, ownCount, infoCount.Count);
                    }
                    else if (infoCount.showFreeOnZero & cannotAfford) {
                        displayText = ScriptLocalization.Word.Free;
                    }
                
                    break;
            }

            // No override text means showing the raw count value.
            if (string.IsNullOrEmpty(displayText)) {
                countText.ClearOverrideFormat();
                countText.SetValue(infoCount.Count, true);
            }
            else {
                countText.SetOverrideFormat(displayText);
            }
            
            // Color is touched only when a color mode is set; otherwise whatever color the text
            // already has is kept.
            if (infoCount.colorChangeMode != UIResourceInfoCount.ColorChangeMode.None) {
                if (changeTextColor) {
                    countText.color = GetTextColor(game, infoCount);
                }
                else {
                    countText.color = infoCount.defaultColor;
                }
            }
        }
        
        private static Color GetTextColor(TravellersCafe.Core.CoreGame game, UIResourceInfoCount infoCount)
        {
            bool cannotAfford = infoCount.Count <= 0;
            if (infoCount.colorChangeMode != UIResourceInfoCount.ColorChangeMode.None) {
                var color = infoCount.defaultColor;
                
                switch (infoCount.ResourceType) {
                    // IAP and ad counts always keep the default color.
                    case SpecType.Iap:
                    case SpecType.T_Ad:
                        break;
                    
                    default:
                        // The free check comes before the affordability check, so a zero count
                        // with IsFree set always gets freeColor.
                        if (cannotAfford && ((infoCount.colorChangeMode & UIResourceInfoCount.ColorChangeMode.IsFree) != 0)) {
                            color = infoCount.freeColor;
                        }
                        else if ((infoCount.colorChangeMode & UIResourceInfoCount.ColorChangeMode.IsAffordable) != 0) {
                            if (infoCount.Game != null)
                            {
                                var ownCount = (long)0;
                                if (infoCount.Chest != null) {
                                    ownCount = infoCount.Chest.GetPlayerOwnCount(game);
                                } else {
                                    ownCount = infoCount.ResourceType.GetPlayerOwnCount(game);
                                }

                                // Affordable when the required count is at most the owned amount:
                                // needing 5 with 5 owned is enough, and needing 5 with 3 owned is
                                // not.
                                color = infoCount.Count <= ownCount ? infoCount.enoughColor : infoCount.notEnoughColor;
                            }
                            else {
                                // When the view has no Game of its own, the count is shown as
                                // affordable without checking ownership.
                                color = infoCount.enoughColor;
                            }
                        }
                        break;
                }
                
                return color;
            }
            
            return infoCount.defaultColor;
        }
        
        private static string GetIapProductID(LootData.Chest chest)
        {
            switch (Application.platform) {
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.tvOS:
                    // Apple platforms read prop3 in China builds and prop1 otherwise; every other
                    // platform reads prop2.
                    return BundleVersionSubManager.IsChinaBuild() ? chest.prop3 : chest.prop1;
                
                default:
                    return chest.prop2;
            }
        }
    }
}
