/*
 * A dialog for claiming everything from a treasure map. It keeps the logic context, lets
 * TreasureHuntClaimAllDialogController fill the chest pool and cost from the map, and forwards
 * both button clicks with that context.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Claims all the loot a fully dug treasure map revealed, for its cost.
    /// </summary>
    public partial class TreasureHuntClaimAllDialog : UIOverlay
    {
        public UIObjectPool itemChestPool;
        public UIChest uiCost;
        public UIButton claimButton;
        public UIButton cancelButton;

        /// <summary>
        /// Set in Initialize before the controller runs, so the click forwards have it.
        /// </summary>
        public GameLogicContext Context { get; set; }

        public void Initialize(GameLogicContext context, TreasureHuntMap map)
        {
            Context = context;
            TreasureHuntClaimAllDialogController.Initialize(context, this, map);
        }

        public void OnClaimButtonClick() => TreasureHuntClaimAllDialogController.OnClaimButtonClick(Context, this);
        public void OnCancelButtonClick() => TreasureHuntClaimAllDialogController.OnCancelButtonClick(Context, this);
    }
}
