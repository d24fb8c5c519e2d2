/*
 * Plays a short chapter-one story scene after scrolling to the cafe room and waiting for the
 * scroll to stop. One dialog pairs a promoter line with a chef reply, then a letter overlay is
 * shown through CutsceneViewUtil.OpenOverlay. After that, all overlays are cleared and a final
 * chef dialog follows. The constructor passes, in positional order: a localized title, an 80-star
 * chest array, a 10-gem chest array, a null, the campfire decor slot id and a 45-star chest array.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using BundleConstants = Miraren.BattlePop.Localize.BundleConstants;
using LocalizeKey = Miraren.BattlePop.Localize.LocalizeKey;
using Miraren.Util;
using Position = Miraren.TravellersCafe.View.UnitSpeechBubble.Position;

namespace Miraren.TravellersCafe.Template
{
    public class Chap001MeetMeStoryData: LogicProjectStoryData
    {
        public Chap001MeetMeStoryData() : base(
            LocalizeKey.Story_Chap001_MeetMeMaybe_A_Title.GetText(),
            new[] {LootData.Chest.ChestStars(80)},
            new[] {LootData.Chest.ChestGems(10)},
            null,
            CafeCampfireDecorSlotData.Id, 
            new[] {LootData.Chest.ChestStars(45)}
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

            // A single DialogSequence can mix speakers: here the promoter speaks at the top and
            // the chef answers at the bottom.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<PromoterStaffUnitData>(Position.Top,
                        LocalizeKey.Story_Chap001_MeetMeMaybe_B_PromoterNewLetter.GetText()),
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Position.Bottom,
                        LocalizeKey.Story_Chap001_MeetMeMaybe_C_ChefRips.GetText())), true);


            SkyAssetPrefab assetPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, BundleConstants.CUTSCENE_001_PREFABS_PATH, "Chap001MeetMeNote_LetterOverlay");
            // The three float values go to OpenOverlay unchanged, and this coroutine resumes only
            // when that routine finishes.
            yield return CutsceneViewUtil.OpenOverlay(assetPrefab, 0.2f, 1.2f, 2.0f);
           
            // Every overlay is cleared rather than closing one handle, because no reference to the
            // letter overlay is kept here.
            UIOverlayController.instance.ClearOverlays();
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_JOY, Position.Bottom,
                        LocalizeKey.Story_Chap001_MeetMeMaybe_D_ChefFool.GetText(),
                        LocalizeKey.Story_Chap001_MeetMeMaybe_E_ChefHint.GetText())), true);

        }                 
        
    }
}
