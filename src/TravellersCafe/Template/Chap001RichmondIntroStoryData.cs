/*
 * Plays a chapter-one story scene with a long exchange between a special unit and the chef, then a
 * second dialog with a frightened chef. As in the other scenes, it first scrolls to the cafe room
 * and waits for the scroll to stop. The constructor passes a localized title, a 110-star chest
 * array and an array of 333 acorns plus 1 nail. It also sets specialUnitData by name to
 * RichmondSpecialUnitData.Id.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;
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
    public class Chap001RichmondIntroStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// specialUnitData is given by name, so any optional base parameters not passed here keep
        /// their default values.
        /// </summary>
        public Chap001RichmondIntroStoryData() : base(
            LocalizeKey.Story_Chap001_RichmondIntro_A_Title.GetText(),
            new[] { LootData.Chest.ChestStars(110) },
            new[] { LootData.Chest.ChestAcorn(333), LootData.Chest.ChestNail(1) },
            specialUnitData: RichmondSpecialUnitData.Id
        )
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

            // Messages alternate speakers within one sequence. The special unit's lines use the
            // Create(position, texts) form. The chef's lines use Create(1) followed by chained
            // setters for sprite state, key and message text.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create<RichmondSpecialUnitData>(Position.Top,
                        LocalizeKey.Story_Chap001_RichmondIntro_B_RichmondGoodNews.GetText(),
                        LocalizeKey.Story_Chap001_RichmondIntro_C_RichmondWandering.GetText()),
                    DialogMessage.Create<ChefStaffUnitData>(1)
                        .SetSpriteState(UnitUtil.STAFF_SPRITE_CHEF_THINK)
                        .SetKey(LocalizeKey.Story_Chap001_RichmondIntro_D_ChefMissions.GetText())
                        .SetMessage(LocalizeKey.Story_Chap001_RichmondIntro_E_ChefHere.GetText(), true),
                    DialogMessage.Create<RichmondSpecialUnitData>(Position.Top,
                        LocalizeKey.Story_Chap001_RichmondIntro_F_RichmondLuck.GetText()),
                    DialogMessage.Create<ChefStaffUnitData>(1)
                        .SetSpriteState(UnitUtil.STAFF_SPRITE_CHEF_JOY)
                        .SetMessage(LocalizeKey.Story_Chap001_RichmondIntro_G_ChefKid01.GetText(), true)
                        .SetKey(LocalizeKey.Story_Chap001_RichmondIntro_H_ChefKid02.GetText()),
                    DialogMessage.Create<RichmondSpecialUnitData>(Position.Top,
                        LocalizeKey.Story_Chap001_RichmondIntro_I_RichmondThankYou.GetText()))
                , true);
        
            // This is a separate FullFigureDialog call, so the frightened-chef line starts only
            // after the whole exchange above has finished.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                     DialogMessage.Create<ChefStaffUnitData>(1)
                         .SetSpriteState(UnitUtil.STAFF_SPRITE_CHEF_FRIGHTENED)
                         .SetMessage(LocalizeKey.Story_Chap001_RichmondIntro_I_ChefAlessia.GetText()))
                , true);   
        }
    }
}
