/*
 * Lets an icebreaker staff member build up shovels over server time and hand them to the player
 * through a claim overlay. Each frame, OnBuffUpdate compares the staff's saved last-used Unix time
 * with server time. It turns the elapsed minutes into a capped shovel count and keeps it on the
 * unit's UnitStateIcebreakerWaitToPay state; when that state's isClicked flag is set, it clears
 * the flag and opens the overlay. The overlay's buttons route to OnClickClaimSpades, which claims
 * at once or after a successful ad. ClaimSpades then recounts the shovels, grants them and moves
 * the saved timestamp forward, the only state these calls share across frames.
 */
using System;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffIcebreaker: Buff
    {
        private const string KEY_CD_UNIX = "BuffIcebreaker.cdUnix";
        private const string KEY_LAST_USED_UNIX = "BuffIcebreaker.lastUsedUnix";
        /// <summary>
        /// Minutes per shovel for each level index, filled in the constructor; its length is
        /// maxUnitLvl.
        /// </summary>
        public int[] cdMin;
        /// <summary>
        /// Cap on stored shovels: both the elapsed-time count and the claim are clamped to it, and
        /// the overlay's capacity bar uses it as its maximum.
        /// </summary>
        public int maxShovels = 3;
        public const int ADS_MUL = 2;
        private SkyAssetPrefab tipsClaimView = new SkyAssetPrefab(AssetLoadType.Campground, "camp/tips/prefabs", "CampTipsClaimView");

        public BuffIcebreaker()
        {
            des = I2.Loc.ScriptLocalization.Staff_IceBreaker.BuffDes;
            desKeyToNames = InitAbilityDesKeyNames("_X1", "cdMin", "_Y1", "maxShovels");
            
            cdMin = new int[CoreGameSettings.GetSettings().maxUnitLvl];
            for (var i = 0; i < cdMin.Length; i++)
            {
                // Each level takes 3 minutes off the wait: index 0 gives 180, index 1 gives 177,
                // index 9 gives 153.
                cdMin[i] = 180 - (i * 3);
            }
        }
        
        public override void OnBuffUpdate(GameLogicContext context, long ownerInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(unit.templateId);
            
            //Check how many shovels they have produced
            var lastUnixTime = staff.GetDataValue(KEY_LAST_USED_UNIX, 0L);
            // A missing key reads as 0, the Unix epoch, so a staff member with no saved time
            // counts as long idle and shows the full maxShovels at once.
            var lastDateTimeOffset = DateTimeOffset.FromUnixTimeSeconds(lastUnixTime);
            var cdMinute = GetStatsByLvl(cdMin, staff.lvl);
            
            var diff = ServerTimeSubManager.serverTimeUtc - lastDateTimeOffset;
            // Under one cooldown period nothing can be claimed, so any wait-to-pay state is
            // cleared; a negative difference means the saved time lies ahead of server time, and
            // it is pulled back to now so counting restarts from the present.
            if (diff.TotalMinutes < (double)cdMinute)
            {
                //No change
                unit.SetUnitState(null);
                //Make sure lastUnixTime is not after now (due to server time)
                if (diff.TotalMinutes < 0) staff.SetDataValue(KEY_LAST_USED_UNIX, ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
                return;
            }
            
            // Whole periods elapsed: with cdMinute 180 and 400 minutes gone, 400/180 = 2.2 floors
            // to 2; with 1000 minutes it is 5, cut to maxShovels 3 on the next line.
            var curShovels = (int)Mathf.FloorToInt((float)diff.TotalMinutes / (float)cdMinute);
            if (curShovels > maxShovels) curShovels = maxShovels;

            // A new state is made only when the unit lacks one of this type; otherwise the
            // existing one is updated in place so its isClicked flag survives between frames.
            if (unit.unitState == null || !(unit.unitState is UnitStateIcebreakerWaitToPay))
            {
                unit.SetUnitState(new UnitStateIcebreakerWaitToPay()
                {
                    spadeCount = curShovels,
                });
            }
            else
            {
                var unitState = unit.unitState as UnitStateIcebreakerWaitToPay;
                unitState.spadeCount = curShovels;
                // isClicked is polled here and reset before the overlay opens, so one click opens
                // one overlay.
                if (unitState.isClicked)
                {
                    unitState.isClicked = false;
                    OpenTipsClaimView(context, curShovels, cdMinute, ownerInstanceId);
                }
            }
        }

        /// <summary>
        /// Ad multiplier is ADS_MUL plus the Shovel_Bonus counted for icebreaker staff; with no
        /// bonus it is 2.
        /// </summary>
        SkyNum GetAdsShovelMul(CoreGame game)
        {
            SkyNum adsShovsBonus = (SkyNum)ADS_MUL + game.CountStaffBonus("IcebreakerStaffUnitData", SpecType.Shovel_Bonus, null);
            return adsShovsBonus;
        }
        
        /// <summary>
        /// A plain claim grants and closes at once; an ad claim waits for the ad callback and
        /// grants the multiplied amount only on success, so a failed ad leaves the overlay open and
        /// the shovels unclaimed.
        /// </summary>
        void OnClickClaimSpades(GameLogicContext context, long unitInstanceId, CampTipsClaimView campTipsClaimView, bool isWatchAd)
        {
            if (!isWatchAd)
            {
                ClaimSpades(context, unitInstanceId, isWatchAd);
                campTipsClaimView.Close();
            }
            else
            {
                context.ai.WatchAd("BonusTips_Camp_Spades", SkyAdsCategory.ExtraTips, (isSuccess) =>
                {
                    if (isSuccess)
                    {
                        ClaimSpades(context, unitInstanceId, true);
                        campTipsClaimView?.Close();
                    }
                });
            }
        }

        /// <summary>
        /// Recounts shovels from the saved timestamp at claim time instead of using the count shown
        /// in the overlay, so time that passed while the overlay was open is included.
        /// </summary>
        void ClaimSpades(GameLogicContext context, long ownerInstanceId, bool isWatchedAd)
        {
            var unit = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(unit.templateId);
            
            //Check how many shovels they have produced
            var lastUnixTime = staff.GetDataValue(KEY_LAST_USED_UNIX, 0L);
            var lastDateTimeOffset = DateTimeOffset.FromUnixTimeSeconds(lastUnixTime);
            var cdMinute = GetStatsByLvl(cdMin, staff.lvl);
            
            var diff = ServerTimeSubManager.serverTimeUtc - lastDateTimeOffset;
            var curShovels = (int)Mathf.FloorToInt((float)diff.TotalMinutes / (float)cdMinute);
            if (curShovels > maxShovels) curShovels = maxShovels;
            
            var rewardShovels = curShovels;
            // With 2 shovels and a multiplier of 2 the ad reward is 4; the timer below still
            // advances by the unmultiplied count.
            if (isWatchedAd) rewardShovels = (curShovels * GetAdsShovelMul(context.game)).RoundToInt();
        
            context.game.ModifyResourceCount(SpecType.Spade, rewardShovels, unit);
            unit.SetUnitState(null);
            
            //Restart the SpadeProduction timer
            if (curShovels >= maxShovels) {
                lastDateTimeOffset = ServerTimeSubManager.serverTimeUtc;
            } else {
                lastDateTimeOffset = lastDateTimeOffset.AddMinutes(curShovels * cdMinute);
            }
            staff.SetDataValue(KEY_LAST_USED_UNIX, lastDateTimeOffset.ToUnixTimeSeconds());
            context.game.ModelEventPlayerUsedStaff?.Invoke(EventDataPool.instance.GetModelEventPlayerUsedStaff(staff.staffId));
        }

        /// <summary>
        /// Builds and opens the claim overlay and returns quietly if the overlay cannot be created;
        /// the count it shows comes from OnBuffUpdate, while the real grant is recounted in
        /// ClaimSpades.
        /// </summary>
        void OpenTipsClaimView(GameLogicContext context, int curShovels, int minutePerShovel, long ownerInstanceId)
        {
            var tipsClaimView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<CampTipsClaimView>(this.tipsClaimView);
            if (tipsClaimView == null) return ;
            
            tipsClaimView.uiResource.SetResource(SpecType.Spade);
            tipsClaimView.uiResource.SetCount(curShovels);
            tipsClaimView.claimWithAdsButton?.buttonText?.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Common.ItemMultiply, I2.Loc.ScriptLocalization.Resources.Spade, GetAdsShovelMul(context.game).RoundToInt()), true);
            tipsClaimView.uiAdsCost.SetChest(context.game, context.view, LootData.Chest.ChestWatchAd(SkyAdsCategory.ExtraTips));
            
            var settings = CoreGameSettings.GetSettings();
            
            var unit = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(unit.templateId);

            // Uses the skin's full sprites when it has them, otherwise the base unit's.
            var unitSkinData = SkinData.GetSkinDataById(staff.skinId);
            if (unitSkinData.fullSprites != null)
            {
                tipsClaimView.unitAnim.sprites = unitSkinData.fullSprites;
            }
            else
            {
                tipsClaimView.unitAnim.sprites = UnitData.GetUnitById(unit.templateId).fullSprites;
            }
            
            tipsClaimView.capacityBar.UpdateMaxValue(0, maxShovels, true);
            tipsClaimView.capacityBar.UpdateValue(0, curShovels, true);
            // Rate text reads as one shovel per minutePerShovel minutes.
            tipsClaimView.prodRateText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.SpecTypeBonus.ProductionPerMinuteFraction, SpecType.Spade.ToIconString(), 1, minutePerShovel), true);
            tipsClaimView.maxCountText.SetText(new StringParamLoc("{0}{1}", SpecType.Spade.ToIconString(), maxShovels), true);
            
            tipsClaimView.onClaimButtonClick -= () =>
            {
                OnClickClaimSpades(context, ownerInstanceId, tipsClaimView, false);
            };
            tipsClaimView.onClaimButtonClick += () =>
            {
                OnClickClaimSpades(context, ownerInstanceId, tipsClaimView, false);  
            };
            tipsClaimView.onClaimWithAdsButtonsClick -= () =>
            {
                OnClickClaimSpades(context, ownerInstanceId, tipsClaimView, true);
            };
            tipsClaimView.onClaimWithAdsButtonsClick += () =>
            {
                OnClickClaimSpades(context, ownerInstanceId, tipsClaimView, true);
            };
            
            tipsClaimView.Open();
        }
    }
}
