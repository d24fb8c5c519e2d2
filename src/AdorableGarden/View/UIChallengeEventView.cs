/*
 * Shows a challenge event and builds its parts under the anchors for enter, vote start, gacha,
 * loading and empty states. Initialize stores the game, view and both defs, then
 * UIChallengeEventViewExt creates the widgets and keeps them in the properties. Ticks and model
 * events (challenge house updates, decor used counts, gacha items) go to the Ext with the stored
 * game and view. Display and Hide need neither game nor view, so they work on the view alone.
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
    /// UIChallengeEventView; UIChallengeEventViewExt holds its logic.
    /// </summary>
    public partial class UIChallengeEventView : MonoBehaviour
    {
        public HouseChallengeEventDef EventDef { get; set; }
        public HouseChallengeDef ChallengeDef { get; set; }
        /// <summary>
        /// These callbacks get a string the Ext supplies when the player enters a challenge or
        /// starts a vote.
        /// </summary>
        public Action<string> onChallengeEnter;
        public Action<string> onChallengeVoteStart;
        public UIChallengeInfoGacha GachaWidget { get; set; }
        public UIAnchor anchorEmpty;
        public UIAnchor anchorEnterWidget;
        public UIAnchor anchorGachaWidget;
        public UIAnchor anchorLoading;
        public UIAnchor anchorVoteStartWidget;
        /// <summary>
        /// Lets Display and Hide show and hide the whole view as one group.
        /// </summary>
        public CanvasGroup canvasGroup;
        public UIChallengeEnterWidget EnterWidget { get; set; }
        public UIChallengeVoteStartWidget VoteStartWidget { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef)
        {
            this.game = game;
            this.gameView = gameView;
            // The defs are stored before the Ext runs, so the widgets it builds can read them from
            // this view.
            EventDef = eventDef;
            ChallengeDef = challengeDef;
            UIChallengeEventViewExt.Initialize(game, gameView, this, eventDef, challengeDef);
        }

        public void OnUpdateFourFPS() => UIChallengeEventViewExt.OnUpdateFourFPS(game, gameView, this);
        /// <summary>
        /// Only the view is passed, so these two do not need Initialize to have run.
        /// </summary>
        public void Display() => UIChallengeEventViewExt.Display(this);
        public void Hide() => UIChallengeEventViewExt.Hide(this);
        public void OnModelEventAuxChallengeHouseUpdated(ModelEventAuxChallengeHouseUpdatedData eventData) => UIChallengeEventViewExt.OnModelEventAuxChallengeHouseUpdated(game, gameView, this, eventData);
        public void OnModelEventHouseDecorUsedCountChanged(ModelEventHouseDecorUsedCountChangedData eventData) => UIChallengeEventViewExt.OnModelEventHouseDecorUsedCountChanged(game, gameView, this, eventData);
        public void OnModelEventChallengeGachaItemsUpdated(ModelEventChallengeGachaItemsUpdatedData eventData) => UIChallengeEventViewExt.OnModelEventChallengeGachaItemsUpdated(game, gameView, this, eventData);
    }
}
