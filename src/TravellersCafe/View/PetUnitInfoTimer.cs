/*
 * Shows how long a pet that stays for a while has left, with the work done in
 * PetUnitInfoTimerController. Initialize stores the game and must come first, because OnUpdate
 * passes the stored game on. The chest and template id are given again on every update rather than
 * kept.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The time left of a pet that stays for a while.
    /// </summary>
    public class PetUnitInfoTimer : MonoBehaviour
    {
        public GameObject expiredPanel;
        public GameObject mainPanel;
        public GameObject timerPanel;
        public UITimer uiTimer;

        public DateTimeOffset EndTime { get; set; }

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, LootData.Chest chest, string unitTemplateId)
        {
            Game = game;
            PetUnitInfoTimerController.OnInitialize(game, this, chest, unitTemplateId);
        }

        public void OnUpdate(LootData.Chest chest, string unitTemplateId, float deltaTime) => PetUnitInfoTimerController.OnUpdate(Game, this, chest, unitTemplateId, deltaTime);
    }
}
