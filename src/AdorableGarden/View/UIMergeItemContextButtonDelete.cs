/*
 * A delete button for one board item. It overrides UIMergeItemContextButton's setup, click and
 * unload steps, and each forwards to UIMergeItemContextButtonDeleteExt with the inherited Item and
 * Board. It keeps two sprites and an icon renderer for the extension to use.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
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
    /// UIMergeItemContextButtonDeleteExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonDelete : UIMergeItemContextButton
    {
        public SkyAssetSprite bubblePopSprite;
        public SkyAssetSprite deleteSprite;
        public SkyAssetSpriteRenderer iconRndr;

        /// <summary>
        /// OnInitialize has no parameters and reads the base class's game and gameView. OnClick and
        /// OnUnload receive them from the base as arguments, which hide those members inside them.
        /// </summary>
        protected override void OnInitialize() => UIMergeItemContextButtonDeleteExt.OnInitialize(game, gameView, this, Item, Board);
        protected override void OnClick(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonDeleteExt.OnClick(game, gameView, this, Item, Board);
        protected override void OnUnload(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonDeleteExt.OnUnload(game, gameView, this, Item, Board);
    }
}
