/*
 * Fills the promote cooldown dialog and handles its two buttons: OnInitialize picks the portrait,
 * description and which of the watch-ad and IAP buttons to show, and each click handler either
 * plays an ad or asks to confirm a purchase, then on success sends the matching view event and
 * closes the dialog.
 */
using Miraren.BattlePop;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;
using I2.Loc;
using Miraren.Ads;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    public static class PromoteCooldownDialogController
    {
        public static void OnInitialize(GameLogicContext context, PromoteCooldownDialog dialog)
        {
            CoreGameSettings staticSettings = CoreGameSettings.GetSettings();
            string promoterId = staticSettings.staffPromoterTemplateId;
            // The portrait comes from the recruited promoter's skin; if the promoter is not
            // recruited or any step of that chain gives null, the unit's own portrait is used.
            SkyAssetSprite portrait = SkinData.GetSkinDataById(context.game.staffManager.Get(promoterId)?.skinId)?.portraitSprite;
            if (portrait == null)
            {
                portrait = (UnitData.GetUnitById(promoterId) as StaffUnitData).portraitSprite;
            }
            dialog.portraitRndr.SetAndUpdateSprite(portrait);

            dialog.titleText.SetText(ScriptLocalization.Promote.CooldownTitle);
            
            // With an energy limit the description also carries the value of
            // GetAutoPromoteMaxBonusEnergy besides the auto-promote seconds.
            if (ConfigUtil.GetMaxPromoteEnergy() > 0)
            {
                dialog.descText.SetText(new StringParamLoc(ScriptLocalization.Promote.CooldownDescEnergy, 
                    staticSettings.watchAdAutoPromoteSec,
                    AI.PromoteSubControllerExtension.GetAutoPromoteMaxBonusEnergy(context.game)));
            }
            else
            {
                dialog.descText.SetText(new StringParamLoc(ScriptLocalization.Promote.CooldownDesc, 
                    staticSettings.watchAdAutoPromoteSec));
            }            

            {
                dialog.uiWatchAdsCost.Initialize(context.game,context.view,LootData.Chest.ChestWatchAd(SkyAdsCategory.GetBuffProduction));
                // A max count of zero or less means ads are not capped and the button always
                // shows; otherwise it shows only while some uses remain.
                if (context.game.GetAdsAutoPromoteMaxCount() <= 0)
                {
                    dialog.watchAdsButton.gameObject.SetActive(true);
                }
                else
                {
                    int remainCount = context.game.GetAdsAutoPromoteCount();
                    dialog.watchAdsButton.gameObject.SetActive(remainCount > 0);
                }
            }
            
            //Handle iap cd
            if (ConfigUtil.IsShowIAPAutoPromote())
            {
                dialog.iapButton.gameObject.SetActive(true);
                dialog.uiIapCost.Initialize(context.game, context.view, context.game.GetIAPAutoPromoteCost());
            }
            else
            {
                dialog.iapButton.gameObject.SetActive(false);
            }
        }

        public static void OnUpdateFourFPS(GameLogicContext context, PromoteCooldownDialog dialog)
        {
        }

        public static void OnWatchAdsButtonClick(GameLogicContext context, PromoteCooldownDialog dialog)
        {
            // The same cap is re-checked on click, showing a try-again text instead of playing an
            // ad once uses run out.
            if (context.game.GetAdsAutoPromoteMaxCount() > 0 && context.game.GetAdsAutoPromoteCount() <= 0)
            {
                UIUtil.AddFloatingText(ScriptLocalization.Common.TryAgain, 1.5f, 1f,
                    dialog.watchAdsButton.transform.position);
                return;
            }

            // The event data is taken before the ad starts; the result arrives through the
            // callback, which sends the event and closes the dialog on success or floats a
            // try-later text on failure.
            var iapData = EventDataPool.instance.GetViewEventStaffWatchAdToPromoteData();
            context.ai.WatchAd("Staff_Cafe_Oliver",SkyAdsCategory.GetBuffProduction, (bool success) =>
            {
                if (success)
                {
                    context.view?.OnViewEventStaffWatchAdToPromote(iapData);
                    dialog?.Close();
                }
                else
                {
                    UIUtil.AddFloatingText(ScriptLocalization.Error.TryLater, 1.5f, 1f);
                }
            });
        }

        public static void OnIapButtonClick(GameLogicContext context, PromoteCooldownDialog dialog)
        {
            LootData.Chest chest = context.game.GetIAPAutoPromoteCost();
            bool isHaveEnough = context.game.IsHaveEnough(chest);
            
            // An affordable cost asks for confirmation with the cost shown, and only the yes
            // answer closes the dialog and sends the purchase event; otherwise the store opens for
            // the missing chest.
            if (isHaveEnough)
            {
                MonoBehaviourSingleton<PopupMessageManager>.instance.PopupMessage(
                    ScriptLocalization.Promote.AutoPromoteAction,
                    ScriptLocalization.Common.AreYouSure,
                    isYesNo: true,
                    cancelLoc: ScriptLocalization.Word.Cancel,
                    chest1: chest,
                    OnYesCallback: () =>
                    {
                        dialog?.Close();
                        ViewEventStaffIAPToPromoteData viewEventData = EventDataPool.instance.GetViewEventStaffIAPToPromoteData();
                        context.view.OnViewEventStaffIAPToPromote(viewEventData);
                    });
            }
            else
            {
                StoreOverlay.OpenStoreByChestWhenNotEnough(context.game,context.view, chest);               
            }
        }
    }
}
