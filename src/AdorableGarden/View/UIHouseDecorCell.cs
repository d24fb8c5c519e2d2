using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseDecorCell; UIHouseDecorCellExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorCell : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory, string templateId, long instanceId)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseDecorCellExt.Initialize(game, gameView, this, houseCategory, templateId, instanceId);
        }

        public void Refresh() => UIHouseDecorCellExt.Refresh(game, gameView, this);
        public void UpdateAlert() => UIHouseDecorCellExt.UpdateAlert(game, gameView, this);
    }
}
