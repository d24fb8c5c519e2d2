/*
 * Defines a story project: its constructor passes a title and chest lists to the
 * LogicProjectStoryData base, and its TellStory coroutine plays the scene. The coroutine moves to
 * the cafe room and waits for the room scroller to settle. It then runs four chef dialogs in turn,
 * each awaited with yield return, so a dialog starts only after the previous one returns. A photo
 * overlay opens after the second dialog and closes after the third, so it shows only during that
 * third dialog.
 */
using System.Collections;

using UnityEngine;

using I2.Loc;

using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;

using Miraren.TravellersCafe.View;



namespace Miraren.TravellersCafe.Template
{
    public class Chap002DotingNoraStoryData : LogicProjectStoryData {
        /// <summary>
        /// The loot icon skin prefab and the completion visit chests are both null. The decor slot
        /// is given as a string name, so the compiler cannot catch a mismatch with the data asset's
        /// name.
        /// </summary>
        public Chap002DotingNoraStoryData() : base(
            ScriptLocalization.Story_Chap002_DotingNora.A_Title,
            rewardChests: new [] { LootData.Chest.ChestStars(250) },
            completionChests: new [] { LootData.Chest.ChestAcorn(412), LootData.Chest.ChestNail(1) },
            lootIconSkinPrefab: null,
            decorSlotDataName: "CafeCampfireDecorSlotData",
            completionVisitChests: null
        ) { }


        /// <summary>
        /// Each yield return gives control back to the coroutine's runner, so the steps below run
        /// strictly in order across frames, not in one call.
        /// </summary>
        public override IEnumerator TellStory(GameLogicContext context) {
            var tutView = context.view.GetSubView<TutorialSubView>();
            
            var roomsView = context.view.GetSubView<RoomsSubView>();
            
            // The room is switched first, and then the coroutine yields one frame at a time while
            // the scroller reports isScrolling, so the first dialog does not open mid-scroll. If
            // scrolling never stops, the coroutine never passes this loop.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsView.roomScroller.isScrolling) yield return null;
            
            // A single message from the chef with the think sprite, carrying two localized lines.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap002_DotingNora.B_ChefNoAlessia,
                        ScriptLocalization.Story_Chap002_DotingNora.C_ChefSomewhereElse
                    )),
                true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap002_DotingNora.D_ChefReunite
                    )),
                true
            );

            // The prefab is loaded from Resources by folder path and prefab name, and both strings
            // must match the asset's location.
            SkyAssetPrefab photoSkinPrefab = new SkyAssetPrefab(AssetLoadType.Resources,
                "cutscenes/chap002/prefabs", "Chap002DotingNora_PhotoOverlay"
            );

            // The overlay is made through the overlay controller singleton. The reference is kept
            // so that the same overlay can be closed after the next dialog.
            var photoOverlay = MonoBehaviourSingleton<UI.MetaUI.UIOverlayController>
                .instance.CreateOverlay<UI.MetaUI.UIOverlay>
                    (photoSkinPrefab);
            photoOverlay.Open();

            // Half a second of Unity scaled time passes between opening the photo and showing the
            // joy dialog.
            yield return new WaitForSeconds(0.5f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_JOY, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap002_DotingNora.D_ChefDote
                    )),
                true
            );
            
            // The overlay is closed only after the joy dialog returns. No wait follows the close,
            // so the last dialog starts in the same step.
            photoOverlay.Close();
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap002_DotingNora.E_Upgrade
                    )),
                true
            );
        }
    }
}
