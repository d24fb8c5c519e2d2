/*
 * A tap target for the star alpaca's game. It stores the game and its view, then hands every event
 * to SpecialGuestStarAlpacaButtonViewController, passing itself along. Initialize must run first,
 * because OnUpdate, OnUnload, OnButtonClick and SetReward read the stored Game and GameView.
 * SetReward returns the receiver a reward goes to. WaitForLootReceiveDone is a coroutine the
 * caller yields to wait until the loot has been received.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The star alpaca's treasure to tap in its game; found rewards fly to the receivers.
    /// </summary>
    public class SpecialGuestStarAlpacaButtonView : MonoBehaviour
    {
        public UIButton button;
        public SpecialGuestStarAlpacaItemReceiver[] itemReceivers;
        public LootGainSender lootSender;
        public UIProgressBar timerBar;
        public Color timerColor;
        public Color timerDangerColor;
        public Image timerFill;
        public TMP_Text timerText;

        public bool IsReceivingLoot { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        void Awake()
        {
            BlankPrefabParts.Add(this);
            // A Button is added to the UIButton's object only when it has none, so a prefab that
            // already carries one keeps it.
            if (button.GetComponent<Button>() == null)
                button.gameObject.AddComponent<Button>();
        }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestStarAlpacaButtonViewController.OnInitialize(game, gameView, this);
        }

        public void OnUpdate(float deltaTime) => SpecialGuestStarAlpacaButtonViewController.OnUpdate(Game, GameView, this, deltaTime);
        public void OnUnload() => SpecialGuestStarAlpacaButtonViewController.OnUnload(Game, GameView, this);
        public void OnButtonClick() => SpecialGuestStarAlpacaButtonViewController.OnButtonClick(Game, GameView, this);
        public SpecialGuestStarAlpacaItemReceiver SetReward(LootData.Chest rewardChest, int rewardIndex) => SpecialGuestStarAlpacaButtonViewController.SetReward(Game, GameView, this, rewardChest, rewardIndex);
        public IEnumerator WaitForLootReceiveDone() => SpecialGuestStarAlpacaButtonViewController.WaitForLootReceiveDone(this);
    }
}
