/*
 * Dialog that offers more digs. Initialize records the gem cost and passes the treasure lists, the
 * dig counts for the ad and gem offers, and the cost to CookieCrackerMissedTreasuresDialogExt.
 * Closing, both offer buttons and continuing also forward there.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shown when the digs run out: lists the found treasures and offers more digs for an ad or gems.
    /// </summary>
    public partial class CookieCrackerMissedTreasuresDialog : UIOverlay
    {
        public CookieCrackerCollectedTreasureListView treasureListView;
        public Button cancelButton;
        public UICostButton adsButton;
        public UICostButton gemsButton;
        /// <summary>
        /// Callbacks for other code to assign; nothing in this class invokes them itself.
        /// </summary>
        public System.Action onCancel;
        public System.Action onWatchAdsButtonClick;
        public System.Action onUseGemsButtonClick;
        public bool IsContinue { get; set; }
        /// <summary>
        /// Only this class can set GemsCost, and Initialize sets it before the Ext call, so the Ext
        /// code can already read it from the dialog.
        /// </summary>
        public LootChest GemsCost { get; private set; }
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, List<CookieCrackerTreasure> foundTreasures, List<CookieCrackerTreasure> hiddenTreasures,
            int adsMovesCount, int gemsMovesCount, LootChest gemsCost)
        {
            this.game = game;
            this.gameView = gameView;
            GemsCost = gemsCost;
            CookieCrackerMissedTreasuresDialogExt.OnInitialize(game, gameView, this, foundTreasures, hiddenTreasures, adsMovesCount, gemsMovesCount, gemsCost);
        }

        public override void OnClose() => CookieCrackerMissedTreasuresDialogExt.OnClose(game, gameView, this);
        public void OnWatchAdsButtonClick() => CookieCrackerMissedTreasuresDialogExt.OnWatchAdsButtonClick(game, gameView, this);
        public void OnUseGemsButtonClick() => CookieCrackerMissedTreasuresDialogExt.OnUseGemsButtonClick(game, gameView, this);
        /// <summary>
        /// Unlike the other entry points, this one passes only the dialog, not the game or view.
        /// </summary>
        public void OnContinue() => CookieCrackerMissedTreasuresDialogExt.OnContinue(this);
    }
}
