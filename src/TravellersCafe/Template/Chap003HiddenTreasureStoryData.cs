/*
 * Defines a story project that plays a scene between an Icebreaker staff unit and the chef. The
 * base receives the title, a stars reward, completion chests and the campfire decor slot name.
 * TellStory moves to the cafe room and waits for scrolling to stop. It then runs one long
 * alternating dialog sequence, opens an egg overlay with a sound effect, and holds it through one
 * more chef dialog. After closing the overlay, it waits a further fixed time before the coroutine
 * ends.
 */
using System.Collections;

using UnityEngine;

using I2.Loc;

using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;

using Miraren.TravellersCafe.View;



namespace Miraren.TravellersCafe.Template
{
    public class Chap003HiddenTreasureStoryData : LogicProjectStoryData {
        /// <summary>
        /// The same campfire decor slot name and the same kinds of completion chests as the other
        /// campfire chapters, but with different counts.
        /// </summary>
        public Chap003HiddenTreasureStoryData() : base(
            ScriptLocalization.Story_Chap003_HiddenTreasure.A_Title,
            rewardChests: new [] { LootData.Chest.ChestStars(525) },
            completionChests: new [] { LootData.Chest.ChestAcorn(586), LootData.Chest.ChestNail(1) },
            lootIconSkinPrefab: null,
            decorSlotDataName: "CafeCampfireDecorSlotData",
            completionVisitChests: null
        ) { }


        /// <summary>
        /// The steps run in order across frames: each yield return pauses the coroutine until the
        /// yielded dialog, wait or frame is done.
        /// </summary>
        public override IEnumerator TellStory(GameLogicContext context) {
            var tutView = context.view.GetSubView<TutorialSubView>();
            
            var roomsView = context.view.GetSubView<RoomsSubView>();
            
            // The room change starts the scroll. Checking isScrolling once per frame holds the
            // dialog back until the scroll is over, and blocks the story if it never ends.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsView.roomScroller.isScrolling) yield return null;
            
            // Eight messages in one sequence, alternating left (Icebreaker, no sprite argument)
            // and right (chef). The chef's sprite changes from think to default to angry and back
            // to default as the exchange goes on.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.B_IceBreakerWhySad
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.C_ChefMissing,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.D_ChefMeetStars
                    ), 
                    DialogMessage.Create(
                        "IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.E_IceBreakerDig
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.F_ChefButWhere
                    ),
                    DialogMessage.Create(
                        "IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.G_IceBreakerYanks
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_ANGRY, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.H_ChefOuch
                    ),
                    DialogMessage.Create(
                        "IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.I_IceBreakerPullAll
                    ), 
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.J_ChefEnlightened,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.K_ChefFranticDig
                    )
                ),
                true
            );

            // The egg overlay prefab is loaded from the chap003 cutscene folder in Resources by
            // this exact path and name.
            SkyAssetPrefab photoSkinPrefab = new SkyAssetPrefab(AssetLoadType.Resources,
                "cutscenes/chap003/prefabs", "Chap003FairyEgg_Overlay"
            );

            var photoOverlay = MonoBehaviourSingleton<UI.MetaUI.UIOverlayController>
                .instance.CreateOverlay<UI.MetaUI.UIOverlay>
                    (photoSkinPrefab);
            // The overlay is opened first and the sound is played right after it, in the same
            // frame, so the sound starts as the egg appears.
            photoOverlay.Open();
            
            // The sound is named by a string key, so a renamed clip is not caught at compile time.
            // The 0.0f is passed as it stands.
            AudioTrigger.PlaySound("SFX_ItemUnlock", 0.0f);

            // A half-second scaled-time pause lets the overlay show before the chef's two lines
            // start.
            yield return new WaitForSeconds(0.5f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.L_ChefStrangeEgg,
                        ScriptLocalization.Story_Chap003_HiddenTreasure.M_ChefHairpin
                    )),
                true
            );
            
            // Closed only after the chef's egg dialog returns, so the egg is visible for both of
            // those lines.
            photoOverlay.Close();

            // The coroutine does not finish until 0.677 seconds of scaled time have passed after
            // the close. Whatever waits on TellStory resumes only then.
            yield return new WaitForSeconds(0.677f);
        }
    }
}
