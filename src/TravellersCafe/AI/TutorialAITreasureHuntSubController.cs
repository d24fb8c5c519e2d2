/*
 * Runs the scripted treasure hunt tutorial once the camp room is open and its lodge slot has at
 * least one player decor unlocked. IsTrigger decides whether the sequence should start, and
 * ExecuteTutorial then drives it as a coroutine. The coroutine scrolls to the camp, plays dialogs,
 * points a hand at the lodge and then at the first unclaimed dig spot, and lets the player act
 * freely until every overlay is closed. Input lock and AI pause lock are taken at the start and
 * released at the end, with the input lock briefly dropped while the player finishes the hunt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.Analytics;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using I2.Loc;

namespace Miraren.TravellersCafe.AI
{
	public class TutorialAITreasureHuntSubController : TutorialAISubController
    {
        // ==================================================================================================================
        #region consts. ==================================================================================================
        public const string TUTORIAL_ID = "TreasureHunt";

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        /// <summary>
        /// Chains this sequence to the id that TutorialAIUnlockSkinSubController reports as its
        /// own.
        /// </summary>
        protected override string GetNextTutorialId()
        {
            return "UnlockSkin";
        }
        #endregion ////////////////////////////////////////////////////////// consts. ///////
        // ==================================================================================================================


        // ==================================================================================================================
        #region TutorialAISubController. =================================================================================
        public override bool IsTrigger(GameLogicContext context)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();

            // The checks run cheapest first and each one rejects early, so a completed tutorial
            // never reaches the room or slot lookups.
            if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId()))
                return false;
            if (context.game.IsRoomUnlocked(settings.campRoomId) == false)
                return false;
            DecorSlot decorSlot = context.game.GetDecorSlot(settings.campLodgeDecorSlotId);
            if (decorSlot == null)
                return false;
            // Requires at least one unlocked player decor in the lodge slot: a count of 0 keeps
            // this tutorial off (the camp-unlock tutorial triggers instead), while 1 or more lets
            // it start.
            return decorSlot.CountNumPlayerDecorsUnlocked() > 0;
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            // Input lock and pause lock are paired with EndInputLock and DecPauseLock at the end;
            // the pause lock is keyed by TUTORIAL_ID so the matching release uses the same key.
            TutorialSubViewController.StartInputLock();
            context.ai.IncPauseLock(TUTORIAL_ID);
            RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
            // Changing the room starts a scroll, and the loop below polls once per frame until it
            // stops, so later highlights target views already on screen.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().campRoomId);
            while (roomsSubView.roomScroller.isScrolling == true)
                yield return null;
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "scroll_to_camp");

            StoryBeatAISubController storyBeatController = context.ai.GetSubController<StoryBeatAISubController>();
            // When the lodge story is the next one queued, any story state on the lodge slot is
            // cleared before the player is asked to tap the lodge; the skin tutorial starts that
            // same story at its end.
            if (context.game.storyManager.nextStoryId == typeof(Chap002AdventureLodgeStoryData).Name)
            {
                DecorSlot lodgeSlot = context.game.GetDecorSlot(CoreGameSettings.GetSettings().campLodgeDecorSlotId);
                if (lodgeSlot.decorSlotState is DecorSlotStateStory)
                    lodgeSlot.SetDecorSlotState(null);
            }

            // dialog:
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create(typeof(ChefStaffUnitData).Name, Util.UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Tutorial_TreasureHunt.A_ChefNail,
                    ScriptLocalization.Tutorial_TreasureHunt.B_ChefUpgraded
                )
                , DialogMessage.Create(typeof(IcebreakerStaffUnitData).Name, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Tutorial_TreasureHunt.C_IceBreakerStartDig
                )
            ), true);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "intro_dialog_done");

            // Tops up picks only when fewer than 3 are held: 0 becomes 2 and 2 becomes 4, while 3
            // or more is left unchanged.
            if (context.game.GetResourceCount(SpecType.Picks) < 3)
                context.game.ModifyResourceCount(SpecType.Picks, 2);

            // The lambda looks up the slot view each time it is called rather than capturing one
            // now, so it still finds the button if the view is rebuilt during the tap sequence.
            System.Func<MonoBehaviour> getLodgeButtonFunc = () => context.view.GetDecorSlotView(CoreGameSettings.GetSettings().campLodgeDecorSlotId).selectableObj;
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, getLodgeButtonFunc, new TutorialSubViewController.TapHandOptions { offset = new Vector2(0, 0), parent = tutorialView.tutorialCanvas.transform });
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_lodge");

            // Tapping the lodge opens the treasure hunt screen asynchronously; this waits frame by
            // frame until it is the front overlay before the next dialog plays over it.
            while ((MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as TreasureHuntOverlay) == null)
                yield return null;
            UIOverlay treasureHuntOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create(typeof(IcebreakerStaffUnitData).Name, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Tutorial_TreasureHunt.Icebreaker02,
                    ScriptLocalization.Tutorial_TreasureHunt.Icebreaker03
                )
            ), true);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 5, "intro_treasure_hunt_dialog");

            // The index is computed once from the model, and the lambda below uses it to pick the
            // matching view on the live overlay. For example, with claim flags [true, false,
            // false] the hand points at spot 1.
            int digSpotIndex = GetFirstUnclaimedDigSpot(context.game.treasureHuntManager.treasureHuntMap);
            // Re-reads the front overlay on each call, so it depends on the treasure hunt overlay
            // still being in front while the hand is shown.
            System.Func<MonoBehaviour> getFirstDigButtonFunc = () => (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as TreasureHuntOverlay).mapView.digSpotViews[digSpotIndex].button;
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, getFirstDigButtonFunc, FloatMessage.ToMessage(ScriptLocalization.Tutorial_TreasureHunt.Guide04),
                new TutorialSubViewController.TapHandOptions { offset = new Vector2(-0.2f, 0), pointerDir = TutorialPointer.PointOrientation.HandRight }
                , new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(0, -1), arrowDir = SpeechBubble.PointerDirection.Up });
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 6, "first_dig_done");

            // From here the player controls the hunt freely; input stays unlocked until every
            // overlay has been closed.
            TutorialSubViewController.EndInputLock();

            // Waits for no overlay at all, not just for the treasure hunt one to close, so popups
            // opened from the hunt also have to be dismissed first.
            while (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null)
                yield return null;
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 7, "closed_treasure_hunt_overlay");
            // Re-locks input for the closing dialog; the final EndInputLock below balances it.
            TutorialSubViewController.StartInputLock();

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create(typeof(IcebreakerStaffUnitData).Name, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Tutorial_TreasureHunt.Icebreaker05,
                    ScriptLocalization.Tutorial_TreasureHunt.Icebreaker06
                )
            ), true);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 8, "final_dialog");
            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();
        }

        /// <summary>
        /// Scans dig spots in list order and returns the first unclaimed index, or -1 when the map
        /// or its spot list is null or every spot is claimed.
        /// </summary>
        private int GetFirstUnclaimedDigSpot(TreasureHuntMap map)
        {
            if (map == null || map.digSpots == null)
                return -1;
            for (int i = 0; i < map.digSpots.Count; ++i)
            {
                if (map.digSpots[i].isClaimed == false)
                    return i;
            }
            return -1;
        }
        #endregion ////////////////////////////////////////// TutorialAISubController. ///////
        // ==================================================================================================================
    }
}
