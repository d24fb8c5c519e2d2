/*
 * Scripted "FirstCamper" tutorial. It triggers once the camp room is unlocked and a tent slot has
 * an unlocked player decor. It then scrolls to the camp, plays dialogs, spawns a camping guest at
 * that tent, and guides the player through admitting it and collecting payment. While the AI is
 * pause-locked, a private coroutine kept in updateCoroutine updates just that guest and its camp
 * dispatch each frame. GetDecorSlotTentIdWithDecor chooses the slot and GetAIDispatchByDecorSlotId
 * maps it to a dispatch, and both use the same tent slot ids from CoreGameSettings.
 */
using I2.Loc;
using System.Collections;
using Miraren;
using Miraren.Analytics;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAIFirstCamperSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "FirstCamper";

        /// <summary>
        /// Holds the handle of the per-guest update coroutine started in ExecuteTutorial, so it can
        /// be stopped after the final dialog.
        /// </summary>
        Coroutine updateCoroutine;

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId()
        {
            return "ShowLodge";
        }

        public override bool IsTrigger(GameLogicContext context)
        {
            var coreGameSettings = CoreGameSettings.GetSettings ();
            // A completed tutorial never triggers again, and the room check keeps it from showing
            // before the camp is unlocked.
            if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) return false;

            if (!context.game.IsRoomUnlocked (coreGameSettings.campRoomId))
                return false;

            // The tent lookup doubles as the trigger condition, and ExecuteTutorial calls the same
            // lookup later to choose where the guest goes.
            return !string.IsNullOrEmpty(GetDecorSlotTentIdWithDecor(context));
        }

        string GetDecorSlotTentIdWithDecor(GameLogicContext context)
        {
            var coreGameSettings = CoreGameSettings.GetSettings ();
            // Tent 2 is checked first, then tent 1, then tent 3; for example, if tents 1 and 2
            // both have an unlocked decor, tent 2's slot id is returned.
            var decorSlots = new[]
            {
                coreGameSettings.campTent2DecorSlotId,
                coreGameSettings.campTent1DecorSlotId,
                coreGameSettings.campTent3DecorSlotId
            };

            if (context.game.GetDecorSlot(decorSlots[0]).CountNumPlayerDecorsUnlocked() > 0)
                return decorSlots[0];

            if (context.game.GetDecorSlot(decorSlots[1]).CountNumPlayerDecorsUnlocked() > 0)
                return decorSlots[1];

            if (context.game.GetDecorSlot(decorSlots[2]).CountNumPlayerDecorsUnlocked() > 0)
                return decorSlots[2];

            return null;
        }

        AIDispatchCamp GetAIDispatchByDecorSlotId(GameLogicContext context, string decorSlotId)
        {
            var coreGameSettings = CoreGameSettings.GetSettings ();
            // The code expects aiCoreGame to be an AIDispatchCoreGame, since the as-cast yields
            // null for any other type.
            var aiCoreGame = context.ai.aiCoreGame as AIDispatchCoreGame;

            if (decorSlotId == coreGameSettings.campTent1DecorSlotId)
                return aiCoreGame.aiDispatchCamp1;

            if (decorSlotId == coreGameSettings.campTent2DecorSlotId)
                return aiCoreGame.aiDispatchCamp2;

            if (decorSlotId == coreGameSettings.campTent3DecorSlotId)
                return aiCoreGame.aiDispatchCamp3;

            // Any id other than the three tent slots maps to null.
            return null;
        }

        /// <summary>
        /// Only tents whose state is a DecorSlotStateStory are reset to a null state; tents in
        /// other states are left untouched.
        /// </summary>
        void ClearCampDecorState(GameLogicContext context)
        {
            var coreGameSettings = CoreGameSettings.GetSettings ();

            foreach (var decorSlotId in new string[]
            {
                coreGameSettings.campTent1DecorSlotId,
                coreGameSettings.campTent2DecorSlotId,
                coreGameSettings.campTent3DecorSlotId
            })
            {
                var decorSlot = context.game.GetDecorSlot(decorSlotId);

                if (decorSlot.decorSlotState is DecorSlotStateStory)
                    decorSlot.SetDecorSlotState (null);
            }
        }

        /// <summary>
        /// Loops until StopCoroutine is called on updateCoroutine. Each frame it updates the
        /// spawned unit and then the camp dispatch with that frame's delta time.
        /// </summary>
        IEnumerator OnUpdateForSpecificAI(GameLogicContext context, long unitInstanceId, AIDispatchCamp dispatch)
        {
            while(true)
            {
                // The unit is looked up fresh each frame, and a null result only skips the unit
                // update for that frame.
                var unit = context.ai.GetAIUnit (unitInstanceId);
                if (unit != null) unit.OnUpdate (context.game, context.ai, context.view, Time.deltaTime);
                dispatch.OnUpdate10FPS (context, Time.deltaTime);
                yield return null;
            }
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");

            // The pause lock is keyed by TUTORIAL_ID, and DecPauseLock at the end releases it with
            // the same key.
            context.ai.IncPauseLock (TUTORIAL_ID);

            var tutorialView = context.view.GetSubView<TutorialSubView> ();
            TutorialSubViewController.StartInputLock ();

            //Move to Camping Site
            var roomSubView = context.view.GetSubView<RoomsSubView> ();
            // Setting the room makes the scroller move, and the wait below holds the dialogs until
            // scrolling has stopped on the camp.
            context.game.SetCurRoomId (CoreGameSettings.GetSettings ().campRoomId);

            while (roomSubView.roomScroller.isScrolling) yield return null;

            // Story states are cleared from the tents only when the next story id equals the type
            // name of Chap002MightyFortStoryData.
            if(context.game.storyManager.nextStoryId == typeof(Chap002MightyFortStoryData).Name)
                ClearCampDecorState (context);

            //Show Dialog
            yield return TutorialSubViewController.FullFigureDialog (context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", Util.UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Miraren.TravellersCafe.View.UnitSpeechBubble.Position.LEFT, ScriptLocalization.Tutorial_FirstCamper.A_ChefCleanTent),
                    DialogMessage.Create ("IcebreakerStaffUnitData", Miraren.TravellersCafe.View.UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Tutorial_FirstCamper.B_IceBreakerNotMighty, ScriptLocalization.Tutorial_FirstCamper.C_IceBreakerInvite),
                    DialogMessage.Create("ChefStaffUnitData", Util.UnitUtil.STAFF_SPRITE_CHEF_ANGRY, Miraren.TravellersCafe.View.UnitSpeechBubble.Position.LEFT, ScriptLocalization.Tutorial_FirstCamper.D_ChefBut)
                    ), true);

            yield return TutorialSubViewController.FullFigureDialog (context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("CampingRabbitGuestUnitData", Miraren.TravellersCafe.View.UnitSpeechBubble.Position.LEFT, ScriptLocalization.Tutorial_UnlockCamp.CampingRabbit01, ScriptLocalization.Tutorial_UnlockCamp.CampingRabbit02),
                    DialogMessage.Create (
                        "IcebreakerStaffUnitData",
                        Miraren.TravellersCafe.View.UnitSpeechBubble.Position.RIGHT,
                        ScriptLocalization.Tutorial_FirstCamper.Icebreaker01)
                    ), true);

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "icebreaker_dialog");

            //Find tent decorSlot that has decor
            var decorSlotId = GetDecorSlotTentIdWithDecor (context);
            // The tent uses the same priority order as IsTrigger, so the guest goes to the tent
            // that made the tutorial trigger.
            var aiDispatchCamp = GetAIDispatchByDecorSlotId (context, decorSlotId);

            aiDispatchCamp.OnUpdate10FPS (context, 0);
            // This instance id is shared by the update coroutine and the arrival wait below.
            var unitInstanceId = aiDispatchCamp.TutorialCreateUnit (context, "CampingRabbitGuestUnitData");

            float totalTimeWaited = 0;
            Unit unit = null;

            // Started before the wait, so the guest keeps being updated while this coroutine polls
            // for it.
            updateCoroutine = context.view.StartCoroutine (OnUpdateForSpecificAI (context, unitInstanceId, aiDispatchCamp));

            //Wait for camper to reach tent
            do
            {
                // The loop needs at least 2 seconds of summed frame time, plus an existing unit in
                // UnitStateCampWaitAtTent. For example, a guest that reaches the tent after 0.5 s
                // still keeps the loop running until about 2 s.
                unit = context.game.GetUnitByInstanceId (unitInstanceId);
                totalTimeWaited += Time.deltaTime;
                yield return null;
            } while(totalTimeWaited < 2.0f || unit == null || !(unit.unitState is UnitStateCampWaitAtTent));

            // The view is fetched once, and both tap prompts read its select button through
            // lambdas.
            var unitView = context.view.GetUnitView(unit.GetInstanceId ());
            var unitViewCampingComp = unitView.GetUnitViewComp<UnitViewCompCamping> ();

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "wait_for_camper_to_reach_tent");

            //Show Admit Camper Dialog
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble (
                context.view,
                tutorialView,
                () => { return unitView.GetSelectButton (); },
                FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstCamper.Guide02),
                new TutorialSubViewController.TapHandOptions()
                {
                    offset = new Vector2(-0.2f, 0.5f),
                    pointerDir = TutorialPointer.PointOrientation.BOTTOM_LEFT
                },
                new TutorialSubViewController.SpeechBubbleOptions()
                {
                    followOffset = new Vector2(0, -1),
                    arrowDir = SpeechBubble.PointerDirection.DOWN
                },
                null
                );

			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "admit_camper");

            //Wait for camper to start staying at tent -> camp start until
            var decorSlot = context.game.GetDecorSlot (decorSlotId);

            // Polls each frame until the slot reports a camper, which happens after the player has
            // admitted the guest.
            while(!AIDispatchCamp.IsHaveCamper (decorSlot))
            {
                yield return null;
            }

            // The camp end time is read once and compared with server time, not the local clock;
            // when the two are equal the loop still waits, and it exits on the first frame server
            // time is past it.
            var cdUntil = AIDispatchCamp.GetDecorSlotCampUntil (decorSlot);

            //Wait for Camper to Finish camping -> until campinguntil < servertime
            while(cdUntil >= ServerTimeSubManager.serverTimeUtc)
            {
                yield return null;
            }

			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 5, "camper_done_camping");

			//Show Dialog about done camping, tap to collect payment dialog
			yield return TutorialSubViewController.FullFigureDialog (context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "CampingRabbitGuestUnitData",
                        Miraren.TravellersCafe.View.UnitSpeechBubble.Position.LEFT,
                        ScriptLocalization.Tutorial_FirstCamper.CampingRabbit03,
                        ScriptLocalization.Tutorial_FirstCamper.CampingRabbit04
                    )
                ), true);

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 6, "camper_done_dialog");

			// The same select button is pointed at again, this time for collecting the payment.
			yield return TutorialSubViewController.TapWithHandAndSpeechBubble (
                context.view,
                tutorialView,
                () => { return unitView.GetSelectButton (); },
                FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstCamper.Guide05),
                new TutorialSubViewController.TapHandOptions()
                {
                    offset = new Vector2(-0.2f, 0.5f),
                    pointerDir = TutorialPointer.PointOrientation.BOTTOM_LEFT
                },
                new TutorialSubViewController.SpeechBubbleOptions()
                {
                    followOffset = new Vector2(0, -1),
                    arrowDir = SpeechBubble.PointerDirection.DOWN
                },
                null
                );

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 7, "collected_payment");

            yield return TutorialSubViewController.FullFigureDialog (context.game, context.view, tutorialView,
                DialogSequence.Create (
                    DialogMessage.Create("IcebreakerStaffUnitData", Miraren.TravellersCafe.View.UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Tutorial_FirstCamper.I_IceBreakerEyeShine, ScriptLocalization.Tutorial_FirstCamper.J_IceBreakerShovel),
                    DialogMessage.Create ("ChefStaffUnitData", Util.UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Miraren.TravellersCafe.View.UnitSpeechBubble.Position.LEFT, ScriptLocalization.Tutorial_FirstCamper.K_ChefDig),
                    DialogMessage.Create("IcebreakerStaffUnitData", Miraren.TravellersCafe.View.UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Tutorial_FirstCamper.L_IceBreakerHunt, ScriptLocalization.Tutorial_FirstCamper.M_IceBreakerUpgrade)
                ), true);

            // The per-guest updates stop only after the last dialog, so the guest and dispatch
            // keep updating through it.
            context.view.StopCoroutine (updateCoroutine);
            updateCoroutine = null;

            // Input and pause locks are released last, in the reverse order of how they were
            // taken.
            TutorialSubViewController.EndInputLock ();
            context.ai.DecPauseLock (TUTORIAL_ID);
        }
    }
}
