/*
 * A button tied to one item template id. Initialize stores the game, view and template id. A click
 * passes this button to UIMergeItemInfoButtonExt, which can read TemplateId from it.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemInfoButtonExt holds its logic.
    /// </summary>
    public class UIMergeItemInfoButton : MonoBehaviour
    {
        /// <summary>
        /// Publicly settable, so Initialize is not the only place that can change it.
        /// </summary>
        public string TemplateId { get; set; }

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string templateId)
        {
            this.game = game;
            this.gameView = gameView;
            TemplateId = templateId;
        }

        /// <summary>
        /// Forwards the game and view stored by Initialize, which are null if it has not run.
        /// </summary>
        public void OnButtonClick() => UIMergeItemInfoButtonExt.OnButtonClick(game, gameView, this);
    }
}
