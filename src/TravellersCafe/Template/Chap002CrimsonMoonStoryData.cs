/*
 * Plays a chapter-two story scene after scrolling to the cafe room and waiting for the scroller to
 * stop. It runs two full-figure dialogs: an exchange between the special unit and an angry chef,
 * then four lines from the special unit alone. The constructor passes a localized title, a
 * 300-star chest array and an ad-skip ticket plus nail chest array. It also names
 * RichmondSpecialUnitData.Id as specialUnitData.
 */
using System.Collections;
using Miraren.BattlePop.Localize;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Position = Miraren.TravellersCafe.View.UnitSpeechBubble.Position;

namespace Miraren.TravellersCafe.Template
{
    public class Chap002CrimsonMoonStoryData : LogicProjectStoryData
    {
        public Chap002CrimsonMoonStoryData() : base(
            LocalizeKey.Story_Chap002_CrimsonMoon_A_Title.GetText(),
            new[] {LootData.Chest.ChestStars(300)},
            new[] {LootData.Chest.ChestAdSkipTix(1), LootData.Chest.ChestNail(1)},
            specialUnitData: RichmondSpecialUnitData.Id)
        {
        }
        
        public override IEnumerator TellStory(GameLogicContext context)
        {
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsSubView.roomScroller.isScrolling)
            {
                yield return null;   
            }

            // The chef's reply uses the chapter-one key Story_Chap001_RichmondIntro_I_ChefAlessia,
            // the same text that closes the chapter-one intro, shown here with the angry sprite.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create( 
                    DialogMessage.Create<RichmondSpecialUnitData>(Position.Top,
                        LocalizeKey.Story_Chap002_CrimsonMoon_B_RichmondRemember.GetText()),
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_ANGRY, Position.Bottom,
                        LocalizeKey.Story_Chap001_RichmondIntro_I_ChefAlessia.GetText()))
                , true);
            
            // All four lines come from one DialogMessage, so they share one speaker and the top
            // position.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,  
                DialogSequence.Create( 
                    DialogMessage.Create<RichmondSpecialUnitData>(Position.Top,
                        LocalizeKey.Story_Chap002_CrimsonMoon_D_RichmondFirstSemester.GetText(),
                        LocalizeKey.Story_Chap002_CrimsonMoon_E_RichmondMyGenerosity.GetText(),
                        LocalizeKey.Story_Chap002_CrimsonMoon_F_RichmondRejected.GetText(),
                        LocalizeKey.Story_Chap002_CrimsonMoon_G_RichmondDisappeared.GetText()))
                , true);
        }        
    }
}
