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
    /// UIHouseDecorInfoIcon; UIHouseDecorInfoIconExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorInfoIcon : MonoBehaviour
    {
        BaseGameView gameView;
        public void OnInitialize(AdorableGarden.Model.BaseGame game, BaseGameView gameView, string decorTemplateId)
        {
            this.gameView = gameView;
            UIHouseDecorInfoIconExt.OnInitialize(game, gameView, this, decorTemplateId);
        }

    }
}
