/*
 * The gacha part of the challenge info panel: lootbox info, item count, availability and a timer.
 * OnInitialize hands setup to UIChallengeInfoGachaExt, and ticks, the two buttons and gacha item
 * updates go to the same Ext. It can run inside a panel through OnInitialize, or alone through
 * Initialize.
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
    /// UIChallengeInfoGacha; UIChallengeInfoGachaExt holds its logic.
    /// </summary>
    public partial class UIChallengeInfoGacha : MonoBehaviour, IUIChallengeInfoPart
    {
        public StoreItemInfoLootbox lootboxInfo;
        public UIHouseDecorInfoTag tagInfo;
        public TMP_Text availableText;
        public TMP_Text itemCountText;
        public Button openButton;
        public GameObject timerPanel;
        public TMP_Text timerText;
        public HouseChallengeDef ChallengeDef { get; set; }
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// In a panel, ChallengeDef must be set before this runs, since the Ext reads it.
        /// </summary>
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeInfoGachaExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Keeps the timer up to date on the four-FPS tick.
        /// </summary>
        public void OnUpdateFourFPS() => UIChallengeInfoGachaExt.OnUpdateFourFPS(game, gameView, this);
        public void OnInfoButtonClick() => UIChallengeInfoGachaExt.OnInfoButtonClick(game, gameView, this);
        public void OnOpenButtonClick() => UIChallengeInfoGachaExt.OnOpenButtonClick(game, gameView, this);
        public void OnModelEventChallengeGachaItemsUpdated(ModelEventChallengeGachaItemsUpdatedData eventData) => UIChallengeInfoGachaExt.OnModelEventChallengeGachaItemsUpdated(game, gameView, this, eventData);

        /// <summary>
        /// Shows the challenge on its own (outside a UIChallengeInfo panel).
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef)
        {
            // Sets the def first because OnInitialize reads it; eventDef is not used here.
            ChallengeDef = challengeDef;
            OnInitialize(game, gameView);
        }
    }
}
