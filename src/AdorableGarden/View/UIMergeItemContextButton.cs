using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One action button of the merge item description (claim, delete, evolve, reset cooldown, sell,
    /// unlock). The description view initializes it with the selected item; each kind's Ext holds its logic.
    /// </summary>
    public abstract partial class UIMergeItemContextButton : MonoBehaviour
    {
        protected HouseGame game;
        protected HouseGameView gameView;
        public MergeItem Item { get; private set; }
        public MergeBoard Board { get; private set; }

        public void Initialize(HouseGame game, HouseGameView gameView, MergeBoard board, MergeItem item)
        {
            this.game = game;
            this.gameView = gameView;
            Board = board;
            Item = item;
            OnInitialize();
        }

        public void OnClick() => OnClick(game, gameView);

        public void Unload() => OnUnload(game, gameView);

        /// <summary>
        /// Buttons without a running timer have nothing to refresh; the reset-cooldown button overrides it.
        /// </summary>
        public virtual void OnUpdateFourFPS(HouseGame game, HouseGameView gameView)
        {
        }

        protected abstract void OnInitialize();
        protected abstract void OnClick(HouseGame game, HouseGameView gameView);
        protected abstract void OnUnload(HouseGame game, HouseGameView gameView);
    }
}
