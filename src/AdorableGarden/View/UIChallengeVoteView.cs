/*
 * Shows the vote overlay with two house widgets: Initialize keeps the game and game view and
 * passes them, with itself, to UIChallengeVoteViewExt. After that, setting the options, the screen
 * and house buttons, unloading and the vote-submitted model event all forward the stored pair to
 * the Ext. CurVoteIndex, IsSkipAnim and VotedPids are public state that persists on the view
 * across those calls.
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
    /// UIChallengeVoteView; UIChallengeVoteViewExt holds its logic.
    /// </summary>
    public partial class UIChallengeVoteView : UIOverlay
    {
        public UIChallengeInfo challengeInfo;
        public UIChallengeVoteHouseWidget houseWidget1;
        public UIChallengeVoteHouseWidget houseWidget2;
        public UIChestInfo voteReward;
        public ChallengeHouseVoteOption[] VoteOptions { get; set; }
        public GameObject loadingPanel;
        public Button screenButton;
        public UIObjectPool voteCountPool;
        public TMP_Text voteCountText;
        public GameObject votingPanel;
        public int CurVoteIndex { get; set; }
        public bool IsSkipAnim { get; set; }
        public System.Collections.Generic.List<string> VotedPids { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeVoteViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Keeps the options offered, which the Ext lays out in pairs.
        /// </summary>
        public void SetVoteOptions(ChallengeHouseVoteOption[] voteOptions)
        {
            // A null array keeps the previous options. For example, after options A and B, passing
            // null still leaves A and B in VoteOptions, yet the Ext still receives the raw
            // argument, null included.
            VoteOptions = voteOptions ?? VoteOptions;
            UIChallengeVoteViewExt.SetVoteOptions(game, gameView, this, voteOptions);
        }
        public void OnUnload() => UIChallengeVoteViewExt.OnUnload(game, gameView, this);
        public void OnScreenButtonPress() => UIChallengeVoteViewExt.OnScreenButtonPress(game, gameView, this);
        public void OnHouseButton1Click() => UIChallengeVoteViewExt.OnHouseButton1Click(game, gameView, this);
        public void OnHouseButton2Click() => UIChallengeVoteViewExt.OnHouseButton2Click(game, gameView, this);
        /// <summary>
        /// This class never subscribes this handler to the model event, so whoever binds it must
        /// also remove it.
        /// </summary>
        public void OnModelEventAuxChallengeVoteSubmitted(ModelEventAuxChallengeVoteSubmittedData eventData) => UIChallengeVoteViewExt.OnModelEventAuxChallengeVoteSubmitted(game, gameView, this, eventData);
    }
}
