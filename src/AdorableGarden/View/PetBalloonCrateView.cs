/*
 * Holds the Animator for the pet balloon crate. OnInitialize stores the game and game view and
 * hands setup to PetBalloonCrateViewExt. The unload and floor-gardener handlers forward there with
 * that stored state, so OnInitialize must come first.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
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
    /// PetBalloonCrateViewExt holds its logic.
    /// </summary>
    public class PetBalloonCrateView : MonoBehaviour
    {
        public Animator Animator;

        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            PetBalloonCrateViewExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Neither method is bound to an event here; they pass null game and gameView if they are
        /// called before OnInitialize.
        /// </summary>
        public void OnUnload() => PetBalloonCrateViewExt.OnUnload(game, gameView, this);
        public void OnModelEventFloorChoosenGardener(ModelEventFloorChoosenGardenerData eventData) => PetBalloonCrateViewExt.OnModelEventFloorChoosenGardener(game, gameView, this, eventData);
    }
}
