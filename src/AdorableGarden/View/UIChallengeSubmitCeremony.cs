/*
 * Shows the overlay for submitting a house to a challenge: Initialize keeps the game and game view
 * and passes the event, challenge, house, message and reward chest, with itself, to
 * UIChallengeSubmitCeremonyExt. The claim button later forwards the stored pair, so Initialize
 * must come first. GetRewardView passes only this view to the Ext.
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
    /// UIChallengeSubmitCeremony; UIChallengeSubmitCeremonyExt holds its logic.
    /// </summary>
    public partial class UIChallengeSubmitCeremony : UIOverlay
    {
        public UIChallengeInfo challengeInfo;
        public Animator dialogAnim;
        public UIHouseRender houseRender;
        public TMP_Text msgText;
        public GameObject rewardPanel;
        public UIObjectPool rewardPool;
        public GameObject successPanel;
        public GameObject waitingPanel;
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// Of these arguments, only game and gameView are kept on this class; the rest go to the
        /// Ext once and are not stored here.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef, House house, string msg, LootChest reward)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeSubmitCeremonyExt.Initialize(game, gameView, this, eventDef, challengeDef, house, msg, reward);
        }

        public void OnClaimButtonClick() => UIChallengeSubmitCeremonyExt.OnClaimButtonClick(game, gameView, this);
        public UIChestInfo GetRewardView() => UIChallengeSubmitCeremonyExt.GetRewardView(this);
    }
}
