/*
 * Stores the game and game view it is given and hands itself to
 * ResourceViewFestivalExt.OnInitialize. It subscribes to no events and has no other entry point.
 */
using DG.Tweening;
using Miraren;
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
    /// ResourceViewFestivalExt holds its logic.
    /// </summary>
    public class ResourceViewFestival : MonoBehaviour
    {
        /// <summary>
        /// The resource kind, set in the inspector; this class never reads it, so only the Ext can
        /// act on it through the view.
        /// </summary>
        public SpecType specType;

        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ResourceViewFestivalExt.OnInitialize(game, gameView, this);
        }

    }
}
