/*
 * Shows the enter or vote state of one house challenge. Initialize stores the game, view and
 * challenge, then lets UIChallengeEnterWidgetExt fill the info, rating and panels. The enter
 * button, the four-FPS tick and decor used-count changes are also passed to that Ext, and
 * onButtonClick is the callback it can raise.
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
    /// UIChallengeEnterWidget; UIChallengeEnterWidgetExt holds its logic.
    /// </summary>
    public partial class UIChallengeEnterWidget : MonoBehaviour
    {
        public UIChallengeInfo challengeInfo;
        public Action<string> onButtonClick;
        public Button enterButton;
        public GameObject enterPanel;
        public TMP_Text ratingText;
        public GameObject votePanel;
        public HouseChallengeDef ChallengeDef { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeEventDef eventDef, HouseChallengeDef def)
        {
            this.game = game;
            this.gameView = gameView;
            // ChallengeDef is stored before the Ext runs so the Ext can read it from the widget;
            // eventDef is passed on only and is not kept.
            ChallengeDef = def;
            UIChallengeEnterWidgetExt.Initialize(game, gameView, this, eventDef, def);
        }

        /// <summary>
        /// The Ext can read ChallengeDef here because Initialize stored it.
        /// </summary>
        public void OnEnterButtonClick() => UIChallengeEnterWidgetExt.OnEnterButtonClick(game, gameView, this);
        public void OnUpdateFourFPS() => UIChallengeEnterWidgetExt.OnUpdateFourFPS(game, gameView, this);
        public void OnModelEventHouseDecorUsedCountChanged(ModelEventHouseDecorUsedCountChangedData eventData) => UIChallengeEnterWidgetExt.OnModelEventHouseDecorUsedCountChanged(game, gameView, this, eventData);
    }
}
