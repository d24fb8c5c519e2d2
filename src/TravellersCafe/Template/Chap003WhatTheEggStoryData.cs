/*
 * Plays a story scene that ends by making the player swipe to another room. The constructor passes
 * a title, a 725-star reward, an acorn-and-nail reward and a decor-slot id to the base class.
 * TellStory moves to the cafe room and waits for scrolling to stop. It shows a chef line, opens a
 * fairy-egg overlay with a panel-open sound, runs a dialog over it, closes it and continues the
 * dialog. It then turns on drag input, locks scrolling forward, shows a swiping hand and polls
 * until the sanctuary room is current. Finally it restores the lock and the drag flag and plays a
 * closing chef dialog.
 */
using System.Collections;
using I2.Loc;
using Miraren.Audio;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class Chap003WhatTheEggStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// Named arguments are used here. The secondary list holds 666 acorns, passed as a long,
        /// and one nail.
        /// </summary>
        public Chap003WhatTheEggStoryData() : base(ScriptLocalization.Story_Chap003_WhatTheEgg.A_Title, 
            rewardList: new[] {LootData.Chest.ChestStars(725)},
            rewardList2: new[] {LootData.Chest.ChestAcorn(666L), LootData.Chest.ChestNail(1) }, 
            specialEmployeeId: "CafeCampfireDecorSlotData") { }

        public override IEnumerator TellStory(GameLogicContext context)
        {
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            
            while (roomsSubView.roomScroller.isScrolling)
                yield return null;
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", 
                        UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, ScriptLocalization.Story_Chap003_WhatTheEgg.B_ChefSeenThis)));
            // The overlay opens with a sound effect and a half-second wait before the next dialog.
            // Unlike the null-conditional calls in the heirloom story, Open and Close here are
            // called directly.
            SkyAssetPrefab prefab =
                new SkyAssetPrefab(AssetLoadType.GAME, "cutscenes/chap003/prefabs", "Chap003FairyEgg_Overlay");
            UIOverlay photoOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UIOverlay>(prefab);
            photoOverlay.Open();
            AudioTrigger.PlaySound("SFX_PanelOpen");
            yield return new WaitForSeconds(0.5f);
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(
                    DialogMessage.Create("PromoterStaffUnitData", (UnitSpeechBubble.Position.Left), ScriptLocalization.Story_Chap003_WhatTheEgg.C_PromoterSure),
                    DialogMessage.Create("ChefStaffUnitData", 
                        UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_WhatTheEgg.D_ChefOfCourse,
                        ScriptLocalization.Story_Chap003_WhatTheEgg.E_ChefForCooking)));
            photoOverlay.Close();
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(
                    DialogMessage.Create("PromoterStaffUnitData", (UnitSpeechBubble.Position.Left), 
                        ScriptLocalization.Story_Chap003_WhatTheEgg.F_PromoterDontCook,
                        ScriptLocalization.Story_Chap003_WhatTheEgg.G_PromoterSheAngers),
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_WhatTheEgg.H_ChefFairyEgg),
                    DialogMessage.Create("PromoterStaffUnitData", (UnitSpeechBubble.Position.Left), 
                        ScriptLocalization.Story_Chap003_WhatTheEgg.I_PromoterTrendy)));
            
            // The cafe room is selected again and the method waits for the scroller to stop, so
            // the swipe step always starts from the cafe.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            
            while (roomsSubView.roomScroller.isScrolling)
                yield return null;

            // The current drag flag is saved so it can be restored after the swipe. Setting the
            // flag to true lets drag input through while the hand prompt is shown.
            bool originalProcessDrag = SelectiveInputModule.current.isProcessDrag;
            SelectiveInputModule.current.isProcessDrag = true;
            roomsSubView.roomScroller.gameObject.AddComponent<SelectiveInputTarget>();
            // Setting isLockDir together with lockDir FORWARD limits scrolling to the forward
            // direction, the same direction the hand animation shows.
            roomsSubView.roomScroller.isLockDir = true;
            
            roomsSubView.roomScroller.lockDir = RoomData.RoomDir.FORWARD;
            
            TutorialSubViewController.DisplaySwipingHand(tutorialView, RoomData.RoomDir.FORWARD, null);

            // This loop polls once per yield and has no timeout, so the story stays here until the
            // current room equals the sanctuary room id.
            while (context.game.CurRoomId != CoreGameSettings.GetSettings().sanctuaryRoomId)
                yield return null;
            
            // Teardown runs in this order: the hand stops, the direction lock is cleared, and the
            // drag flag returns to its saved value.
            TutorialSubViewController.StopSwipingHand(tutorialView);
            roomsSubView.roomScroller.isLockDir = false;
            SelectiveInputModule.current.isProcessDrag = originalProcessDrag;
            // A half-second pause follows arrival in the sanctuary before the chef explains what
            // is locked there.
            yield return new WaitForSeconds(0.5f);
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", 
                        UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_WhatTheEgg.J_ChefLocked,
                        ScriptLocalization.Story_Chap003_WhatTheEgg.K_ChefHelp,
                        ScriptLocalization.Story_Chap003_WhatTheEgg.L_ChefUnlock)));
        }
    }
}
