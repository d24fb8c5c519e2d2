using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The legal page: terms, privacy and the CCPA opt-out (UILegalViewExt).
    /// </summary>
    public class UILegalView : UIOverlay
    {
        public SkyAssetPrefab ccpaDialogPrefab;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        public void OnTermsButtonClick() => UILegalViewExt.OnTermsButtonClick(game, gameView, this);

        public void OnPrivacyButtonClick() => UILegalViewExt.OnPrivacyButtonClick(game, gameView, this);

        public void OnCcpaButtonClick() => UILegalViewExt.OnCcpaButtonClick(game, gameView, this);
    }
}
