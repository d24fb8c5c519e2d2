/*
 * Plays a chapter-one story scene as a coroutine. It scrolls to the cafe room and runs a promoter
 * line, then chef dialogs while a photo overlay is open. After the photo closes, the player must
 * swipe right into the camp room before a last chef line. The constructor only passes fixed values
 * to LogicProjectStoryData. Each dialog is awaited by yielding the coroutine from
 * TutorialSubViewController.FullFigureDialog, so every step starts only after the one before it
 * ends.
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
using UnityEngine;
using Position = Miraren.TravellersCafe.View.UnitSpeechBubble.Position;

namespace Miraren.TravellersCafe.Template
{
    public class Chap001CampingMemoryStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// Base arguments are positional, so their order must match the LogicProjectStoryData
        /// constructor. Swapping the 175-star array with the 333-acorn plus 1-nail array would hand
        /// each to the other parameter.
        /// </summary>
        public Chap001CampingMemoryStoryData() : base(
            LocalizeKey.Story_Chap001_CampingMemory_A_Title.GetText(),
            new[] {LootData.Chest.ChestStars(175)},
            new[] {LootData.Chest.ChestAcorn(333), LootData.Chest.ChestNail(1)},
            null,
            CafeTruckDecorSlotData.Id, null)         
        {
        }
        
        public override IEnumerator TellStory(GameLogicContext context)
        {
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            // Setting the current room starts a scroll. The loop polls once per frame until the
            // scroller stops, so the first dialog never opens over a moving room.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsSubView.roomScroller.isScrolling)
            {
                yield return null;   
            }
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create<PromoterStaffUnitData>(Position.Top,
                        LocalizeKey.Story_Chap001_CampingMemory_B_PromoterFound.GetText())), true);

                
            // The photo prefab is loaded by name from the chapter-one cutscene bundle. After Open,
            // the 0.5 s wait delays the chef's lines until half a second after the photo appears.
            SkyAssetPrefab assetPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, BundleConstants.CUTSCENE_001_PREFABS_PATH, "Chap001CampingMemory_PhotoOverlay");
            var photoOverlay = UIOverlayController.instance.CreateOverlay<UIOverlay>(assetPrefab, null);
            photoOverlay.Open();
            yield return new WaitForSeconds(0.5f);
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_JOY, Position.Bottom,
                        LocalizeKey.Story_Chap001_CampingMemory_C_ChefAnniversary.GetText(),
                        LocalizeKey.Story_Chap001_CampingMemory_D_ChefClearWater.GetText(),
                        LocalizeKey.Story_Chap001_CampingMemory_E_ChefPersonalPainting.GetText())), true);
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_JOY, Position.Top,
                        LocalizeKey.Story_Chap001_CampingMemory_F_ChefPause.GetText(),
                        LocalizeKey.Story_Chap001_CampingMemory_G_ChefEyeWide.GetText())), true);
            
            // The photo stays open across both chef dialogs above and closes only after the second
            // one ends.
            photoOverlay.Close();
            
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Position.Bottom,
                        LocalizeKey.Story_Chap001_CampingMemory_H_ChefGenius.GetText(),
                        LocalizeKey.Story_Chap001_CampingMemory_I_ChefReminder.GetText(),
                        LocalizeKey.Story_Chap001_CampingMemory_J_ChefGoal.GetText())), true);
            
            // Scrolls back to the cafe room and waits again, so the swipe step below always starts
            // from the cafe view.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsSubView.roomScroller.isScrolling)
            {
                yield return null;   
            }  
            // The current drag flag is saved so it can be restored after the swipe. Until then,
            // drag is forced on, the scroller gets a SelectiveInputTarget, and scrolling is locked
            // to the right.
            var originalProcessDrag = SelectiveInputModule.current.isProcessDrag;
            SelectiveInputModule.current.isProcessDrag = true;
            roomsSubView.roomScroller.gameObject.AddComponent<SelectiveInputTarget>();
            roomsSubView.roomScroller.isLockDir = true;
            roomsSubView.roomScroller.lockDir = RoomData.RoomDir.Right;
            TutorialSubViewController.DisplaySwipingHand(tutorialView, RoomData.RoomDir.Right);                           
            // Polls each frame until the player's swipe has made the camp room current. There is
            // no timeout, so the story waits here until that happens.
            while (context.game.CurRoomId != CoreGameSettings.GetSettings().campRoomId)
            {
                yield return null;   
            }
            // Tear-down runs in reverse order: hide the hand hint, unlock the scroll direction,
            // then put back the saved drag flag.
            TutorialSubViewController.StopSwipingHand(tutorialView);
            roomsSubView.roomScroller.isLockDir = false;
            SelectiveInputModule.current.isProcessDrag = originalProcessDrag;
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( 
                    DialogMessage.Create<ChefStaffUnitData>(UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Position.Bottom,
                        LocalizeKey.Story_Chap001_CampingMemory_K_ChefUnlock.GetText())), true);

        }        
    }
}
