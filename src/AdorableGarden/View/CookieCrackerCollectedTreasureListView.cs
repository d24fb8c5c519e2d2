/*
 * Builds and reveals the treasure slots of a round through
 * CookieCrackerCollectedTreasureListViewExt. Initialize takes the found and hidden treasures, and
 * RegisterTreasure returns the slot view for a treasure. RevealTreasure works from the board's
 * treasure view, while RevealTreasureInstant works from the treasure data alone. Slot views come
 * from collectedTreasureViewPool and reveal effects from revealVfxPool.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The row of treasure slots of a round, filled in the order the treasures are found.
    /// </summary>
    public class CookieCrackerCollectedTreasureListView : MonoBehaviour
    {
        public UIObjectPool collectedTreasureViewPool;
        public GameObjectPool revealVfxPool;
        /// <summary>
        /// These auto-properties hold 0 and null until something assigns them.
        /// </summary>
        public int LastRevealedIndex { get; set; }
        public List<CookieCrackerCollectedTreasureView> CollectedTreasureViews { get; set; }
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, List<CookieCrackerTreasure> foundTreasures, List<CookieCrackerTreasure> hiddenTreasures)
        {
            this.game = game;
            this.gameView = gameView;
            CookieCrackerCollectedTreasureListViewExt.Initialize(game, gameView, this, foundTreasures, hiddenTreasures);
        }

        /// <summary>
        /// Needs no game or view, so only this list view is passed on.
        /// </summary>
        public CookieCrackerCollectedTreasureView RegisterTreasure(CookieCrackerTreasure treasure) => CookieCrackerCollectedTreasureListViewExt.RegisterTreasure(this, treasure);
        public void RevealTreasure(CookieCrackerTreasureView treasureView, CookieCrackerCollectedTreasureView collectedView) => CookieCrackerCollectedTreasureListViewExt.RevealTreasure(game, gameView, this, treasureView, collectedView);
        public void RevealTreasureInstant(CookieCrackerCollectedTreasureView collectedView, CookieCrackerTreasure treasure) => CookieCrackerCollectedTreasureListViewExt.RevealTreasureInstant(game, gameView, this, collectedView, treasure);
    }
}
