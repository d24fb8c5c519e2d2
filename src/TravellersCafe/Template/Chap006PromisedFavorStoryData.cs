/*
 * Sets up a chapter six story with a 2200-star chest and a 10-gem reward, with the Richmond unit
 * as its story actor and no story project key. TellStory moves to the cafe room and waits for the
 * room scroller to stop. It then plays nine full-figure dialogs that alternate between the chef on
 * the right and Richmond on the left. Between the fourth and fifth dialogs it opens a cutscene
 * overlay through a shared helper and waits on that helper before the dialogs continue.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;

namespace Miraren.TravellersCafe.Template
{
    public class Chap006PromisedFavorStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// Unlike the chapter five story, this one sets an actor unit key, Richmond's, and leaves
        /// both the project and video keys at default.
        /// </summary>
        public Chap006PromisedFavorStoryData() : base(
            storyTitle: ScriptLocalization.Story_Chap006_PromisedFavor.A_Title,
            chestLoots: new LootData.Chest []
            {
                LootData.Chest.ChestStars(starAmount: 2200),
            },
            momLoots: new LootData.Chest []
            {
                LootData.Chest.ChestGems(gemAmount: 10),
            },
            storyActorUnitKey: RichmondSpecialUnitData.k_key,
            storyProjectKey: default,
            videoPromoteProjectKey: default)
        {
        }

        public override IEnumerator TellStory(GameLogicContext context)
        {

            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var roomsSubView = context.view.GetSubView<RoomsSubView>();

            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            // Polls once per frame; without this loop the dialogs below would start while the room
            // scroll is still moving.
            while (roomsSubView.roomScroller.isScrolling)
            {
                yield return null; // Wait until the rooms has stopped scrolling
            }

            // Every chef message here passes the default chef sprite explicitly, while Richmond's
            // messages omit a sprite argument and use the overload without one.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap006_PromisedFavor.B_ChefFavor)
                ),
                autoSkipIfNow: true
            );
            
            // Two localized lines in one message form a single Richmond turn; the next chef dialog
            // starts only after this whole turn ends.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(RichmondSpecialUnitData.k_key,  UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap006_PromisedFavor.C_RichmondPapaQuote,
                    ScriptLocalization.Story_Chap006_PromisedFavor.D_RichmondSoFine)
                ),
                autoSkipIfNow: true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap006_PromisedFavor.E_ChefRequest)
                ),
                autoSkipIfNow: true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(RichmondSpecialUnitData.k_key, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap006_PromisedFavor.E_RichmondPulls)
                ),
                autoSkipIfNow: true
            );
            
            // Uses the same folder-and-prefab-name addressing as chapter five, but points at the
            // chapter six folder; both strings must match the asset exactly.
            var cutsceneOverlayAsset = new SkyAssetPrefab(AssetLoadType.PROJECT, new[] { "cutscenes/chap006/prefabs", "Chap006RichmondGivesToken_Overlay" });
            // Yielding the helper's result leaves the open and wait timing to CutsceneViewUtil, so
            // this method has no fixed delay of its own and the next chef line starts when the
            // helper finishes.
            yield return CutsceneViewUtil.OpenOverlay(cutsceneOverlayAsset);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap006_PromisedFavor.F_ChefCarryThisAlways)
                ),
                autoSkipIfNow: true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(RichmondSpecialUnitData.k_key, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap006_PromisedFavor.G_RichmondReasons)
                ),
                autoSkipIfNow: true
            );
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap006_PromisedFavor.H_ChefGrabs)
                ),
                autoSkipIfNow: true
            );

            // Three localized lines in one message play as one Richmond turn, before the chef's
            // closing two-line reply.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(RichmondSpecialUnitData.k_key, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap006_PromisedFavor.I_RichmondCondition,
                    ScriptLocalization.Story_Chap006_PromisedFavor.J_RichmondReturn,
                    ScriptLocalization.Story_Chap006_PromisedFavor.K_RichmondRequest)
                ),
                autoSkipIfNow: true
            );
            
            // The closing dialog; once it finishes the coroutine ends, since nothing follows it in
            // TellStory.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap006_PromisedFavor.L_ChefNineLives,
                    ScriptLocalization.Story_Chap006_PromisedFavor.M_ChefGrabsToken)
                ),
                autoSkipIfNow: true
            );

        }
    }
}
