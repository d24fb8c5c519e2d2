/*
 * HUD button for a challenge. OnInitialize stores the game and view, and every entry point
 * forwards to ChallengeHudButtonExt, including the handler for the house-updated model event. It
 * works against BaseGame and BaseGameView instead of the garden types, so any game deriving from
 * them can host it.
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
    /// ChallengeHudButton; ChallengeHudButtonExt holds its logic.
    /// </summary>
    public partial class ChallengeHudButton : MonoBehaviour
    {
        public Animator alertAnim;
        public UIAnchor anchorAlert;
        public UIAnchor anchorAlertSmall;
        public UIAnchor anchorIcon;
        public TMP_Text timerText;
        /// <summary>
        /// These stay null until OnInitialize, and any call forwarded before then passes null to
        /// the Ext methods.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;
        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ChallengeHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => ChallengeHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => ChallengeHudButtonExt.OnButtonClick(game, gameView, this);
        /// <summary>
        /// Only a handler; nothing in this class subscribes it to the model event.
        /// </summary>
        public void OnModelEventAuxChallengeHouseUpdated(ModelEventAuxChallengeHouseUpdatedData eventData) => ChallengeHudButtonExt.OnModelEventAuxChallengeHouseUpdated(game, gameView, this, eventData);
    }
}
