/*
 * Holds one gacha reward cell: Initialize stores the game and game view, then hands the cell, its
 * index and chest to GachaRewardCellViewController to fill in.
 */
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.Gacha
{
    /// <summary>
    /// One possible reward of a gacha event, marked once it has been won.
    /// </summary>
    public class GachaRewardCellView : MonoBehaviour
    {
        public UIChest uiChest;
        public GameObject unlockedIcon;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, int index, LootData.Chest chest)
        {
            Game = game;
            GameView = gameView;
            OnInitialize(index, chest);
        }

        /// <summary>
        /// Reuses the stored Game and GameView, which stay null if this runs before Initialize.
        /// </summary>
        public void OnInitialize(int index, LootData.Chest chest) => GachaRewardCellViewController.OnInitialize(Game, GameView, this, index, chest);
    }
}
