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
        public RenderToUITargetAnchor anchorRender;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        /// <summary>
        /// Renders the house (or, with no house, the template's default decor) into anchorRender;
        /// gameObjectLevel renders the house's units too, not only its decor.
        /// </summary>
        public void Render(BaseGame game, BaseGameView gameView, string houseTemplateId, bool gameObjectLevel, House housePreset = null)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseRenderExt.Render(game, gameView, this, houseTemplateId, gameObjectLevel, housePreset);
        }

        public RenderTexture GetRenderTexture() => anchorRender.AddOrGetTarget().rawImage.texture as RenderTexture;

        public void Unload() => anchorRender.Unload();
    }
}
