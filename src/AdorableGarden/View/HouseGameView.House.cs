/*
 * Keeps the house game and the house view events as delegate fields, and passes every call on to
 * HouseGameViewExt with the stored game. Initialize must run before anything else: it sets Game,
 * binds GetHouseView to HandleGetHouseView and only then lets the Ext initialize. Category and
 * house-type display changes, index changes and house-view lookups all go through the Ext, which
 * also receives the game view itself.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The house scene's root view joined to HouseGameViewExt: which house is on screen, and the
    /// view events the house AI listens to.
    /// </summary>
    public partial class HouseGameView
    {
        /// <summary>
        /// Plain Action fields, null until subscribed. A handler attached with = instead of +=
        /// replaces all earlier ones.
        /// </summary>
        public Action<ViewEventHouseChosenData> ViewEventHouseChosen;
        public Action<ViewEventHouseViewCreatedData> ViewEventHouseViewCreated;
        public Action<ViewEventHouseViewRemovedData> ViewEventHouseViewRemoved;
        public Action<ViewEventHouseRequestCompletedData> ViewEventHouseRequestCompleted;
        public Action<ViewEventHouseDecorUnlockRequestedData> ViewEventHouseDecorUnlockRequested;
        public Action<ViewEventHouseDecorFlipRequestedData> ViewEventHouseDecorFlipRequested;
        public Action<ViewEventHouseDecorInstanceRemoveRequestedData> ViewEventHouseDecorInstanceRemoveRequested;
        public Action<ViewEventHouseDecorInstanceRemoveAllRequestedData> ViewEventHouseDecorInstanceRemoveAllRequested;
        public Action<ViewEventHouseDecorPreviewCreateRequestedData> ViewEventHouseDecorPreviewCreateRequested;
        public Action<ViewEventHouseDecorPreviewRemoveRequestedData> ViewEventHouseDecorPreviewRemoveRequested;
        public Action<ViewEventHouseDecorSortingChangeRequestedData> ViewEventHouseDecorSortingChangeRequested;
        public Action<ViewEventHouseUnitFlipRequestedData> ViewEventHouseUnitFlipRequested;
        public Action<ViewEventHouseUnitInstanceRemoveRequestedData> ViewEventHouseUnitInstanceRemoveRequested;
        public Action<ViewEventChallengeVoteToServerData> ViewEventChallengeVoteToServer;
        public Action<ViewEventHouseDecorInstanceCreateRequestedData> ViewEventHouseDecorInstanceCreateRequested;
        public Action<ViewEventHouseDecorInstanceMoveRequestedData> ViewEventHouseDecorInstanceMoveRequested;
        public Action<ViewEventHouseUnitInstanceCreateRequestedData> ViewEventHouseUnitInstanceCreateRequested;
        public Action<ViewEventHouseUnitMoveRequestedData> ViewEventHouseUnitMoveRequested;
        public Action<ViewEventHouseDisplayCategoryChangedData> ViewEventHouseDisplayCategoryChanged;
        public Action<ViewEventHouseChallengeSubmitRequestedData> ViewEventHouseChallengeSubmitRequested;
        public Action<ViewEventChallengeGachaRollData> ViewEventChallengeGachaRoll;
        public Action<ViewEventChallengeVoteStartRequestedData> ViewEventChallengeVoteStartRequested;
        public Action<ViewEventDecorShopPreviewRequestedData> ViewEventDecorShopPreviewRequested;
        public Action<ViewEventDecorShopPurchaseConfirmedData> ViewEventDecorShopPurchaseConfirmed;

        /// <summary>
        /// The house index shown last in each category (by category value).
        /// </summary>
        public List<int> CurHouseIndex = new List<int>();

        /// <summary>
        /// Set only by Initialize. The forwards below pass it, so any call made before Initialize
        /// gives the Ext a null game.
        /// </summary>
        public HouseGame Game { get; private set; }

        public void Initialize(HouseGame game)
        {
            Game = game;
            // GetHouseView is bound before the Ext initializes, so a house view can already be
            // requested while the Ext sets up. The lookup itself runs through HandleGetHouseView
            // and then the Ext.
            GetHouseView = HandleGetHouseView;
            HouseGameViewExt.OnInitialize(game, this);
        }

        public void OnUnload() => HouseGameViewExt.OnUnload(Game, this);
        public void OnViewDisplayChanged(bool isDisplay) => HouseGameViewExt.OnViewDisplayChanged(Game, this, isDisplay);
        public HouseType GetHouseType() => HouseGameViewExt.GetHouseType(Game, this);
        /// <summary>
        /// Public as well as bound to GetHouseView, so callers may use either; both reach the same
        /// Ext method.
        /// </summary>
        public HouseView HandleGetHouseView(HouseType houseType) => HouseGameViewExt.HandleGetHouseView(Game, this, houseType);
        /// <summary>
        /// ignoreLock is false unless given, and it reaches the Ext unchanged in both display
        /// setters.
        /// </summary>
        public void SetDisplayHouseCategory(HouseCategory houseCategory, bool ignoreLock = false) => HouseGameViewExt.SetDisplayHouseCategory(Game, this, houseCategory, ignoreLock);
        public void SetDisplayHouseType(HouseType houseType, bool ignoreLock = false) => HouseGameViewExt.SetDisplayHouseType(Game, this, houseType, ignoreLock);
        /// <summary>
        /// Passes both the old and the new index of one category to the Ext unchanged.
        /// </summary>
        public void OnHouseIndexChanged(HouseCategory category, int oldIndex, int newIndex) => HouseGameViewExt.OnHouseIndexChanged(Game, this, category, oldIndex, newIndex);
        public HouseType GetCurHouseTypeByCategory(HouseCategory category) => HouseGameViewExt.GetCurHouseTypeByCategory(Game, this, category);
        public void OnViewEventSetDisplayHouseType(ViewEventSetDisplayHouseTypeData eventData) => HouseGameViewExt.OnViewEventSetDisplayHouseType(Game, this, eventData);
    }
}
