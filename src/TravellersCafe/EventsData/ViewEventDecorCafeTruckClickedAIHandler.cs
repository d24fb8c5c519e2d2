/*
 * Handles a tap on the cafe truck decor by opening a tips claim overlay. The overlay is filled
 * with the ProductionAndTips total, the perk-based capacity and per-minute rate, and the ad
 * multiplier, then opened. A plain claim passes the slot to the view's tips-claimed event and
 * closes the overlay. An ad claim locks both buttons and waits for the ad result, then either
 * claims with the viewed flag set or unlocks the buttons again.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorCafeTruckClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(AI.GameLogicContext context, EventData eventData)
        {
            // The data arrives typed as EventData; it is ViewEventDecorClickedData because the
            // decor table routes the CafeTruckDecorSlotData template id here.
            ViewEventDecorClickedData data = eventData as ViewEventDecorClickedData;

            context.game.GetRoomByDecorSlot(data.decorSlot.templateId);
            var tips = context.game.GetTotalTips(SpecType.ProductionAndTips);

            // OpenTruckTipsDialog is public and static; the tap only supplies the clicked slot.
            OpenTruckTipsDialog(context, data.decorSlot);
        }

        private static SkyAssetPrefab GetTipsClaimView()
        {
            return new SkyAssetPrefab(AssetLoadType.Addressables, "cafe/tips/prefabs", "CafeTipsClaimView");
        }

        /// <summary>
        /// The decor shown comes from the slot named by cafeTruckDecorSlotId in the settings, not
        /// from decorSlot. decorSlot is passed on to the claim callbacks.
        /// </summary>
        public static void OpenTruckTipsDialog(AI.GameLogicContext context, DecorSlot decorSlot)
        {
	        context.game.GetRoomByDecorSlot(decorSlot.templateId);
            long tips = context.game.GetTotalTips(SpecType.ProductionAndTips);

            var cafeSettings = CoreGameSettings.GetSettings();
	        string curDecorId = context.game.GetDecorSlot(cafeSettings.cafeTruckDecorSlotId).curDecorId;
            var cafeTruckData = DecorData.GetDecorById(curDecorId);
            // If no decor data exists for the truck's current decor id, no overlay is created and
            // nothing is shown.
            if (cafeTruckData == null)
            {
                return;
            }

            var tipsClaimView = UIOverlayController.instance.CreateOverlay<CafeTipsClaimView>(GetTipsClaimView());
            tipsClaimView.uiAdsCost.SetChest(context.game, context.view, LootData.Chest.ChestWatchAd(Ads.SkyAdsCategory.CafeTips));
            tipsClaimView.uiResource.SetResource(SpecType.ProductionAndTips);
            tipsClaimView.uiResource.SetCount(tips);
            tipsClaimView.anchorThumbnail.SetPrefab(cafeTruckData.decorThumbnailPrefab);
            tipsClaimView.anchorThumbnail.AddChild();

            // Capacity is the ProduceRateLimitFlat perk rounded to a long. The bar spans 0 to
            // capacity and is filled to the current tips; for example, capacity 500 with 120 tips
            // shows 120 of 500.
            var capacity = context.game.CountPerkValue(SpecType.ProduceRateLimitFlat).RoundToLong();
            tipsClaimView.capacityBar.UpdateMaxValue(0, capacity);
            tipsClaimView.capacityBar.UpdateValue(0, tips);

            var tipGainedPerMinute = context.game.CountPerkValue(SpecType.ProduceRateFlat);

            tipsClaimView.prodRateText.SetText(
	            new StringParamLoc(ScriptLocalization.SpecTypeBonus.ProductionPerMinute, SpecType.ProductionAndTips.ToIconString(), tipGainedPerMinute.RoundToInt()));
            tipsClaimView.maxCountText.SetText(
	            new StringParamLoc("{0}{1}", SpecType.ProductionAndTips.ToIconString(), capacity));

            // The multiplier is the CafeTips ad-watch perk plus the settings bonus, floored for
            // the button label. For example, a perk of 1.5 plus a bonus of 2 gives 3.5, which is
            // shown as 3.
            Numeric.SkyNum multiply = context.game.CountPerkValue(SpecType.MultiplyItemByAdsWatch, Ads.SkyAdsCategory.CafeTips.ToString()) + cafeSettings.acornTipsMulOnAds;
            tipsClaimView.claimWithAdsButton.buttonText.SetText(new StringParamLoc(ScriptLocalization.Common.ItemMultiply,
                ScriptLocalization.Cafe.Tips, multiply.FloorToInt()));

            tipsClaimView.Open();

            tipsClaimView.onClaimButtonClick -= () => { OnClaimTips(context, decorSlot, tipsClaimView); };
            tipsClaimView.onClaimButtonClick += () => { OnClaimTips(context, decorSlot, tipsClaimView); };

            tipsClaimView.onClaimWithAdsButtonsClick -= () => { OnClaimTipsWithAds(context, decorSlot, tipsClaimView); };
            tipsClaimView.onClaimWithAdsButtonsClick += () => { OnClaimTipsWithAds(context, decorSlot, tipsClaimView); };
        }

        /// <summary>
        /// Plain claim: the view handles the tips claim for the slot, then the overlay closes.
        /// </summary>
        private static void OnClaimTips(AI.GameLogicContext context, DecorSlot decorSlot, CafeTipsClaimView claimView)
        {
            context.view.OnViewEventDecorTipsClaimed(decorSlot);
            claimView.Close();
        }

        private static void OnClaimTipsWithAds(AI.GameLogicContext context, DecorSlot decorSlot, CafeTipsClaimView claimView)
        {
            // Both buttons stay locked while the ad plays, so neither claim path can start again
            // before the result comes back.
            claimView.claimButton.buttonState = UI.ButtonState.Locked;
            claimView.claimWithAdsButton.buttonState = UI.ButtonState.Locked;

            // The callback gets whether the ad was viewed. If it was, the claim goes through with
            // that flag; if not, both buttons return to Normal so the player can try again or
            // claim plainly. claimView is null-checked on both branches.
            context.ai.WatchAd("BonusTips_Cafe_Acorn", Ads.SkyAdsCategory.CafeTips, (bool isViewed) =>
            {
                if (isViewed)
                {
                    context.view.OnViewEventDecorTipsClaimed(decorSlot, isViewed);
                    claimView?.Close();
                }
                else
                {
                    if (claimView != null)
                    {
                        claimView.claimButton.buttonState = UI.ButtonState.Normal;
                        claimView.claimWithAdsButton.buttonState = UI.ButtonState.Normal;
                    }
                }
            });
        }
    }
}
