/*
 * Drives a scripted merge-board tutorial as a coroutine. IsTriggerWhenEnabled decides whether it
 * may start, ExecuteGuide leads the player from the garden HUD into the merge event overlay, and
 * OnDone records completion. ExecuteGuide holds a tutorial input lock for the whole run and
 * releases it before each early exit. When the full tutorial is not yet completed, it runs a
 * longer middle section: tapping a generator, merging its filler items up two steps with
 * FindItemsToMerge and DragToMerge, and tapping an order. Both paths end with a speech line and a
 * tapping hand on the store button.
 */
using Miraren.Analytics;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.Util.Config;
using System.Linq;
using I2.Loc;
using System.Collections;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIMergeIntroTutorialSubController : TutorialGuideAISubController
    {
        /// <summary>
        /// Returned by GetGuideId; once it is in the completed guide ids, IsTriggerWhenEnabled
        /// returns false.
        /// </summary>
        public const string TUTORIAL_ID = "ShortMergeIntoTutorial";
        /// <summary>
        /// Marked complete together with TUTORIAL_ID in OnDone; its absence from the completed ids
        /// selects the longer middle section of ExecuteGuide.
        /// </summary>
        public const string FULL_TUTORIAL_ID = "FullMergeIntoTutorial";

        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }
        #region Trigger Check
        /// <summary>
        /// Checks run cheapest-first and any failure returns false: merge unlocked, event
        /// definition found and active, completion gates, no overlay open, and a merge HUD button
        /// present for ExecuteGuide to point at.
        /// </summary>
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (!houseContext.Game.IsMergeUnlocked()) return false;

            var mergeEventDef = MergeEventDef.GetById(houseContext.Game.mergeEventManager.eventId);
            if (mergeEventDef == null || !mergeEventDef.IsActive()) return false;

            bool hasFinishedLongTut = gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);
            // When the live-ops config flag is on, a player who already finished the full tutorial
            // skips this short one.
            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew() && hasFinishedLongTut)
                return false;

            if(gardenContext.Game.guideManager.completedGuideIds.Contains(TUTORIAL_ID)) return false;

            if(ViewUIUtil.IsHaveOverlayOpen()) return false;

            var hudView = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            // The first tapping hand in ExecuteGuide targets this button, so the guide does not
            // start without it.
            if(hudView == null || hudView.GetButton<MergeHudButton>() == null) return false;

            return true;
        }
        #endregion
        
        /// <summary>
        /// Picks the first Idle item and the last Packed item with the given template id, so the
        /// two are always different objects. When either is missing it returns false with both
        /// positions left at (-1,-1). ExecuteGuide calls it again after every drag, so merging
        /// continues until no Idle/Packed pair of that template remains.
        /// </summary>
        bool FindItemsToMerge(HouseLogicContext houseLogicContext, string tgtItemId, out Vector2Int fromPos, out Vector2Int toPos)
        {
            var fromMergeItem = houseLogicContext.game.mergeEventManager.board.GetAll()
                .FirstOrDefault(item => item.templateId == tgtItemId && item.status == MergeItemStatus.Idle);
            var toMergeItem = houseLogicContext.game.mergeEventManager.board.GetAll()
                .LastOrDefault(item => item.templateId == tgtItemId && item.status == MergeItemStatus.Packed);

            fromPos = new Vector2Int(-1, -1);
            toPos = new Vector2Int(-1, -1);

            if (fromMergeItem == null || toMergeItem == null)
                return false;

            // Positions are read by uuid because DragToMerge looks the items up again by board
            // coordinates.
            fromPos = houseLogicContext.game.mergeEventManager.board.GetItemCoordinate(fromMergeItem.uuid);
            toPos = houseLogicContext.game.mergeEventManager.board.GetItemCoordinate(toMergeItem.uuid);

            return true;
        }

        private static MergeEventController GetEventController(BaseGame game)
        {
            MergeEventDef mergeEventDef = MergeEventDef.GetById(game.mergeEventManager.eventId);
            if(mergeEventDef == null) return null;
            return MergeEventController.GetMergeEventController(mergeEventDef.eventType);
        }

        /// <summary>
        /// Falls back to the fixed "AvatarYouUnitTemplate" speaker when the event has no
        /// controller; otherwise uses the first boss unit id.
        /// </summary>
        public static string GetTutorialUnitId(BaseGame game)
        {
            var mergeController = GetEventController(game);
            if(mergeController == null) return "AvatarYouUnitTemplate";

            return mergeController.GetBossUnitIds()[0];
        }

        #region Guide Execute
        
        /// <summary>
        /// Checks that both cells hold items and that the source matches tgtItemId, logging an
        /// error and ending otherwise. It then selects the source and keeps showing a dragging hand
        /// from the source view to the target view. Both views are resolved by uuid through lambdas
        /// on each pass. The loop ends only when the source uuid is gone from the board or its view
        /// is gone, which it treats as the merge having happened.
        /// </summary>
        public static IEnumerator DragToMerge(HouseLogicContext houseContext, UIMergeEventView mergeView, TutorialView tutorialView, string tgtItemId, Vector2Int fromPos, Vector2Int toPos)
        {
            var board = houseContext.Game.mergeEventManager.board;

            MergeItem fromItem = board.GetBoardItem(fromPos.x, fromPos.y);
            MergeItem toItem   = board.GetBoardItem(toPos.x, toPos.y);

            if (fromItem == null || toItem == null)
            {
                SkyDebug.LogError("[GuideAIMergeIntroTutorialSubController].DragToMerge Null Merge Item(s)");
                yield break;
            }
            if (tgtItemId != fromItem.templateId)
            {
                SkyDebug.LogError("[GuideAIMergeIntroTutorialSubController].DragToMerge Item mismatch [" + tgtItemId + "] vs [" + fromItem.templateId + "]");
                yield break;
            }

            var fromItemId = fromItem.uuid;
            var toItemId = toItem.uuid;

            // Selects the source only if it is not already selected.
            if(mergeView.boardView.SelectedItem != fromItem.uuid)
                mergeView.boardView.SetSelectedItem(fromItemId);

            System.Func<MonoBehaviour> startFunc = () => mergeView.boardView.GetItemView(fromItemId);

            bool isMerged = false;

            while (!isMerged)
            {
                yield return tutorialView.ShowDraggingHand(houseContext.Game, houseContext.View
                    , startFunc
                    , () => mergeView.boardView.GetItemView(toItemId));

                // Looks the source up again by uuid after each hand animation ends, to see whether
                // the merge consumed it.
                fromItem = board.GetBoardItemByUuid(fromItemId);
                if(fromItem == null || startFunc() == null || fromItem.uuid != fromItemId)
                {
                    isMerged = true;
                    break;
                }

                // Waits one frame before showing the hand again.
                yield return null;
            }
        }
        
        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            // True when FULL_TUTORIAL_ID is not among the completed ids; it gates the middle
            // section below and chooses the F_Shop line over G_NewSeasonRewards.
            bool hasFinishedLongTut = !gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);

            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            HouseSubView mergeSubView = houseContext.View.GetSubView<HouseSubView>();

            // Every yield break below calls EndInputLock first, so no exit path leaves input
            // locked.
            tutorialView.StartInputLock();

            // Requests the Garden view state, then polls every frame until the garden view reports
            // it is displayed.
            if (!gardenContext.View.IsViewDisplayed)
            {
                // The state-change request is sent only when something is subscribed to the event.
                if(houseContext.View.ViewEventGameViewStateChangeRequested != null)
                    houseContext.View.ViewEventGameViewStateChangeRequested.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Garden));

                while(!gardenContext.View.IsViewDisplayed)
                    yield return null;
            }
            #region Speech and Highlight

            string tutorialUnitId = GetTutorialUnitId(houseContext.Game);

            // The controller also supplies the intro, enter and currency text used later, so the
            // guide stops here without one.
            var curMergeController = GetEventController(houseContext.Game);
            if (curMergeController == null)
            {
                tutorialView.EndInputLock();
                yield break;
            }

            yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage[]
            {
                new DialogMessage(tutorialUnitId, UISpeechDialog.Position.TOP
                    , new StringParamLoc(curMergeController.GetTutorialIntroLine()))
            }));

            var hudView = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            MergeHudButton mergeButton = hudView?.GetButton<MergeHudButton>();

            if (mergeButton == null)
            {
                tutorialView.EndInputLock();
                yield break;
            }

            #region Tapping

            bool isClicked = false;

            // The hand is cancelled if the garden view leaves the screen or an overlay opens.
            // isClicked becomes true only if the tap went through.
            yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                () => mergeButton.button,
                new TutorialViewExt.Placement(new Vector2(0f, 0f), 0f),
                shouldCancelCheckOpt: () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
                isClickThroughCallbackOpt: (success) => isClicked = success
            );

            if(!isClicked)
            {
                tutorialView.EndInputLock();
                yield break;
            }
            #endregion
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            UIMergeEventView mergeView = null;

            // Polls each frame until the front overlay is the merge event view, and keeps waiting
            // for as long as it is not.
            while (true)
            { 
                var frontOverlay = overlaySubView.GetFrontOverlay();

                if (frontOverlay is UIMergeEventView)
                {
                    mergeView = frontOverlay as UIMergeEventView;
                    break;
                }

                yield return null;
            }

            // Waits for initialization because boardView and orderScroller are used below.
            while (!mergeView.IsInitialized)
                yield return null;
            #endregion

            if (hasFinishedLongTut)
            {
                #region Mid Part
                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage[]
                {
                    new DialogMessage(tutorialUnitId, UISpeechDialog.Position.BOTTOM
                        , new StringParamLoc(curMergeController.GetTutorialEnterLine()))
                }));

                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage[]
                {
                    new DialogMessage(tutorialUnitId, UISpeechDialog.Position.TOP
                        , new StringParamLoc(ScriptLocalization.Guide_MergeIntro.B_TapToSelect))
                }));

                tutorialView.StopHighlight();
                #region Tap genItem
                //Spawn MBItem from GenItem
                var mergeItems = houseContext.Game.mergeEventManager.board.GetAll();
                // Takes the first Idle board item whose template is a generator template and casts
                // it to MergeGenItem.
                MergeGenItem genMergeItem = mergeItems
                    .FirstOrDefault(curMergeItem => curMergeItem != null && curMergeItem.status == MergeItemStatus.Idle && MBItemTemplate.GetById(curMergeItem.templateId) is MBGenItemTemplate)
                    as MergeGenItem;

                if (genMergeItem == null)
                {
                    tutorialView.EndInputLock();
                    yield break;
                }

                // Follows generator template to filler item to the filler's series, which fixes
                // the item ids that later merges and the order must match.
                MBGenItemTemplate mbGenItemTemplate = MBItemTemplate.GetById(genMergeItem.templateId) as MBGenItemTemplate;
                MBItemTemplate fillerMatchItem = MBItemTemplate.GetById(mbGenItemTemplate.spawnFillerItemId);
                MBItemSeriesTemplate seriesTemplate = MBItemSeriesTemplate.GetById(fillerMatchItem.mbSeriesId);
                // The generator's view is looked up once and reused by both tapping hands.
                var genItemView = mergeView.boardView.GetItemView(genMergeItem.uuid);

                yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                    () => genItemView.button,
                    new TutorialViewExt.Placement(new Vector2(0f, 0f), 0f),
                    shouldCancelCheckOpt: () =>
                    {
                        // Cancels the hand when the generator has no charges left, energy is at or
                        // below zero, four or more Idle fillers are already on the board, or
                        // FindClosestVacantLoc returns a negative coordinate.
                        if (houseContext.Game.GetMergeBoardGenItemChargesLeft(genMergeItem) <= 0)
                            return true;

                        if (houseContext.Game.mergeEventManager.GetEnergy() <= 0)
                            return true;

                        int fillerItemCount = houseContext.Game.mergeEventManager.board.GetAll().Count(item => item != null && item.status == MergeItemStatus.Idle && item.templateId == mbGenItemTemplate.spawnFillerItemId);
                        if(fillerItemCount >= 4)
                            return true;

                        var emptyIdx = houseContext.Game.mergeEventManager.board.FindClosestVacantLoc(houseContext.Game, new Vector2Int(0, 0));
                        if(emptyIdx.x < 0 || emptyIdx.y < 0)
                            return true;

                        return false;
                    },
                    isClickThroughCallbackOpt: (success) => isClicked = success
                );
                #endregion
                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage[]
                {
                    new DialogMessage(tutorialUnitId, UISpeechDialog.Position.BOTTOM
                        , new StringParamLoc(ScriptLocalization.Guide_MergeIntro.C_TapToSpawn))
                }));
                #region Tap Fillers
                // Repeats the generator tap with the same cancel rules, so the player keeps
                // spawning fillers until a limit is hit. For example, once a tap raises the Idle
                // filler count from 3 to 4, the check returns true and the hand ends.
                yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                    () => genItemView.button,
                    new TutorialViewExt.Placement(new Vector2(0f, 0f), 0f),
                    shouldCancelCheckOpt: () =>
                    {
                        if (houseContext.Game.GetMergeBoardGenItemChargesLeft(genMergeItem) <= 0)
                            return true;

                        if (houseContext.Game.mergeEventManager.GetEnergy() <= 0)
                            return true;

                        int fillerItemCount = houseContext.Game.mergeEventManager.board.GetAll().Count(item => item != null && item.status == MergeItemStatus.Idle && item.templateId == mbGenItemTemplate.spawnFillerItemId);
                        if (fillerItemCount >= 4)
                            return true;

                        var emptyIdx = houseContext.Game.mergeEventManager.board.FindClosestVacantLoc(houseContext.Game, new Vector2Int(0, 0));
                        if (emptyIdx.x < 0 || emptyIdx.y < 0)
                            return true;

                        return false;
                    },
                    isClickThroughCallbackOpt: (success) => isClicked = success
                );
                #endregion
                //Merge items First time
                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage[]
                {
                    new DialogMessage(tutorialUnitId, UISpeechDialog.Position.BOTTOM
                        , new StringParamLoc(ScriptLocalization.Guide_MergeIntro.D_MergeToUpgrade))
                }));

                // Position of the filler in its series; the merge steps below work from this
                // index.
                int itemIndex = seriesTemplate.GetItemIndex(mbGenItemTemplate.spawnFillerItemId);

                #region Advanced Merge Items
                Vector2Int advFromPos;
                Vector2Int advToPos;
                // Merges filler pairs until no Idle/Packed pair of the filler remains.
                while (FindItemsToMerge(houseContext, mbGenItemTemplate.spawnFillerItemId, out advFromPos, out advToPos))
                {
                    yield return DragToMerge(houseContext, mergeView, tutorialView, mbGenItemTemplate.spawnFillerItemId, advFromPos, advToPos);
                }
                #endregion
                #region Merge New Items
                Vector2Int fromPos;
                Vector2Int toPos;
                // Merges the products one step up the series. For example, a filler at index 0
                // merges into index-1 items, and pairs of those merge into the index-2 item that
                // the order lookup below expects.
                while (FindItemsToMerge(houseContext, seriesTemplate.mbItemIds[itemIndex + 1], out fromPos, out toPos))
                {
                    yield return DragToMerge(houseContext, mergeView, tutorialView, seriesTemplate.mbItemIds[itemIndex + 1], fromPos, toPos);
                }
                #endregion
                //Fill first order
                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage[]
                {
                    new DialogMessage(tutorialUnitId, UISpeechDialog.Position.BOTTOM
                        , new StringParamLoc(ScriptLocalization.Guide_MergeIntro.E_CompleteOrder, curMergeController.GetCurrencyText()))
                }));
                // Picks the first order that asks for exactly one item, where that item is two
                // steps above the filler in its series.
                var mergeOrder = houseContext.Game.mergeEventManager.orders.orders.FirstOrDefault(order => order.itemIds.Count == 1 && order.itemIds[0] == seriesTemplate.mbItemIds[itemIndex + 2]);
                var orderView = mergeView.orderScroller.GetOrderCell(mergeOrder.orderId);
                #region Tap Order
                // This hand is never cancelled; it waits for the order tap.
                yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                    () => orderView.button,
                    new TutorialViewExt.Placement(new Vector2(0f, 0f), 0f),
                    shouldCancelCheckOpt: () => false,
                    isClickThroughCallbackOpt: (success) => isClicked = success
                );
                #endregion
                #endregion
            }

            StringParamLoc guideLine = null;

            // The closing line depends on the same flag as the middle section.
            if (hasFinishedLongTut)
            {
                guideLine = new StringParamLoc(ScriptLocalization.Guide_MergeIntro.F_Shop, curMergeController.GetCurrencyText());
            }
            else
            {
                guideLine = new StringParamLoc(ScriptLocalization.Guide_MergeIntro.G_NewSeasonRewards);
            }

            yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage[]
            {
                    new DialogMessage(tutorialUnitId, UISpeechDialog.Position.BOTTOM
                        , guideLine)
            }));

            #region Open Store
            //Open Store
            yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                    () => mergeView.StoreButton.button,
                    new TutorialViewExt.Placement(new Vector2(0f, 0f), 0f),
                    shouldCancelCheckOpt: () =>
                    {
                        // Cancelled once the merge event view is no longer the front overlay.
                        return !(overlaySubView.GetFrontOverlay() is UIMergeEventView);
                    },
                    isClickThroughCallbackOpt: (success) => isClicked = success
            );
            
            // Releases the lock taken at the start.
            tutorialView.EndInputLock();
            #endregion
        }
        #endregion
        /// <summary>
        /// Marks both ids complete, so neither this guide nor the full-tutorial gate lets it
        /// trigger again.
        /// </summary>
        public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            gardenContext.Game.guideManager.SetGuideCompleted(TUTORIAL_ID);
            gardenContext.Game.guideManager.SetGuideCompleted(FULL_TUTORIAL_ID);
        }
    }
}
