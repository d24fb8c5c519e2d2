/*
 * An item icon bound to a template id, with two anchors and a sprite renderer for its display.
 * OnInitialize stores the game and view, then passes the icon to UIMergeItemInfoIconExt.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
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
    /// UIMergeItemInfoIconExt holds its logic.
    /// </summary>
    public class UIMergeItemInfoIcon : MonoBehaviour
    {
        public string TemplateId { get; set; }

        /// <summary>
        /// Returns null without a lookup when TemplateId is null or empty. Otherwise it returns
        /// MBItemTemplate.GetById for that id.
        /// </summary>
        public MBItemTemplate GetItemTemplate() => string.IsNullOrEmpty(TemplateId) ? null : MBItemTemplate.GetById(TemplateId);
        public UIAnchor anchorFinalTier;
        public UIAnchor anchorGenerator;
        public SkyAssetSpriteRenderer spriteRndr;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Takes no template id, so TemplateId must be set by whoever places the icon.
        /// </summary>
        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemInfoIconExt.OnInitialize(game, gameView, this);
        }

    }
}
