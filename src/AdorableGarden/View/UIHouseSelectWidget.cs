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
    /// UIHouseSelectWidget; UIHouseSelectWidgetExt holds its logic.
    /// </summary>
    public partial class UIHouseSelectWidget : MonoBehaviour
    {
        HouseGameView gameView;
        public void Initialize(Model.HouseGame game, HouseGameView gameView, string houseTemplateId)
        {
            this.gameView = gameView;
            UIHouseSelectWidgetExt.Initialize(game, gameView, this, houseTemplateId);
        }

        public void OnSelectButtonClick(Model.HouseGame game) => UIHouseSelectWidgetExt.OnSelectButtonClick(game, gameView, this);
        public void OnOpen() => UIHouseSelectWidgetExt.OnOpen(this);
        public void OnClose() => UIHouseSelectWidgetExt.OnClose(this);
    }
}
