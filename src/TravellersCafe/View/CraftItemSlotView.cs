using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class CraftItemSlotView : MonoBehaviour
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView, string decorSlotId, int slotIndex, bool isInitializedBefore)
        {
            Game = game;
            GameView = gameView;
            CraftItemSlotViewController.OnInitialize(game, gameView, this, decorSlotId, slotIndex, isInitializedBefore);
        }

        public void OnUpdate10FPS() => CraftItemSlotViewController.OnUpdate10FPS(Game, GameView, this);
        public void OnItemButtonClicked() => CraftItemSlotViewController.OnItemButtonClicked(Game, GameView, this);
        public void OnSpeedUpButtonClicked() => CraftItemSlotViewController.OnSpeedUpButtonClicked(Game, GameView, this);
        public void OnCollectButtonClicked() => CraftItemSlotViewController.OnCollectButtonClicked(Game, GameView, this);
        public void OnAddSlotButtonClicked() => CraftItemSlotViewController.OnAddSlotButtonClicked(Game, GameView, this);
    }
}
