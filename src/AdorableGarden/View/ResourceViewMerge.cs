using DG.Tweening;
using Miraren.AdorableGarden.AI;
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
    /// A resource view of the running merge event's currency.
    /// ResourceViewMergeExt holds its logic.
    /// </summary>
    public class ResourceViewMerge : ResourceView
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ResourceViewMergeExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Points the view at the currency, then shows it (as any resource view).
        /// </summary>
        public override void Initialize(BaseGame game, BaseGameView gameView)
        {
            OnInitialize(game, gameView);
            base.Initialize(game, gameView);
        }

    }
}
