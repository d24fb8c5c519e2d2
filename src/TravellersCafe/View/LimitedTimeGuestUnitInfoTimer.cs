/*
 * Countdown for a limited time guest. Initialize stores the game and lets the controller set up
 * the panels from the chest and template id. The view keeps neither the chest nor the id, so every
 * OnUpdate must pass them again with the elapsed time.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The time left of a limited time guest.
    /// </summary>
    public class LimitedTimeGuestUnitInfoTimer : MonoBehaviour
    {
        public GameObject expiredPanel;
        public GameObject mainPanel;
        public GameObject timerPanel;
        public UITimer uiTimer;

        /// <summary>
        /// DateTimeOffset carries its own offset, so the end time compares correctly with times
        /// from other zones.
        /// </summary>
        public DateTimeOffset EndTime { get; set; }

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, LootData.Chest chest, string unitTemplateId)
        {
            Game = game;
            LimitedTimeGuestUnitInfoTimerController.OnInitialize(game, this, chest, unitTemplateId);
        }

        public void OnUpdate(LootData.Chest chest, string unitTemplateId, float deltaTime) => LimitedTimeGuestUnitInfoTimerController.OnUpdate(Game, this, chest, unitTemplateId, deltaTime);
    }
}
