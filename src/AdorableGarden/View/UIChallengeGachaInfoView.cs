/*
 * An overlay with challenge info and a gacha decor scroller. Initialize stores the game and view
 * and gives setup of both parts to UIChallengeGachaInfoViewExt.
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
    /// UIChallengeGachaInfoView; UIChallengeGachaInfoViewExt holds its logic.
    /// </summary>
    public partial class UIChallengeGachaInfoView : Miraren.UI.MetaUI.UIOverlay
    {
        /// <summary>
        /// This is typed only as MonoBehaviour, so it can hold any kind of info component.
        /// </summary>
        public MonoBehaviour challengeInfo;
        public UIChallengeGachaDecorScroller scroller;
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeGachaInfoViewExt.Initialize(game, gameView, this);
        }

    }
}
