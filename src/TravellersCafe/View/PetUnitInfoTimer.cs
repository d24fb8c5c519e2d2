using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class PetUnitInfoTimer : MonoBehaviour
    {
        public CoreGame Game { get; private set; }

        public void OnInitialize(CoreGame game, LootData.Chest chest, string unitTemplateId)
        {
            Game = game;
            PetUnitInfoTimerController.OnInitialize(game, this, chest, unitTemplateId);
        }

        public void OnUpdate(LootData.Chest chest, string unitTemplateId, float deltaTime) => PetUnitInfoTimerController.OnUpdate(Game, this, chest, unitTemplateId, deltaTime);
    }
}
