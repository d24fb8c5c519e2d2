/*
 * Drives the challenge screen's UI from the game model. UIChallengeEventViewExt fills the event
 * panel with gacha, enter and vote-start widgets when a challenge is active, and an empty
 * placeholder otherwise. It passes widget button clicks up through the panel's onChallengeEnter
 * and onChallengeVoteStart delegates. UIHouseChallengeViewExt subscribes to those delegates and
 * caches the active event and challenge defs. It swaps between the event panel and a full-screen
 * design view, and rebuilds everything from OnUpdateFourFPS when the active ids change.
 * ViewChallengeUtil supplies read-only helpers for decor tag requirements, challenge house status
 * and rating text.
 */
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    using I2.Loc; using Miraren.AdorableGarden.AI; using Miraren.AdorableGarden.EventsData; using Miraren.AdorableGarden.Model; using Miraren.AdorableGarden.Template; using Miraren.AdorableGarden.Util; using Miraren.AdorableGarden.View; using Miraren.Game.Model; using Miraren.Game.Properties; using Miraren.Game.Resource; using Miraren.Game.Sound; using Miraren.Localize; using Miraren.Util; using Miraren.View; using Miraren.View.WindowExt; using System;
    /// <summary>
    /// Static helpers for a UIChallengeEventView: they add or remove its anchored child widgets
    /// depending on whether a challenge is active, and relay those widgets' button clicks to the
    /// view's own delegates.
    /// </summary>
    public static class UIChallengeEventViewExt
    {
        private static bool IsReadyToShow(HouseGame game)
        {
            return game.IsHaveActiveChallenge();
        }

        public static void Initialize(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView,
            HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef)
        {
            // When no challenge is active, the else branch shows the empty placeholder and drops
            // every child widget, nulling the references so OnUpdateFourFPS and the decor-count
            // handler skip them.
            if (IsReadyToShow(game))
            {
                {
                    // The loading placeholder is removed in both branches, so it is gone after any
                    // Initialize call; the empty placeholder is removed here only because there is
                    // content to show.
                    eventView.anchorLoading.RemoveChild();
                    eventView.anchorEmpty.RemoveChild();
                }

                {
                    InitializeGachaWidget(game, gameView, eventView);
                }

                {
                    // AddOrGetChild reuses an existing child, so repeated Initialize calls refresh
                    // the same enter widget instead of stacking new ones.
                    eventView.EnterWidget = eventView.anchorEnterWidget.AddOrGetChild<UIChallengeEnterWidget>();
                    eventView.EnterWidget.Initialize(game, gameView, eventDef, challengeDef);
                    // Clearing the delegate before subscribing leaves exactly one handler no
                    // matter how often Initialize runs; without it each refresh would add another,
                    // and one click would fire onChallengeEnter several times.
                    eventView.EnterWidget.onButtonClick = null;
                    eventView.EnterWidget.onButtonClick += (challengeId) => { OnChallengeEnter(game, gameView, eventView, challengeId); };
                }

                {
                    // The vote-start widget exists only while the game says the vote panel should
                    // show; otherwise its child is removed from the anchor.
                    if (game.IsShowChallengeHouseVotePanel())
                    {
                        eventView.VoteStartWidget = eventView.anchorVoteStartWidget.AddOrGetChild<UIChallengeVoteStartWidget>();
                        eventView.VoteStartWidget.Initialize(game, gameView, eventDef, challengeDef);
                        eventView.VoteStartWidget.onButtonClick = null;
                        eventView.VoteStartWidget.onButtonClick += (challengeId) => { OnChallengeVoteStart(game, gameView, eventView, challengeId); };
                    }
                    else
                    {
                        eventView.anchorVoteStartWidget.RemoveChild();
                    }
                }
            }
            else
            {
                eventView.anchorLoading.RemoveChild();
                eventView.anchorEmpty.AddChild();

                eventView.anchorGachaWidget.RemoveChild();
                eventView.GachaWidget = null;

                eventView.anchorEnterWidget.RemoveChild();
                eventView.EnterWidget = null;

                eventView.anchorVoteStartWidget.RemoveChild();
                eventView.VoteStartWidget = null;
            }

            // Both branches end by making the panel visible and clickable, so a re-initialize also
            // undoes an earlier Hide.
            Display(eventView);
        }

        /// <summary>
        /// Null-safe on eventView itself; only widgets that are currently referenced get ticked,
        /// which after an empty Initialize means neither.
        /// </summary>
        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView)
        {
            if (eventView?.EnterWidget != null)
            {
                UIChallengeEnterWidgetExt.OnUpdateFourFPS(game, gameView, eventView.EnterWidget);
            }

            if (eventView?.VoteStartWidget != null)
            {
                UIChallengeVoteStartWidgetExt.OnUpdateFourFPS(game, gameView, eventView.VoteStartWidget);
            }
        }

        /// <summary>
        /// Visibility is switched through the CanvasGroup rather than by deactivating the object,
        /// so child widgets keep their state while hidden.
        /// </summary>
        public static void Display(UIChallengeEventView eventView)
        {
            eventView.canvasGroup.alpha = 1f;
            eventView.canvasGroup.blocksRaycasts = true;
        }

        /// <summary>
        /// Alpha 0 alone would leave the invisible panel catching clicks; turning off
        /// blocksRaycasts lets input reach whatever lies underneath.
        /// </summary>
        public static void Hide(UIChallengeEventView eventView)
        {
            eventView.canvasGroup.alpha = 0f;
            eventView.canvasGroup.blocksRaycasts = false;
        }

        public static void OnModelEventAuxChallengeHouseUpdated(HouseGame game, HouseGameView gameView,
            UIChallengeEventView eventView, ModelEventAuxChallengeHouseUpdatedData eventData)
        {
            // Re-resolves the active event and its entry-ready challenge (either may be null) and
            // rebuilds the whole panel with them.
            var activeEventDef = HouseChallengeEventDef.GetCurActive();
            var activeDef = activeEventDef?.GetHouseChallengeDefReadyForEntry();
            Initialize(game, gameView, eventView, activeEventDef, activeDef);
        }

        public static void OnModelEventHouseDecorUsedCountChanged(HouseGame game, HouseGameView gameView,
            UIChallengeEventView eventView, ModelEventHouseDecorUsedCountChangedData eventData)
        {
            eventView.EnterWidget?.OnModelEventHouseDecorUsedCountChanged(eventData);
        }

        public static void OnModelEventChallengeGachaItemsUpdated(HouseGame game, HouseGameView gameView,
            UIChallengeEventView eventView, ModelEventChallengeGachaItemsUpdatedData eventData)
        {
            // Only the gacha widget is refreshed; the enter and vote-start widgets are left as
            // they are.
            InitializeGachaWidget(game, gameView, eventView);
        }

        /// <summary>
        /// Shows the gacha widget until one purchase has been made: maxCount is 1, so a count of 0
        /// shows it and 1 or more unloads it. It is initialized from the view's own EventDef and
        /// ChallengeDef fields, not from the defs given to Initialize.
        /// </summary>
        private static void InitializeGachaWidget(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView)
        {
            var count = game.GetChallengeGachaPurchaseCount();
            var maxCount = 1;
            if (count < maxCount)
            {
                eventView.GachaWidget = eventView.anchorGachaWidget.AddOrGetChild<UIChallengeInfoGacha>();
                eventView.GachaWidget.Initialize(game, gameView, eventView.EventDef, eventView.ChallengeDef);
            }
            else
            {
                eventView.anchorGachaWidget.Unload();
                eventView.GachaWidget = null;
            }
        }

        private static void OnChallengeEnter(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView, string challengeId)
        {
            // challengeId is passed through unchanged; UIHouseChallengeViewExt.OnChallengeEnter
            // checks it against the house manager's challenge id.
            eventView.onChallengeEnter?.Invoke(challengeId);
        }

        private static void OnChallengeVoteStart(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView, string challengeId)
        {
            eventView.onChallengeVoteStart?.Invoke(challengeId);
        }
    }
}

namespace Miraren.AdorableGarden.View
{
    using I2.Loc; using Miraren.AdorableGarden.EventsData; using Miraren.AdorableGarden.Loot; using Miraren.AdorableGarden.Model; using Miraren.AdorableGarden.Template; using Miraren.View; using Miraren.Game.Sound; using Miraren.Localize; using Miraren.Util; using System;
    /// <summary>
    /// Controller for the challenge screen. It owns the event panel (EventView) and, while the
    /// player designs, a design view (DesignView), and it keeps EventDef and ChallengeDef in step
    /// with the active challenge.
    /// </summary>
    public static class UIHouseChallengeViewExt
    {
        /// <summary>
        /// Key under which this screen reports its heads-up display preference to ResourcesSubView;
        /// it evaluates to "UIHouseChallengeView.Open".
        /// </summary>
        private const string ViewDisplayId = nameof(UIHouseChallengeView) + ".Open";

        public static void OnInitialize(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView)
        {
            // Either def may be null when nothing is active; they are cached on the view so
            // OnUpdateFourFPS can detect changes by comparing ids.
            uiView.EventDef = HouseChallengeEventDef.GetCurActive();
            uiView.ChallengeDef = uiView.EventDef?.GetHouseChallengeDefReadyForEntry();

            {
                // initialize header view
                InitializeEventView(game, gameView, uiView);
            }

            {
                // Every (re)initialization closes an open design view: editing is ended, the view
                // unloaded and the HUD recomputed, which shows resources again because DesignView
                // is now null.
                if (uiView.DesignView != null)
                {
                    uiView.RequestEditEnd();
                    uiView.anchorChallengeDesignView.Unload();
                    uiView.DesignView = null;
                    UpdateResourceViewDisplay(gameView, uiView);
                }
            }
        }

        /// <summary>
        /// Releases both child views and clears the cached defs; with EventDef null, a later
        /// OnUpdateFourFPS sees a change whenever an event is active and rebuilds through
        /// OnInitialize.
        /// </summary>
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView)
        {
            if (uiView.EventView != null)
            {
                uiView.anchorChallengeEventView.Unload();
                uiView.EventView = null;
            }

            if (uiView.DesignView != null)
            {
                uiView.anchorChallengeDesignView.Unload();
                uiView.DesignView = null;
            }

            uiView.EventDef = null;
            uiView.ChallengeDef = null;
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView)
        {
            var newEventDef = HouseChallengeEventDef.GetCurActive();
            var newChallengeDef = newEventDef?.GetHouseChallengeDefReadyForEntry();

            // Example: cached challenge house id "A" and newly resolved "B" make challengeUpdated
            // true; if both sides resolve to null, null != null is false and nothing is rebuilt.
            var eventUpdated = (newEventDef?.id != uiView.EventDef?.id);
            var challengeUpdated = newChallengeDef?.GetChallengeHouseId() != uiView.ChallengeDef?.GetChallengeHouseId();
            if (eventUpdated || challengeUpdated)
            {
                // Only a challenge change while designing shows the times-up dialog, because
                // OnInitialize is about to close the design view; an event id change alone
                // rebuilds without a dialog.
                if (challengeUpdated && uiView.DesignView != null)
                {
                    MetaManager.instance.view.GetSubView<PopupDialogSubView>().ShowPopupDialog(
                        (StringParamLoc)ScriptLocalization.Common.TimesUp,
                        (StringParamLoc)ScriptLocalization.Challenge.OverDesc,
                        (StringParamLoc)ScriptLocalization.Word.Ok
                    );
                }

                OnInitialize(game, gameView, uiView);
            }
            else
            {
                // tick
                if (uiView.EventView != null)
                {
                    UIChallengeEventViewExt.OnUpdateFourFPS(game, gameView, uiView.EventView);
                }

                if (uiView.DesignView != null)
                {
                    UIChallengeDesignViewExt.OnUpdateFourFPS(game, gameView, uiView.DesignView);
                }
            }
        }

        public static void OnViewEventHouseDisplayCategoryChanged(HouseGame game, HouseGameView gameView,
            UIHouseChallengeView uiView, ViewEventHouseDisplayCategoryChangedData eventData)
        {
        }

        public static void OnModelEventHouseDecorInstanceCreated(HouseGame game, HouseGameView gameView,
            UIHouseChallengeView uiView, ModelEventHouseDecorInstanceCreatedData eventData)
        {
            // Events from other house categories are ignored, and the null-conditional call makes
            // this a no-op while no design view is open; the unit handlers below follow the same
            // pattern.
            if (eventData.houseType.category != HouseCategory.ChallengeHouse)
            {
                return;
            }

            uiView.DesignView?.OnModelEventHouseDecorInstanceCreated(eventData);
        }

        public static void OnHouseModelEventUnitEntered(HouseGame game, HouseGameView gameView,
            UIHouseChallengeView uiView, HouseModelEventUnitEnteredData eventData)
        {
            if (eventData.houseType.category != HouseCategory.ChallengeHouse)
            {
                return;
            }

            uiView.DesignView?.OnHouseModelEventUnitEntered(eventData);
        }

        public static void OnHouseModelEventUnitExited(HouseGame game, HouseGameView gameView,
            UIHouseChallengeView uiView, HouseModelEventUnitExitedData eventData)
        {
            if (eventData.houseType.category != HouseCategory.ChallengeHouse)
            {
                return;
            }

            uiView.DesignView?.OnHouseModelEventUnitExited(eventData);
        }

        public static void OnModelEventHouseDecorUsedCountChanged(HouseGame game, HouseGameView gameView,
            UIHouseChallengeView uiView, ModelEventHouseDecorUsedCountChangedData eventData)
        {
            // The used-count change is routed to the event panel rather than the design view, and
            // again only for challenge houses.
            if (eventData.houseType.category != HouseCategory.ChallengeHouse)
            {
                return;
            }

            uiView.EventView?.OnModelEventHouseDecorUsedCountChanged(eventData);
        }

        public static void OnModelEventHouseItemFlipped(HouseGame game, HouseGameView gameView,
            UIHouseChallengeView uiView, HouseType houseType, long decorInstanceId)
        {
            // Unlike the handlers above, this one does not filter by house category; houseType
            // goes on to the design view as received.
            if (uiView.DesignView != null)
            {
                UIChallengeDesignViewExt.OnModelEventHouseItemFlipped(game, gameView, uiView.DesignView, houseType, decorInstanceId);
                return;
            }
        }

        public static void OnModelEventAuxChallengeHouseUpdated(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView,
            ModelEventAuxChallengeHouseUpdatedData eventData)
        {
            OnInitialize(game, gameView, uiView);
        }

        public static void OnHouseDecorEditStart(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView, long instanceId)
        {
            uiView.DesignView?.OnHouseDecorEditStart(instanceId);
        }

        public static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView)
        {
            uiView.DesignView?.OnHouseDecorEditEnd();
        }

        public static void OnDisplayChanged(HouseGame game, HouseGameView gameView,
            UIHouseChallengeView uiView, bool isDisplay)
        {
            // Resource visibility is recomputed from gameView state (IsViewDisplayed,
            // CurHouseCategory) and from whether a design view is open.
            UpdateResourceViewDisplay(gameView, uiView);

            uiView.DesignView?.UpdateDisplay(false);
        }

        private static void InitializeEventView(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView)
        {
            // The event view and its two delegate subscriptions are set up once; the lambdas
            // capture the game, gameView and uiView of this first call. Later calls only re-run
            // Initialize with the current defs.
            if (uiView.EventView == null)
            {
                uiView.EventView = uiView.anchorChallengeEventView.AddOrGetChild<UIChallengeEventView>();
                uiView.EventView.onChallengeEnter = null;
                uiView.EventView.onChallengeEnter += (challengeId) => { OnChallengeEnter(game, gameView, uiView, challengeId); };
                uiView.EventView.onChallengeVoteStart = null;
                uiView.EventView.onChallengeVoteStart += (challengeId) => { OnChallengeVoteStart(game, gameView, uiView, challengeId); };
            }

            uiView.EventView.Initialize(game, gameView, uiView.EventDef, uiView.ChallengeDef);
        }

        private static void OnChallengeEnter(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView, string challengeId)
        {
            // Resolves the active event afresh instead of trusting the cached EventDef.
            var eventDef = HouseChallengeEventDef.GetCurActive();
            if (eventDef == null)
            {
                return;
            }

            // ignore if is not active challenge
            // note house change is already sent through messagebook, else it will be too late
            // to ignore
            if (challengeId != game.houseManager.challengeHouseDefId)
            {
                SkyDebug.LogError("[UIHouseCHallengeViewExt].OnChallengeEnter Challenge Id mismatch");
                return;
            }

            var def = eventDef.GetHouseChallengeDef(challengeId);
            var time = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();

            // The design view opens only while submissions are still open (submitEnd compared with
            // server time as Unix seconds) and none is open yet. Example: submitEnd 1000 at time
            // 999 opens it; at 1000 it stays closed.
            if (def.submitEnd > time && uiView.DesignView == null)
            {
                var designView = uiView.anchorChallengeDesignView.AddOrGetChild<UIChallengeDesignView>();
                uiView.DesignView = designView;

                designView.Initialize(game, gameView, uiView.HouseCategory);
                // Each callback is cleared before subscribing so a child reused by AddOrGetChild
                // carries a single handler.
                designView.onEditStartRequested = null;
                designView.onEditStartRequested += gameInstanceId => uiView.RequestEditStart(gameInstanceId);
                designView.onEditEndRequested = null;
                designView.onEditEndRequested += () => uiView.RequestEditEnd();
                designView.onCloseRequested = null;
                designView.onCloseRequested += () => OnDesignViewCloseRequested(game, gameView, uiView);

                // The event panel is hidden, not unloaded, while designing;
                // OnDesignViewCloseRequested shows it again.
                if (uiView.EventView != null)
                {
                    UIChallengeEventViewExt.Hide(uiView.EventView);
                }

                UpdateResourceViewDisplay(gameView, uiView);
            }
        }

        private static void OnChallengeVoteStart(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView, string challengeId)
        {
            // Raises gameView's vote-start request with pooled event data; nothing happens when no
            // listener is subscribed.
            gameView.ViewEventChallengeVoteStartRequested?.Invoke(
                EventDataPool.instance.GetViewEventChallengeVoteStartRequestedData()
            );
        }

        /// <summary>
        /// Reverses what OnChallengeEnter opened: end editing, unload the design view, show the
        /// event panel, then recompute the HUD.
        /// </summary>
        private static void OnDesignViewCloseRequested(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView)
        {
            uiView.RequestEditEnd();

            if (uiView.DesignView != null)
            {
                uiView.anchorChallengeDesignView.Unload();
                uiView.DesignView = null;
            }

            if (uiView.EventView != null)
            {
                UIChallengeEventViewExt.Display(uiView.EventView);
            }

            UpdateResourceViewDisplay(gameView, uiView);
        }

        /// <summary>
        /// Resources are hidden only when all three conditions hold: the game view is displayed,
        /// its current house category is this screen's, and a design view is open. Any false
        /// condition shows them.
        /// </summary>
        private static void UpdateResourceViewDisplay(HouseGameView gameView, UIHouseChallengeView uiView)
        {
            var isShowing = true;
            if (gameView.IsViewDisplayed &&
                gameView.CurHouseCategory == uiView.HouseCategory &&
                uiView.DesignView != null)
            {
                // full-screen? hide resource view
                isShowing = false;
            }

            gameView.GetSubView<ResourcesSubView>().OnHeadsUpDisplayChanged(ViewDisplayId, isShowing, !isShowing, true);
        }
    }
}

namespace Miraren.AdorableGarden.View
{
    using Miraren.Localize; using Miraren.Game.Model; using Miraren.Util; using Miraren.AdorableGarden.Loot; using Miraren.AdorableGarden.Model; using Miraren.AdorableGarden.Template; using System; using System.Collections.Generic;
    /// <summary>
    /// View-side helpers for challenge data: counting decors toward a challenge's tag requirement,
    /// resolving the required tag, looking up a challenge house's status and formatting a rating.
    /// </summary>
    public static class ViewChallengeUtil
    {
        /// <summary>
        /// Outputs how many placed decors meet the challenge's tag requirement and how many are
        /// required. A missing required tag yields 0 and 0, and a null house yields usingCount 0
        /// with the real requiredCount. A null def throws instead.
        /// </summary>
        public static void GetRequiredDecorCount(HouseChallengeDef challengeDef, House house, out int usingCount, out int requiredCount)
        {
            if (challengeDef == null)
            {
                throw new UnityEngine.UnityException("[ViewChallengeUtil] Null challenge def");
            }

            var challengeHTemplate = HouseTemplate.GetById(challengeDef.houseTemplateId) as ChallengeHTemplate;
            var reqTag = challengeDef.GetRequiredTag();
            if (reqTag == null)
            {
                usingCount = 0;
                requiredCount = 0;
                return;
            }

            requiredCount = (int)reqTag.dropCount;
            usingCount = 0;
            if (house != null)
            {
                // ignore default challenge decors as they are "free" for users to rearrange
                HouseDecorTags requiredTag = HouseViewUtil.StringToHouseDecorTag(reqTag.dropType);
                // Each entry of decorsInUse holds a list; null lists are skipped and every list
                // element counts on its own.
                foreach (var pair in house.decorsInUse)
                {
                    if (pair.Value == null)
                    {
                        continue;
                    }

                    foreach (var inUse in pair.Value)
                    {
                        // isDefaultDecor stays true only when no defaultChallengeDecors key
                        // matches the template id; a match sets it false and the check below skips
                        // that decor, so default decors never add to usingCount.
                        bool isDefaultDecor = true;
                        if (challengeHTemplate.defaultChallengeDecors != null)
                        {
                            foreach (var defaultDecor in challengeHTemplate.defaultChallengeDecors)
                            {
                                if (defaultDecor.key == inUse.templateId)
                                {
                                    isDefaultDecor = false;
                                    break;
                                }
                            }
                        }

                        if (!isDefaultDecor)
                        {
                            continue;
                        }

                        var tag = HouseDecorTemplate.GetById(inUse.templateId).decorTag;
                        // Tags are compared as bit flags and any shared bit counts. Example:
                        // required 0b0100 with a decor tag of 0b0110 gives 0b0100 and counts; a
                        // decor tag of 0b0010 gives 0 and does not.
                        if ((tag & requiredTag) != 0)
                        {
                            usingCount++;
                        }
                    }
                }
            }
        }

        public static HouseDecorTags GetRequiredTagType(HouseChallengeDef challengeDef)
        {
            // Returns None when the challenge has no required tag; otherwise converts the tag's
            // dropType string.
            var tag = challengeDef.GetRequiredTag();
            if (tag == null)
            {
                return HouseDecorTags.None;
            }

            return HouseViewUtil.StringToHouseDecorTag(tag.dropType);
        }

        public static ChallengeHouseStatus GetChallengeHouseStatus(HouseGame game, string challengeHouseId)
        {
            var challenge = game.auxChallengeHouseManager.GetChallengeHouse(challengeHouseId);
            // A missing challenge house is logged and reported as None instead of throwing.
            if (challenge == null)
            {
                SkyDebug.LogError("[ViewChallengeUtil].GetChallengeHouseStatus ChallengeHouse not found for [" + challengeHouseId + "]");
                return ChallengeHouseStatus.None;
            }

            return challenge.status;
        }

        public static string GetRatingText(float rating)
        {
            // Example: 3.456 becomes the star sprite tag followed by "3.46". The using declaration
            // disposes the builder only after ToString has produced the result.
            using var str = StringBuild.Get();

            str.Append("<sprite name=\"Star\" tint=1>");
            str.Append(rating.ToString("0.00"));

            return str.ToString();
        }
    }
}
