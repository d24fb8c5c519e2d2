/*
 * Handles the legal screen's buttons. Two of them open the terms and privacy pages in the system
 * browser. The third builds the CCPA dialog from a bundled prefab and opens it on the overlay.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UILegalViewExt
    {
        public static void OnTermsButtonClick(GardenGame game, GardenGameView gameView, UILegalView legalView)
        {
            Application.OpenURL("https://www.studio.example/terms-of-service.html");
        }

        public static void OnPrivacyButtonClick(GardenGame game, GardenGameView gameView, UILegalView legalView)
        {
            Application.OpenURL("https://www.studio.example/privacy-policy.html");
        }

        public static void OnCcpaButtonClick(GardenGame game, GardenGameView gameView, UILegalView legalView)
        {
            // The dialog is initialized before Open, so its toggle already shows the saved opt-out
            // state when it appears.
            var assetRef = new SkyAssetPrefab(AssetLoadType.Bundled, "bundled/meta/settings/prefabs", "CCPADialog");
            var uiOverlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var ccpaDialog = uiOverlaySubView.Create<CCPADialog>(assetRef);
            ccpaDialog.Initialize(game, gameView);
            uiOverlaySubView.Open(ccpaDialog);
        }
    }
}
