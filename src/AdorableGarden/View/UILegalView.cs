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

        /// <summary>
        /// A blank prefab has no parts: the terms, privacy and CCPA buttons are blank children running their clicks.
        /// </summary>
        void Awake()
        {
            GardenView.Part<UnityEngine.UI.Button>(transform, "TermsButton").onClick.AddListener(OnTermsButtonClick);
            GardenView.Part<UnityEngine.UI.Button>(transform, "PrivacyButton").onClick.AddListener(OnPrivacyButtonClick);
            GardenView.Part<UnityEngine.UI.Button>(transform, "CcpaButton").onClick.AddListener(OnCcpaButtonClick);
        }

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
