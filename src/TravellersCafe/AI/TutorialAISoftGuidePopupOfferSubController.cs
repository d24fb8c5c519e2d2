/*
 * Force-shows the pending, unexpired popup offer when popups are enabled and no tutorial or
 * overlay is active. The offer must also be purchasable, have a popup controller, and not have
 * been force-shown within the last seven days. ExecuteTutorial pauses the AI, opens the overlay
 * through OpenPopupOverlayAndWaitForClose with isLastChance false, then reports the force-show
 * with the offer id. The static helper is shared with the last-chance offer guide.
 */
using System.Collections;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAISoftGuidePopupOfferSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "SoftGuidePopupOffer";
        
        public override bool IsTrigger(GameLogicContext context)
        {
            if (!ConfigUtil.IsOfferShowPopUps())
            {
                // Cannot show popups --> don't even check anything else
                return false;
            }
            
            if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial)
                && context.game.tutorialManager.curTutorial != "None")
            {
                return false;
            }
            
            if (UIOverlayController.instance.GetFrontOverlay() != null)
            {
                return false;
            }

            if (context.game.generalStoreManager.popupOffer == null)
            {
                return false;
            }

            if (context.game.generalStoreManager.popupOffer.IsExpired())
            {
                return false;
            }

            if (context.game.generalStoreManager.popupOffer.IsHasPurchasableOffer() == false)
            {
                return false;
            }

            // The pattern match also binds offerController, but only its type matters here; a null
            // or non-popup controller fails the check.
            if (!(SkyOfferController.GetControllerByOfferId(context.game.generalStoreManager.popupOffer.id) is
                SkyOfferPopupController offerController))
            {
                return false;
            }

            // The cooldown applies only when the last force-shown offer is this one; a different
            // offer id skips it. For example, if this offer was force-shown at day 0, it is
            // blocked until seven days' worth of seconds have passed, then allowed again.
            if (context.game.generalStoreManager.lastForceShowOfferId == context.game.generalStoreManager.popupOffer.id)
            {
                if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - context.game.generalStoreManager.lastForceShowAt < Constants.UNIX_TIME_SECOND_IN_DAY * 7)
                {
                    return false;
                }
            }

            return true;
        }

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        public override bool IsLogAnalytics()
        {
            return false;
        }

        /// <summary>
        /// Of the five guides here, only this one overrides IsSaveLock, and it reports false.
        /// </summary>
        public override bool IsSaveLock()
        {
            return false;
        }

        protected override string GetNextTutorialId()
        {
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            context.ai.IncPauseLock(TUTORIAL_ID);

            SkyDebug.Log($"[{nameof(TutorialAISoftGuideOfferLastChanceSubController)}].{nameof(ExecuteTutorial)} Start to show last chance offer");

            yield return OpenPopupOverlayAndWaitForClose(context, false);

            // Called after the overlay closes, with the current popup offer id. The cooldown in
            // IsTrigger compares this manager's lastForceShowOfferId and lastForceShowAt.
            SpecialOffersAISubControllerExtension.OnForceShowPopup(context.game, context.game.generalStoreManager.popupOffer.id);

            context.ai.DecPauseLock(TUTORIAL_ID);
        }

        public override void OnDone(GameLogicContext context)
        {
        }
        
        /// <summary>
        /// Opens the offer overlay for the store manager's current popupOffer and polls its isOpen
        /// flag once per frame until it is false.
        /// </summary>
        public static IEnumerator OpenPopupOverlayAndWaitForClose(GameLogicContext context, bool isLastChance)
        {
            var overlay = SkyOfferPopupOverlayController.OpenOverlay(context.game, context.view, 
                context.game.generalStoreManager.popupOffer, isLastChance);
            if (overlay != null)
            {
                while (overlay.isOpen)
                {
                    yield return null;
                }
            }
            else
            {
                // A null overlay is logged and the coroutine ends at once, so the caller goes on
                // to release its pause lock instead of waiting.
                SkyDebug.LogError($"[{nameof(TutorialAISoftGuideOfferLastChanceSubController)}].{nameof(OpenPopupOverlayAndWaitForClose)} Failed to find offer controller");
            }
        }
    }
}
