using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseRender; UIHouseRenderExt holds its logic.
    /// </summary>
    public partial class UIHouseRender : MonoBehaviour
    {
        public UIAnchor anchorRender;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        public void Render(string houseTemplateId, bool isShowUnit, House house) => UIHouseRenderExt.Render(game, gameView, this, houseTemplateId, isShowUnit, house);
    }
}
