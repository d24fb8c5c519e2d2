/*
 * Sets the icon beside a resource count. UpdateIcon hides it for IAP and Scratch, and for zero
 * counts when hideIconWhenZero is set (ads excepted). Otherwise it shows the sprite from
 * GetSpriteAsset, and the icon animation runs only for ads. For ads, GetSpriteAsset picks a sprite
 * matching how the ad will be skipped: buff, location perk or ticket. It falls back to the
 * resource type's own sprite.
 */
using Miraren.Loot;
using Miraren.TravellersCafe;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// 负责处理 UIResourceInfoIcon 的业务逻辑
    /// </summary>
    public static class UIResourceInfoIconController
    {
        public static void UpdateIcon(
            TravellersCafe.Core.CoreGame game,
            UIResourceInfoIcon infoIcon
        ) {
            // Ads are exempt from hideIconWhenZero, so their icon stays visible even with a count
            // of 0.
            if (infoIcon.ResourceType == SpecType.Iap || infoIcon.ResourceType == SpecType.Scratch || (infoIcon.hideIconWhenZero && infoIcon.ResourceType != SpecType.T_Ad && infoIcon.Count <= 0)) {
                infoIcon.iconContainer.SetActive(false);
                if (infoIcon.iconAnim != null) {
                    infoIcon.iconAnim.enabled = false;
                }
            }
            else {
                var spriteAsset = GetSpriteAsset(game, infoIcon);
                // A resource with no sprite hides the container instead of showing an empty image.
                if (spriteAsset == null) {
                    infoIcon.iconContainer.SetActive(false);
                }
                else {
                    infoIcon.iconContainer.SetActive(true);
                    infoIcon.rndr?.SetAndUpdateSprite(spriteAsset);
                }
                
                if (infoIcon.iconAnim != null) {
                    // The animation runs only for the ad icon and is turned off for all other
                    // types.
                    infoIcon.iconAnim.enabled = infoIcon.ResourceType == SpecType.T_Ad;
                }
            }
        }
        
        private static SkyAssetSprite GetSpriteAsset(TravellersCafe.Core.CoreGame game, UIResourceInfoIcon infoIcon)
        {
            SkyAssetSprite spriteAsset = null;
            if (infoIcon.ResourceType == SpecType.T_Ad) {
                // The skip-all buff shows the Timer_UseBuy sprite, and a per-location perk shows
                // that perk's own sprite.
                if (TravellersCafe.Buff.BuffSkipAdsBySec.IsSkipAllAds(game)) {
                    spriteAsset = SpecTypeExt.GetSpriteAsset(SpecType.Timer_UseBuy);
                }
                else if (!string.IsNullOrEmpty(infoIcon.Chest?.dropType)) {
                    if (game.CountPerkValue(SpecType.Cus_FreeTimerBypassAdByLocation, infoIcon.Chest.dropType) > 0 || TravellersCafe.Buff.BuffSkipAdsBySec.IsSkipAllAds(game)) {
                        spriteAsset = SpecTypeExt.GetSpriteAsset(SpecType.Cus_FreeTimerBypassAdByLocation);
                    }
                }

                if (spriteAsset == null) {
                    // Reads tickets from the view's own Game; a null Game counts as 0 tickets.
                    var ticketCount = infoIcon.Game?.GetResourceCount(SpecType.W_Aticket) ?? 0;
                    if (ticketCount > 0) {
                        spriteAsset = SpecTypeExt.GetSpriteAsset(SpecType.W_Aticket);
                    }
                }
            }
            
            if (spriteAsset == null) {
                // Covers non-ad types and ads with no skip available, showing the resource type's
                // own sprite.
                spriteAsset = SpecTypeExtension.GetSpriteAsset(infoIcon.ResourceType);
            }

            return spriteAsset;
        }
    }
}
