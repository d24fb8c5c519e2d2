using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Where a reward found in the star alpaca's game flies to and is shown.
    /// </summary>
    public class SpecialGuestStarAlpacaItemReceiver : MonoBehaviour
    {
        public UIAnchor anchorItem;
        public Animator anim;
        public LootGainReceiver lootReceiver;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestStarAlpacaItemReceiverController.OnInitialize(game, gameView, this, chest);
        }

        /// <summary>
        /// Takes the shown item off.
        /// </summary>
        public void Unload()
        {
            anchorItem?.Unload();
        }

        public void OnLootSendEnd() => SpecialGuestStarAlpacaItemReceiverController.OnLootSendEnd(this);
    }
}
