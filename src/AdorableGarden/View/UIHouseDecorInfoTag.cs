/*
 * Shows a decor's tags using tag objects drawn from tagPool. OnInitialize stores the game and
 * view, and SetTags passes a HouseDecorTags value to UIHouseDecorInfoTagExt.
 */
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
    /// UIHouseDecorInfoTag; UIHouseDecorInfoTagExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorInfoTag : MonoBehaviour
    {
        public UIObjectPool tagPool;
        /// <summary>
        /// DecorTemplateId is not set anywhere in this class, so GetHouseDecorTemplate depends on a
        /// caller setting it first.
        /// </summary>
        public string DecorTemplateId { get; set; }
        BaseGame game;
        BaseGameView gameView;
        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseDecorInfoTagExt.OnInitialize(game, gameView, this);
        }

        public void SetTags(HouseDecorTags tags) => UIHouseDecorInfoTagExt.SetTags(game, gameView, this, tags);

        public HouseDecorTemplate GetHouseDecorTemplate() => HouseDecorTemplate.GetById(DecorTemplateId);
    }
}
