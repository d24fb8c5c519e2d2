/*
 * Shows the windmill's flour tips dialog, either from a click on the windmill decor or from a
 * direct call to OpenWindmillTipsDialog. The dialog is filled from game state: the windmill's
 * current decor thumbnail, the flour waiting to be collected against its capacity, the production
 * rate and the boosted amount offered for watching an ad. Its two buttons lead to static callbacks
 * that report the claim to the view and close the dialog, either directly or after a successful
 * ad.
 */
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using I2.Loc;
using Miraren.Numeric;
using UnityEngine;


namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorBakeryWindmillClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var data = eventData as ViewEventDecorClickedData;
            OpenWindmillTipsDialog(context, data.decorSlot.templateId);
        }

        static SkyAssetPrefab GetTipsClaimView()
        {
            return new SkyAssetPrefab(AssetLoadType.Addressable, "bakery/windmilltips/prefabs", "BakeryWindmillTipsClaimView");
        }

        /// <summary>
        /// The given slot id decides which slot the claim is reported for. The thumbnail always
        /// comes from the windmill slot named in the core settings.
        /// </summary>
        public static void OpenWindmillTipsDialog(GameLogicContext context, string decorSlotId)
        {
            var decorSlot = context.game.GetDecorSlot(decorSlotId);
            var currTips = context.game.GetTotalTips(SpecType.Flour);
            BakeryWindmillTipsClaimView tipsClaimView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<BakeryWindmillTipsClaimView>(GetTipsClaimView());
            var coreGameSetting = CoreGameSettings.GetSettings();
            var windmillDecorSlotId = coreGameSetting.bakeryWindmillDecorSlotId;
            // If the windmill slot's current decor id has no decor data, the method returns before
            // the dialog is filled or opened.
            var currDecorData = DecorData.GetDecorById(context.game.GetDecorSlot(windmillDecorSlotId).curDecorId);
            if(currDecorData == null)
            {
                return;
            }

            tipsClaimView.anchorWindmill.SetPrefab(currDecorData.decorThumbnailPrefab);
            tipsClaimView.anchorWindmill.AddChild();

            tipsClaimView.uiResource.SetResource(SpecType.Flour);
            tipsClaimView.uiResource.SetCount(currTips);

            // Capacity is rounded to a whole number, so the bar and the max label show the same
            // integer; the bar starts at 0.
            long maxCount = context.game.CountPerkValue(SpecType.TipsCapacity).RoundToLong();
            tipsClaimView.capacityBar.UpdateMaxValue(0, maxCount);
            tipsClaimView.capacityBar.UpdateValue(0, currTips);
            var prodRate = context.game.CountPerkValue(SpecType.TipsProducing);
            tipsClaimView.prodRateText.SetText(
                new StringParamLoc(ScriptLocalization.SpecTypeBonus.ProductionPerMinute, SpecType.Flour.ToIconString(), prodRate.RoundToInt()));
            tipsClaimView.maxCountText.SetText($"{SpecType.Flour.ToIconString()}{maxCount}");

            // The ad multiplier is the perk bonus for flour tips ads added to the base multiplier
            // from the settings, shown with one decimal. For example, a perk of 0.5 on a base of 2
            // reads 2.5.
            var watchAdRatio = context.game.CountPerkValue(SpecType.WatchAdMul, SkyAdsCategory.TipsFlour.ToString())
                + coreGameSetting.flourTipsMulOnAds;
            tipsClaimView.claimWithAdsButton?.buttonText?.SetText(
                new StringParamLoc(ScriptLocalization.Common.ItemMultiply, ScriptLocalization.Bakery.Flour, $"{(float)watchAdRatio:F1}"));
            // The ad cost on the button comes from a watch-ad chest built for the flour tips
            // category.
            tipsClaimView.uiAdsCost.SetChest(context.game, context.view, LootData.Chest.ChestWatchAd(SkyAdsCategory.TipsFlour), null);

            // Each lambda captures this call's slot and dialog, so its callback acts on the dialog
            // it was attached to.
            tipsClaimView.onClaimButtonClick -= () => { OnClaimTips(context, decorSlot, tipsClaimView); };
            tipsClaimView.onClaimButtonClick += () => { OnClaimTips(context, decorSlot, tipsClaimView); };
            tipsClaimView.onClaimWithAdsButtonsClick -= () => { OnClaimTipsWithAds(context, decorSlot, tipsClaimView); };
            tipsClaimView.onClaimWithAdsButtonsClick += () => { OnClaimTipsWithAds(context, decorSlot, tipsClaimView); };
            tipsClaimView.Open();
        }

        static void OnClaimTips(GameLogicContext context, DecorSlot decorSlot, BakeryWindmillTipsClaimView claimView)
        {
            context.view.OnViewEventDecorTipsClaimed(decorSlot);
            claimView.Close();
        }

        /// <summary>
        /// A failed ad claims nothing and leaves the dialog open, so the plain claim button is
        /// still available.
        /// </summary>
        static void OnClaimTipsWithAds(GameLogicContext context, DecorSlot decorSlot, BakeryWindmillTipsClaimView claimView)
        {
            context.ai.WatchAd("BonusTips_Bakery_Flour", SkyAdsCategory.TipsFlour, delegate(bool isSuccess)
            {
                if (isSuccess)
                {
                    // This is the same report as the plain claim apart from the true argument.
                    context.view.OnViewEventDecorTipsClaimed(decorSlot, true);
                    claimView?.Close();
                }
            });
        }
    }
}
