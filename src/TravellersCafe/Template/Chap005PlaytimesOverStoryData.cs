/*
 * Plays a scripted exchange between Silvertail and the chef after the view moves to the cafe room.
 * The constructor passes the base class a localized title, two chest arrays and the Silvertail
 * unit data key. TellStory is an iterator that first switches the room and polls the room scroller
 * until it stops. It then yields seven full-figure dialogs in a fixed order, alternating
 * Silvertail on the left with the chef on the right.
 */
using DG.Tweening;
using I2.Loc;
using LootData;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using System.Collections;
using UnityEngine;
using static Miraren.TravellersCafe.View.UnitSpeechBubble;
using Miraren.Util;

namespace Miraren.TravellersCafe.Template
{
    public class Chap005PlaytimesOverStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// The rewards are fixed: one 1900-star chest and one 10-gem chest, passed as separate
        /// arrays. The trailing string is the same unit data key that the Silvertail dialog lines
        /// below use.
        /// </summary>
        public Chap005PlaytimesOverStoryData() :
        base(I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.A_Title, new Chest[] { Chest.ChestStars(1900) },
            new Chest[] { Chest.ChestGems(10) }, "SilvertailSpecialUnitData")
        { }

        /// <summary>
        /// This must be driven as a coroutine. It yields null to wait a frame, and it yields each
        /// dialog so the next one is built only after the previous one hands control back.
        /// </summary>
        public override IEnumerator TellStory(GameLogicContext context)
        {
            // Retrieve references to various subviews and components from the game context
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            // Fetched only to reach roomScroller for the wait loop below.
            var roomsSubView = context.view.GetSubView<RoomsSubView>();

            // Set the current room ID to the cafe room
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);

            // Wait until the room scroll operation completes
            while (roomsSubView.roomScroller.isScrolling)
            {
                // Resumes on the next frame and checks again. If no scroll is running, the loop
                // body is skipped and the dialog starts at once. The room is set before the loop
                // so the poll covers any scroll that call begins.
                yield return null;
            }

            // Intro with Silvertail
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("SilvertailSpecialUnitData",
                    UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.B_SilvertailMotherIsHere,
                    I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.C_SilvertailComeHome)
                    ), true);

            // Chef lines pass an explicit sprite constant and switch between cry and default
            // expressions. The Silvertail lines before this call pass none.
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_CRY,
                    UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.D_ChefMichelle)
                    ), true);

            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("SilvertailSpecialUnitData",
                    UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.E_SilvertailMadam)
                    ), true);

            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                    UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.F_ChefMissing)
                    ), true);

            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("SilvertailSpecialUnitData",
                    UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.G_SilvertailWhat)
                    ), true);

            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                    UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.H_ChefEverything)
                    ), true);

            // This is the last beat and the only Silvertail line with an explicit sprite, the
            // angry one. Its three localized strings go into a single message. The coroutine ends
            // when this dialog finishes, with no cleanup step here.
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("SilvertailSpecialUnitData", UnitUtil.SPECIAL_GUEST_SPRITE_SILVERTAIL_ANGRY,
                    UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.I_SilvertailGivesUp, I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.J_SilvertailAudacity,
                    I2.Loc.ScriptLocalization.Story_Chap005_PlaytimeOver.K_SilvertailAngry)
                    ), true);
        }
    }
}
