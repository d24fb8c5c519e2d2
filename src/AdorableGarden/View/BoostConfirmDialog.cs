/*
 * Confirmation overlay for a speed boost. Initialize stores the game and view and hands the boost
 * type, the gem cost and both button labels to BoostConfirmDialogExt. The ad button, the gem
 * button and OnClose forward there too.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Offers a lounge speed boost for an ad or for gems; closing sends the chosen BoostStatus.
    /// </summary>
    public partial class BoostConfirmDialog : UIOverlay
    {
        public enum BoostType
        {
            HarvestSpd,
            MvSpd,
            /// <summary>
            /// The extra names are aliases. HarvestSpdBoost and HarvestSpeed equal HarvestSpd (0);
            /// MvSpdBoost, MoveSpd and MovementSpeed equal MvSpd (1). Enum.Parse of any alias
            /// yields the same value, and comparisons cannot tell the aliases apart.
            /// </summary>
            HarvestSpdBoost = HarvestSpd,
            HarvestSpeed = HarvestSpd,
            MvSpdBoost = MvSpd,
            MoveSpd = MvSpd,
            MovementSpeed = MvSpd,
        }

        /// <summary>
        /// Sent as the claim state: dismissed, by ad or by gems.
        /// </summary>
        public enum BoostState
        {
            /// <summary>
            /// No member is 0, so default(BoostState), the starting value of an unassigned field,
            /// matches none of these names.
            /// </summary>
            None = -1,
            Claim = 1,
            PremiumClaim = 2,
        }

        public UICostButton adClaimButton;
        public UICostButton gemClaimButton;
        public UIUnitInfo unitInfo;
        public TMP_Text buffText;
        public TMP_Text timeText;
        public BoostType Type;
        public BoostState BoostStatus;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, BoostType boostType, LootChest gemCost, string adButtonText, string gemButtonText)
        {
            this.game = game;
            this.gameView = gameView;
            BoostConfirmDialogExt.Initialize(game, gameView, this, boostType, gemCost, adButtonText, gemButtonText);
        }

        public override void OnClose() => BoostConfirmDialogExt.OnClose(game, gameView, this);
        public void OnClaimButtonClick() => BoostConfirmDialogExt.OnClaimButtonClick(game, gameView, this);
        public void OnPremiumClaimButtonClick() => BoostConfirmDialogExt.OnPremiumClaimButtonClick(game, gameView, this);
    }
}
