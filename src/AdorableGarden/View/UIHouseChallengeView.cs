/*
 * House view for a challenge house. It overrides the lifecycle and event hooks of UIHouseView and
 * forwards each one, along with the stored game and view, to UIHouseChallengeViewExt. OnInitialize
 * must run first, because every other hook passes the game and gameView fields it sets. The two
 * anchors and the four properties hold the challenge design and event definitions and their child
 * views, which the Ext methods fill in and read.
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
    /// UIHouseChallengeView; UIHouseChallengeViewExt holds its logic.
    /// </summary>
    public partial class UIHouseChallengeView : UIHouseView
    {
        public UIAnchor anchorChallengeDesignView;
        public UIAnchor anchorChallengeEventView;
        public HouseChallengeDef ChallengeDef { get; set; }
        public UIChallengeDesignView DesignView { get; set; }
        public HouseChallengeEventDef EventDef { get; set; }
        public UIChallengeEventView EventView { get; set; }
        /// <summary>
        /// The inherited game and gameView fields are assigned before the Ext call, because that
        /// call and every later hook read them.
        /// </summary>
        public override void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseChallengeViewExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// OnUnload is a plain method, not an override, so it runs only where some caller invokes
        /// it.
        /// </summary>
        public void OnUnload() => UIHouseChallengeViewExt.OnUnload(game, gameView, this);
        public override void OnUpdateFourFPS() => UIHouseChallengeViewExt.OnUpdateFourFPS(game, gameView, this);
        public override void OnViewEventHouseDisplayCategoryChanged(ViewEventHouseDisplayCategoryChangedData eventData) => UIHouseChallengeViewExt.OnViewEventHouseDisplayCategoryChanged(game, gameView, this, eventData);
        public override void OnModelEventHouseDecorInstanceCreated(ModelEventHouseDecorInstanceCreatedData eventData) => UIHouseChallengeViewExt.OnModelEventHouseDecorInstanceCreated(game, gameView, this, eventData);
        public override void OnHouseModelEventUnitEntered(HouseModelEventUnitEnteredData eventData) => UIHouseChallengeViewExt.OnHouseModelEventUnitEntered(game, gameView, this, eventData);
        public override void OnHouseModelEventUnitExited(HouseModelEventUnitExitedData eventData) => UIHouseChallengeViewExt.OnHouseModelEventUnitExited(game, gameView, this, eventData);
        /// <summary>
        /// This method and the next two are not overrides of UIHouseView, so they run only when a
        /// caller wires them to the matching model events.
        /// </summary>
        public void OnModelEventHouseDecorUsedCountChanged(ModelEventHouseDecorUsedCountChangedData eventData) => UIHouseChallengeViewExt.OnModelEventHouseDecorUsedCountChanged(game, gameView, this, eventData);
        /// <summary>
        /// This method receives the house type and the decor instance id directly, not an event
        /// data object.
        /// </summary>
        public void OnModelEventHouseItemFlipped(HouseType houseType, long decorInstanceId) => UIHouseChallengeViewExt.OnModelEventHouseItemFlipped(game, gameView, this, houseType, decorInstanceId);
        public void OnModelEventAuxChallengeHouseUpdated(ModelEventAuxChallengeHouseUpdatedData eventData) => UIHouseChallengeViewExt.OnModelEventAuxChallengeHouseUpdated(game, gameView, this, eventData);
        public override void OnHouseDecorEditStart(long instanceId) => UIHouseChallengeViewExt.OnHouseDecorEditStart(game, gameView, this, instanceId);
        public override void OnHouseDecorEditEnd() => UIHouseChallengeViewExt.OnHouseDecorEditEnd(game, gameView, this);
        /// <summary>
        /// OnDisplayChanged is also a plain method; isDisplay is passed to the Ext unchanged.
        /// </summary>
        public void OnDisplayChanged(bool isDisplay) => UIHouseChallengeViewExt.OnDisplayChanged(game, gameView, this, isDisplay);
    }
}
