/*
 * Runs the challenge's house design screen as a UIHouseView. OnInitialize stores the game and view
 * and then gives setup to UIChallengeDesignViewExt. After that, every frame update, four-FPS tick,
 * button press and model event (resources, decor counts, instances, previews, flips, catalog
 * unlocks, unit movement, edit start and end) is passed to that Ext with the stored game and view.
 * The widgets that appear during editing (buy widget, edit rect, edit widget) are kept in the
 * properties next to their anchors, where the Ext can read and replace them. IsDecorDirty and
 * CatalogDecorReward are likewise state kept here for the Ext to read and change between calls.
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
    /// UIChallengeDesignView; UIChallengeDesignViewExt holds its logic.
    /// </summary>
    public partial class UIChallengeDesignView : UIHouseView
    {
        public UIChallengeInfo challengeInfo;
        public UIWidget scrollerWidget;
        public UIHouseRender submitRender;
        public LootChest CatalogDecorReward { get; set; }
        public UIAnchor anchorDecorBuyWidget;
        public UIAnchor anchorDecorEditRect;
        public UIAnchor anchorDecorEditWidget;
        public UIAnchor anchorResourceList;
        public Action onCloseRequested;
        public UIChallengeDecorScroller scroller;
        public GameObject submitPanel;
        public UIHouseDecorBuyWidget BuyWidget { get; set; }
        public HouseChallengeDef ChallengeDef { get; set; }
        public UIHouseDecorEditRect EditRect { get; set; }
        public UIHouseDecorEditWidget EditWidget { get; set; }
        public HouseView HouseView { get; set; }
        public bool IsDecorDirty { get; set; }
        /// <summary>
        /// The base class calls this override. The game and view must be stored before the Ext
        /// runs, because every forwarder below reads them.
        /// </summary>
        public override void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeDesignViewExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Pairs with OnInitialize, and the Ext does the teardown.
        /// </summary>
        public void OnUnload() => UIChallengeDesignViewExt.OnUnload(game, gameView, this);
        public void OnUpdate(float deltaTime) => UIChallengeDesignViewExt.OnUpdate(game, gameView, this, deltaTime);
        /// <summary>
        /// Unity calls Update once per frame, and this passes that frame's delta time in seconds to
        /// the Ext.
        /// </summary>
        void Update() => OnUpdate(Time.deltaTime);
        public void OnUpdateFourFPS() => UIChallengeDesignViewExt.OnUpdateFourFPS(game, gameView, this);
        public void RefreshDecors() => UIChallengeDesignViewExt.RefreshDecors(game, gameView, this);
        public void OnDisplayChanged(bool isDisplay) => UIChallengeDesignViewExt.OnDisplayChanged(game, gameView, this, isDisplay);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIChallengeDesignViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventAuxChallengeHouseUpdated(ModelEventAuxChallengeHouseUpdatedData eventData) => UIChallengeDesignViewExt.OnModelEventAuxChallengeHouseUpdated(game, gameView, this, eventData);
        /// <summary>
        /// Overrides like this one replace the base UIHouseView handling, so the house events
        /// arrive at the design-screen Ext instead.
        /// </summary>
        public override void OnModelEventHouseChanged(ModelEventHouseChangedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseChanged(game, gameView, this, eventData);
        public void OnSubmitButtonClick() => UIChallengeDesignViewExt.OnSubmitButtonClick(game, gameView, this);
        public void OnModelEventHouseDecorOwnedCountChanged(ModelEventHouseDecorOwnedCountChangedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseDecorOwnedCountChanged(game, gameView, this, eventData);
        public void OnModelEventHouseDecorUsedCountChanged(ModelEventHouseDecorUsedCountChangedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseDecorUsedCountChanged(game, gameView, this, eventData);
        public override void OnModelEventHouseDecorInstanceCreated(ModelEventHouseDecorInstanceCreatedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseDecorInstanceCreated(game, gameView, this, eventData);
        public void OnModelEventHouseDecorInstanceRemoved(ModelEventHouseDecorInstanceRemovedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseDecorInstanceRemoved(game, gameView, this, eventData);
        public void OnModelEventHouseDecorInstanceMoved(ModelEventHouseDecorInstanceMovedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseDecorInstanceMoved(game, gameView, this, eventData);
        public void OnModelEventHouseDecorPreviewCreated(ModelEventHouseDecorPreviewCreatedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseDecorPreviewCreated(game, gameView, this, eventData);
        public void OnModelEventHouseDecorPreviewRemoved(ModelEventHouseDecorPreviewRemovedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseDecorPreviewRemoved(game, gameView, this, eventData);
        /// <summary>
        /// Unlike the other handlers, this one gets the house type and decor instance id directly
        /// rather than an event-data object.
        /// </summary>
        public void OnModelEventHouseItemFlipped(HouseType houseType, long decorInstanceId) => UIChallengeDesignViewExt.OnModelEventHouseItemFlipped(game, gameView, this, houseType, decorInstanceId);
        public void OnModelEventHouseDecorCatalogUnlocked(ModelEventHouseDecorCatalogUnlockedData eventData) => UIChallengeDesignViewExt.OnModelEventHouseDecorCatalogUnlocked(game, gameView, this, eventData);
        /// <summary>
        /// Edit start and end come in pairs: start names the decor instance being edited, and end
        /// names nothing, so the Ext must keep track of which instance is open.
        /// </summary>
        public override void OnHouseDecorEditStart(long instanceId) => UIChallengeDesignViewExt.OnHouseDecorEditStart(game, gameView, this, instanceId);
        public override void OnHouseDecorEditEnd() => UIChallengeDesignViewExt.OnHouseDecorEditEnd(game, gameView, this);
        public override void OnHouseModelEventUnitEntered(HouseModelEventUnitEnteredData eventData) => UIChallengeDesignViewExt.OnHouseModelEventUnitEntered(game, gameView, this, eventData);
        public override void OnHouseModelEventUnitExited(HouseModelEventUnitExitedData eventData) => UIChallengeDesignViewExt.OnHouseModelEventUnitExited(game, gameView, this, eventData);
    }
}
