using DG.Tweening;
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.Util.Config;
using System;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// MergeHudButtonExt holds its logic.
    /// </summary>
    public class MergeHudButton : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            MergeHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => MergeHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void UpdateAlerts() => MergeHudButtonExt.UpdateAlerts(game, gameView, this);
        public void OnButtonClick() => MergeHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
