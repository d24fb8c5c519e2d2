/*
 * Handles the legal links panel. The terms and privacy buttons open fixed web pages through the
 * platform's URL opener. The CCPA button creates the CCPA dialog overlay from the view's prefab,
 * initializes it with the game view and opens it.
 */
using I2.Loc;

namespace Miraren.TravellersCafe.View
{
    public static class UILegalViewController
    {
        public static void OnTermsButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, UILegalView legalView)
        {
            UnityEngine.Application.OpenURL("https://www.studio.example/terms-of-service.html");
        }

        public static void OnPrivacyButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, UILegalView legalView)
        {
            UnityEngine.Application.OpenURL("https://www.studio.example/privacy-policy.html");
        }

        public static void OnCcpaButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, UILegalView legalView)
        {
            var overlay = UIOverlayController.instance.CreateOverlay<CCPADialog>(legalView.ccpaDialogPrefab);
            overlay.Initialize(gameView);
            overlay.Open();
        }
    }

}
