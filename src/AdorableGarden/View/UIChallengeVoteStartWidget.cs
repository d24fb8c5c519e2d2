/*
 * Shows the widget that starts a challenge vote: Initialize keeps the game, game view and
 * challenge def, then passes the event and def, with itself, to UIChallengeVoteStartWidgetExt. The
 * four-times-a-second tick and the vote button click forward the stored pair later. onButtonClick
 * is a public callback that takes a string.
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
    /// UIChallengeVoteStartWidget; UIChallengeVoteStartWidgetExt holds its logic.
    /// </summary>
    public partial class UIChallengeVoteStartWidget : MonoBehaviour
    {
        public HouseChallengeDef ChallengeDef { get; set; }
        public Action<string> onButtonClick;
        public UIChestInfo uiReward;
        public GameObject rewardPanel;
        public GameObject timerPanel;
        public TMP_Text timerText;
        public GameObject votePanel;
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeEventDef eventDef, HouseChallengeDef def)
        {
            this.game = game;
            this.gameView = gameView;
            // ChallengeDef is assigned before the Ext call, so it is already set when the Ext
            // runs.
            ChallengeDef = def;
            UIChallengeVoteStartWidgetExt.Initialize(game, gameView, this, eventDef, def);
        }

        public void OnUpdateFourFPS() => UIChallengeVoteStartWidgetExt.OnUpdateFourFPS(game, gameView, this);
        public void OnVoteButtonClick() => UIChallengeVoteStartWidgetExt.OnVoteButtonClick(game, gameView, this);
    }
}
