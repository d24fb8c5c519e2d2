/*
 * Shows the pending popup offer one last time after it has expired, if it still has something to
 * buy and its offer controller asks for a final popup. ExecuteTutorial pauses the AI and reuses
 * the popup guide's OpenPopupOverlayAndWaitForClose with isLastChance set to true. It then reports
 * the dismissal before releasing the pause.
 */
using System.Collections;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAISoftGuideOfferLastChanceSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "SoftGuideOfferLastChance";

        public override bool IsTrigger(GameLogicContext context)
        {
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

            // This is the opposite of the popup offer guide, which needs an unexpired offer, so at
            // most one of the two can pass for the same offer.
            if (!context.game.generalStoreManager.popupOffer.IsExpired())
            {
                return false;
            }

            if (context.game.generalStoreManager.popupOffer.IsHasPurchasableOffer() == false)
            {
                return false;
            }

            // Only condition when we need to show last chance offer
            if (!(SkyOfferController.GetControllerByOfferId(context.game.generalStoreManager.popupOffer.id) is
                SkyOfferPopupController offerController))
            {
                return false;
            }

            // The final-popup decision belongs to the offer controller; only popup-type
            // controllers reach this check, since the pattern match above fails for any other type
            // or for null.
            if (!offerController.IsShowFinalPopupToClear(context.game))
            {
                return false;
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

        protected override string GetNextTutorialId()
        {
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            context.ai.IncPauseLock(TUTORIAL_ID);

            SkyDebug.LogWarning($"[{nameof(TutorialAISoftGuideOfferLastChanceSubController)}].{nameof(ExecuteTutorial)} Start to show last chance offer");

            // Passes isLastChance as true to the shared overlay helper, which returns once the
            // overlay closes, or at once if none opened.
            yield return TutorialAISoftGuidePopupOfferSubController.OpenPopupOverlayAndWaitForClose(context, true);

            // To prevent the last chance offer from being shown again once finished - should wait till backend is refreshed
            SpecialOffersAISubControllerExtension.OnLastChanceOfferDismissed(context.game);

            context.ai.DecPauseLock(TUTORIAL_ID);
        }

        public override void OnDone(GameLogicContext context)
        {
        }
    }
}
