/*
 * Defines another Nina story project, with the same base setup as the other Nina chapter: stars as
 * the reward, one chest on completion, and Nina as the loot icon skin. TellStory moves to the cafe
 * room and waits for scrolling to stop, opens an item overlay after Nina's first line, and keeps
 * it open through all the later dialogs. Partway through, it looks up an Animator on a child of
 * the overlay and fires two triggers between the dialogs. The overlay is closed only at the very
 * end, after the last dialog returns.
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
    public class Chap003CuriousFindingsStoryData : LogicProjectStoryData {
        public Chap003CuriousFindingsStoryData() : base(
            ScriptLocalization.Story_Chap003_CuriousFindings.A_Title,
            rewardChests: new [] { LootData.Chest.ChestStars(825) },
            completionChests: new [] { LootData.Chest.ChestAdSkipTix(1) },
            lootIconSkinPrefab: "NinaSpecialUnitData",
            decorSlotDataName: null,
            completionVisitChests: null
        ) { }


        /// <summary>
        /// Each dialog below is awaited before the next step, and the animator triggers sit between
        /// dialogs, so each animation cue fires right after the player finishes the line before it.
        /// </summary>
        public override IEnumerator TellStory(GameLogicContext context) {
            var tutView = context.view.GetSubView<TutorialSubView>();
            
            var roomsView = context.view.GetSubView<RoomsSubView>();
            
            // The cafe room is selected first, and then the coroutine waits one frame at a time
            // while the room scroller reports that it is moving.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsView.roomScroller.isScrolling) yield return null;
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "NinaSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_CuriousFindings.B_NinaPhew
                    )),
                true
            );

            // The item overlay prefab is loaded from Resources. Its child named CutsceneItemPopup
            // is looked up further down by name, so the prefab's hierarchy must keep that child
            // name.
            SkyAssetPrefab itemSkinPrefab = new SkyAssetPrefab(AssetLoadType.Resources,
                "cutscenes/chap003/prefabs", "Chap003CuriousFindings_Overlay"
            );

            var itemOverlay = MonoBehaviourSingleton<UI.MetaUI.UIOverlayController>
                .instance.CreateOverlay<UI.MetaUI.UIOverlay>
                    (itemSkinPrefab);
            itemOverlay.Open();

            // Half a second of scaled time passes after the overlay opens, before Nina's reward
            // lines appear.
            yield return new WaitForSeconds(0.5f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "NinaSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_CuriousFindings.C_NinaReward,
                        ScriptLocalization.Story_Chap003_CuriousFindings.D_NinaBrushes
                    )),
                true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_CuriousFindings.E_ChefThanks,
                        ScriptLocalization.Story_Chap003_CuriousFindings.F_ChefSorts
                    )),
                true
            );
            
            // The null-conditional chain returns null if the overlay, the named child or its
            // Animator is missing. In that case both SetTrigger calls below are skipped, and the
            // dialogs still play.
            var itemAnim = 
                itemOverlay?.transform.Find("CutsceneItemPopup")?.GetComponent<Animator>();
            
            // Fired after the chef's thanks and before the chef's reaction line, so the animation
            // plays alongside that reaction.
            itemAnim?.SetTrigger("Rustle");
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_CuriousFindings.G_ChefWhat
                    )), 
                true
            );
            
            // Set after the chef's reaction returns, followed by a half-second wait so the reveal
            // can play before Nina speaks.
            itemAnim?.SetTrigger("Reveal");
            
            yield return new WaitForSeconds(0.5f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "NinaSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_CuriousFindings.H_NinaBadPainting
                    )),
                true
            );

            // The chef's last message holds two localized lines, taken from keys as they stand.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_CuriousFindings.I_ChefNotAny,
                        ScriptLocalization.Story_Chap003_CuriousFindings.G_ChefMeowna
                    )),
                true
            );
            
            // The overlay is closed after the last dialog with no wait after it, so the coroutine
            // ends as soon as the close is called.
            itemOverlay.Close();
        }
    }
}
