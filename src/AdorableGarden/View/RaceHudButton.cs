/*
 * A HUD button that keeps the game and game view it is given. It passes every call on to the
 * static RaceHudButtonExt methods, together with those two references and itself: the
 * four-times-a-second update, clicks, race and race journal model events, and overlays opening.
 * OnInitialize must run first, because every other forwarder hands over the stored game and view,
 * which stay null until then.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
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
    /// RaceHudButtonExt holds its logic.
    /// </summary>
    public class RaceHudButton : MonoBehaviour
    {
        /// <summary>
        /// Inspector references for the alert badge, the icon and the new marker anchors, the tap
        /// button and the timer text; they reach the Ext only through the button passed as this.
        /// </summary>
        public UIAnchor anchorAlert;
        public UIAnchor anchorIcon;
        public UIAnchor anchorNew;
        public Button button;
        public TMP_Text timerText;

        /// <summary>
        /// Set only by OnInitialize, and never cleared; a forwarder called before initialization
        /// passes nulls for both.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            RaceHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => RaceHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => RaceHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventAuxRaceUpdated(ModelEventAuxRaceUpdatedData eventData) => RaceHudButtonExt.OnModelEventAuxRaceUpdated(game, gameView, this, eventData);
        public void OnModelEventRaceJournalUpdated(ModelEventRaceJournalUpdatedData eventData) => RaceHudButtonExt.OnModelEventRaceJournalUpdated(game, gameView, this, eventData);
        public void OnOverlayOpen(UIOverlay overlay) => RaceHudButtonExt.OnOverlayOpen(game, gameView, this, overlay);
    }
}
