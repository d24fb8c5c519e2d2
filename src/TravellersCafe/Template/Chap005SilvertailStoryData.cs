/*
 * Stages a short cafe-room conversation in which Silvertail and the chef trade lines. The
 * constructor gives the base class the localized title, a 1600-star chest, a 10-gem chest and the
 * Silvertail unit data key. TellStory then switches to the cafe room, waits for the room scroller
 * to settle, and yields five full-figure dialogs one after another.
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
    public class Chap005SilvertailStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// Same argument shape as Chap005PlaytimesOverStoryData; only the star amount differs, 1600
        /// against 1900.
        /// </summary>
        public Chap005SilvertailStoryData() : base(
            I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.A_Title, 
            new Chest[] { Chest.ChestStars(1600) }, 
            new Chest[] { Chest.ChestGems(10) }, 
            "SilvertailSpecialUnitData")
        { }

        public override IEnumerator TellStory(GameLogicContext context)
        {
            // Retrieve references to various subviews and components from the game context
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            // Fetched only to reach roomScroller for the wait loop.
            var roomsSubView = context.view.GetSubView<RoomsSubView>();

            // Set the current room ID to the cafe room
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);

            // Wait until the room scroll operation completes
            while (roomsSubView.roomScroller.isScrolling)
            {
                // Polls once per frame. The room change is requested before the loop so the wait
                // covers any scroll it triggers; if nothing is scrolling, the dialogs start
                // immediately.
                yield return null;
            }

            // Silvertail lines name no sprite constant, while every chef line in this story uses
            // STAFF_SPRITE_CHEF_DEFAULT.
            yield return TutorialSubViewController.FullFigureDialog(
               context.game, context.view, tutorialView,
               DialogSequence.Create(
                   DialogMessage.Create("SilvertailSpecialUnitData",
                   UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.B_SilvertailTsk)
                   ), true);

            // Three localized strings are grouped into one chef message, so they share one
            // speaker, sprite and bubble side.
            yield return TutorialSubViewController.FullFigureDialog(
               context.game, context.view, tutorialView,
               DialogSequence.Create(
                   DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                   UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.C_ChefApproaches, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.D_ChefGreeting, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.E_ChefNeverHere)
                   ), true);

            yield return TutorialSubViewController.FullFigureDialog(
               context.game, context.view, tutorialView,
               DialogSequence.Create(
                   DialogMessage.Create("SilvertailSpecialUnitData",
                   UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.F_SilvertailNeverHere, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.G_SilvertailLastTime)
                   ), true);

            yield return TutorialSubViewController.FullFigureDialog(
               context.game, context.view, tutorialView,
               DialogSequence.Create(
                   DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                   UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.H_ChefDineIn)
                   ), true);

            // Final dialog. When it returns, the coroutine ends, so anything that follows the
            // story is left to the caller.
            yield return TutorialSubViewController.FullFigureDialog(
               context.game, context.view, tutorialView,
               DialogSequence.Create(
                   DialogMessage.Create("SilvertailSpecialUnitData",
                    UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.I_SilvertailMeDine, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.J_SilvertailBringHome, I2.Loc.ScriptLocalization.Story_Chap005_Silvertail.K_SilvertailWhere)
                   ), true);
        }
    }
}
