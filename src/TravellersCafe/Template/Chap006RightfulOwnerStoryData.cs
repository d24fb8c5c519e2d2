/*
 * Sets up a second chapter six story that pays a 2050-star chest and a 10-gem reward, with
 * Richmond as story actor. TellStory follows the same pattern as the other stories: move to the
 * cafe room, wait each frame until the room scroller stops, then chain full-figure dialogs.
 * Richmond and the chef speak in turn. After four dialogs, a cutscene overlay is opened through
 * the shared helper, and two more dialogs play once it returns.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;

namespace Miraren.TravellersCafe.Template
{
    public class Chap006RightfulOwnerStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// Only the title and star amount differ from the promised-favor story's constructor; the
        /// gem reward, actor key, and default project and video keys are the same.
        /// </summary>
        public Chap006RightfulOwnerStoryData() : base(
            storyTitle: ScriptLocalization.Story_Chap006_RightfulOwner.A_Title,
            chestLoots: new LootData.Chest []
            {
                LootData.Chest.ChestStars(starAmount: 2050),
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

            // The room change comes first, so the scroll check below waits on any movement this
            // call starts.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsSubView.roomScroller.isScrolling)
            {
                yield return null; // Wait until the rooms has stopped scrolling
            }

            // Unlike the other two stories, the first speaker here is Richmond, on the left, with
            // two lines in one turn.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(RichmondSpecialUnitData.k_key,  UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap006_RightfulOwner.A_RichmondBaaa,
                    ScriptLocalization.Story_Chap006_RightfulOwner.B_RichmondNoBread)
                ),
                autoSkipIfNow: true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap006_RightfulOwner.C_ChefWrap)
                ),
                autoSkipIfNow: true
            );
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(RichmondSpecialUnitData.k_key,  UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap006_RightfulOwner.D_RichmondWhatever)
                ),
                autoSkipIfNow: true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap006_RightfulOwner.E_ChefReturn)
                ),
                autoSkipIfNow: true
            );
            
            // The prefab is looked up by folder and name strings under the chapter six cutscene
            // folder; both must match the asset.
            var cutsceneOverlayAsset = new SkyAssetPrefab(AssetLoadType.PROJECT, new[] { "cutscenes/chap006/prefabs", "Chap006RevealMeownaLisa_Overlay" });
            // The next dialog begins only after the helper's yielded result completes, so any wait
            // before Richmond's lines comes from CutsceneViewUtil.
            yield return CutsceneViewUtil.OpenOverlay(cutsceneOverlayAsset);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(RichmondSpecialUnitData.k_key,  UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap006_RightfulOwner.F_RichmondWhy,
                    ScriptLocalization.Story_Chap006_RightfulOwner.G_RichmondNarrows,
                    ScriptLocalization.Story_Chap006_RightfulOwner.H_RichmondThief)
                ),
                autoSkipIfNow: true
            );

            // The last step of the coroutine is the chef's two-line reply, after which TellStory
            // ends.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap006_RightfulOwner.I_ChefNoThief,
                    ScriptLocalization.Story_Chap006_RightfulOwner.J_ChefYourHelp)
                ),
                autoSkipIfNow: true
            );
        }

    }
}
