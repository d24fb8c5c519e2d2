/*
 * Runs the overlay that offers extra gardeners. Initialize stores the game and view and passes the
 * unit template id and count to GetExtraGardenersViewExt. Confirming and closing are forwarded
 * there as well. The outcome reaches the caller through the AcceptCallback and RejectCallback
 * fields.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Offers more gardeners of a kind for a cost; confirming runs AcceptCallback, closing otherwise
    /// runs RejectCallback.
    /// </summary>
    public class GetExtraGardenersView : UIOverlay
    {
        public UIUnitInfo unitInfo;
        public UICostButton costButton;
        public TMP_Text buttonText;
        /// <summary>
        /// Both callbacks are public fields the caller sets before the view is used. The Ext
        /// methods decide which of the two runs.
        /// </summary>
        public Action AcceptCallback;
        public Action RejectCallback;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string unitTemplateId, int unitCount)
        {
            this.game = game;
            this.gameView = gameView;
            GetExtraGardenersViewExt.Initialize(game, gameView, this, unitTemplateId, unitCount);
        }

        /// <summary>
        /// Unlike most overlays here, OnClose does its work in the Ext class. That keeps the
        /// close-time reject handling beside the confirm logic.
        /// </summary>
        public override void OnClose() => GetExtraGardenersViewExt.OnClose(game, gameView, this);
        public void OnConfirmButtonClick() => GetExtraGardenersViewExt.OnConfirmButtonClick(game, gameView, this);
    }
}
