/*
 * Plays a chapter-one story scene as a coroutine that scrolls to the cafe room and then shows four
 * full-figure chef dialogs in turn. A photo overlay is open only during the second dialog. Each
 * dialog sets its own chef sprite (think, cry, default) and bubble position. The constructor
 * passes a localized title, a 140-star chest array, a one-ticket ad-skip chest array, and the
 * campfire decor slot id as rewardDecorId.
 */
using System.Collections;
using Miraren.BattlePop.Localize;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;
using Miraren.Util;
using Position = Miraren.TravellersCafe.View.UnitSpeechBubble.Position;

namespace Miraren.TravellersCafe.Template
{
    public class Chap001IsAlessiaHomelessStoryData: LogicProjectStoryData
    {
        /// <summary>
        /// rewardDecorId is passed by name, so any optional base parameters not given here keep
        /// their default values.
        /// </summary>
        public Chap001IsAlessiaHomelessStoryData() : base(
            LocalizeKey.Story_Chap001_IsAlessiaHomeless_A_Title.GetText(),
            new[] {LootData.Chest.ChestStars(140)},
            new[] {LootData.Chest.ChestAdSkipTix(1)},
            rewardDecorId: CafeCampfireDecorSlotData.Id
            )
        {
        }

        public override IEnumerator TellStory(GameLogicContext context)
        {
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            // Waiting for isScrolling to clear keeps the opening dialog from starting while the
            // room is still moving.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsSubView.roomScroller.isScrolling)
            {
                yield return null;   
            }
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_THINK, Position.Bottom, //think
                        LocalizeKey.Story_Chap001_IsAlessiaHomeless_B_ChefTruth.GetText(),
                        LocalizeKey.Story_Chap001_IsAlessiaHomeless_C_ChefNoSchool.GetText(),
                        LocalizeKey.Story_Chap001_IsAlessiaHomeless_D_ChefWhereAreU.GetText(),
                        LocalizeKey.Story_Chap001_IsAlessiaHomeless_E_ChefTears.GetText())), true);

            // The overlay is created from the chapter-one cutscene bundle and opened 0.5 s before
            // the crying chef's line. It is closed right after that single dialog, before the
            // remaining two.
            SkyAssetPrefab assetPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, BundleConstants.CUTSCENE_001_PREFABS_PATH, "Chap001AlessiaHomeless_PhotoOverlay");
            var photoOverlay = UIOverlayController.instance.CreateOverlay<UIOverlay>(assetPrefab, null);
            photoOverlay.Open();
            yield return new WaitForSeconds(0.5f);
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_CRY, Position.Bottom,
                        LocalizeKey.Story_Chap001_IsAlessiaHomeless_F_ChefHomeless.GetText())), true);
            photoOverlay?.Close();
                        
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Position.Bottom,
                        LocalizeKey.Story_Chap001_IsAlessiaHomeless_G_ChefFindHer.GetText(),
                        LocalizeKey.Story_Chap001_IsAlessiaHomeless_H_ChefReminder.GetText())), true);
            
            // This is the last dialog of the scene, and when it finishes the TellStory coroutine
            // ends.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_THINK, Position.Bottom,
                        LocalizeKey.Story_Chap001_IsAlessiaHomeless_I_ChefQuestion.GetText())), true);
        }     
    }
}
