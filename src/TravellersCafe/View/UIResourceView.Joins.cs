/*
 * Links the resource counter to UIResourceViewController. Initialize stores the game and view, and
 * later calls pass them along with the counter. Destroying the object runs Unload, so the
 * controller's unload happens even when nothing else calls it.
 */
using System;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Joins UIResourceViewController to the counter.
    /// </summary>
    public partial class UIResourceView
    {
        public LootGainReceiver lootGainReceiver;

        CoreGame game;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            this.game = game;
            GameView = gameView;
            UIResourceViewController.OnInitialize(game, gameView, this);
        }

        public void Unload() => UIResourceViewController.OnUnload(this);

        void OnDestroy() => Unload();

        public void OnLootReceived(int gainCount) => UIResourceViewController.OnLootReceived(this, gainCount);

        /// <summary>
        /// A null endCount is passed on as is.
        /// </summary>
        public void OnLootReceiveEnd(long? endCount) => UIResourceViewController.OnLootReceiveEnd(this, endCount);

        /// <summary>
        /// createdAt: the event's creation time in Unix milliseconds.
        /// </summary>
        public UIResource UpdateResource(long resourceCount, long createdAt) =>
            UIResourceViewController.UpdateResource(game, GameView, this, resourceCount, DateTimeOffset.FromUnixTimeMilliseconds(createdAt));

        public StoreOverlay OnStoreOpenButtonClick() => UIResourceViewController.OnStoreOpenButtonClick(game, GameView, this);
    }
}
