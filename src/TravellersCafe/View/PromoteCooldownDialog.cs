using Miraren.TravellersCafe.AI;
using Miraren.UI;
using TMPro;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Offers to end the promote cooldown now for its cost or by watching an ad.
    /// </summary>
    public class PromoteCooldownDialog : UIOverlay
    {
        public TMP_Text descText;
        public UIButton iapButton;
        public SkyAssetSpriteRenderer portraitRndr;
        public TMP_Text titleText;
        public UIChest uiIapCost;
        public UIResource uiWatchAdsCost;
        public UIButton watchAdsButton;

        public GameLogicContext Context { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: they are made here, and the watch-ad and iap buttons run their click handlers
        /// as the prefab wires them.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            watchAdsButton.onClick.AddListener(OnWatchAdsButtonClick);
            iapButton.onClick.AddListener(OnIapButtonClick);
        }

        public void Initialize(GameLogicContext context)
        {
            Context = context;
            PromoteCooldownDialogController.OnInitialize(context, this);
        }

        public void OnUpdateFourFPS() => PromoteCooldownDialogController.OnUpdateFourFPS(Context, this);
        public void OnWatchAdsButtonClick() => PromoteCooldownDialogController.OnWatchAdsButtonClick(Context, this);
        public void OnIapButtonClick() => PromoteCooldownDialogController.OnIapButtonClick(Context, this);
    }
}
