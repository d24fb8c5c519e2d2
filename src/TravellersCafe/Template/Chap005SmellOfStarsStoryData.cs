/*
 * Sets up a chapter five story that grants a 1450-star chest and a 10-gem reward, and plays its
 * scene as a coroutine. TellStory switches to the cafe room and waits for the room scroller to
 * settle. It then plays a chain of full-figure dialogs, each finishing before the next starts.
 * Midway it opens a cutscene overlay itself, keeps it on screen through one chef line, then closes
 * it and pauses briefly before the last dialog, so the open and close calls must stay paired
 * around that dialog.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class Chap005SmellOfStarsStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// Rewards and keys passed to the base: one chest of 1450 stars, one gem chest of 10, and a
        /// default actor unit key. The story project key is the campfire decor slot type name taken
        /// through nameof, so renaming that type changes the key string.
        /// </summary>
        public Chap005SmellOfStarsStoryData() : base(
            storyTitle: ScriptLocalization.Story_Chap005_SmellOfStars.A_Title,
            chestLoots: new LootData.Chest []
            {
                LootData.Chest.ChestStars(starAmount: 1450),
            },
            momLoots: new LootData.Chest []
            {
                LootData.Chest.ChestGems(gemAmount: 10),
            },
            storyActorUnitKey: default, // Avatar story
            storyProjectKey: nameof(CafeCampfireDecorSlotData),
            videoPromoteProjectKey: default)
        {
        }

        public override IEnumerator TellStory(GameLogicContext context)
        {

            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var roomsSubView = context.view.GetSubView<RoomsSubView>();

            // The room is switched before the scroller is polled, so the loop below waits out any
            // scroll this call starts; if nothing is scrolling, the loop exits without waiting a
            // frame.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsSubView.roomScroller.isScrolling)
            {
                yield return null; // Wait until the rooms has stopped scrolling
            }

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap005_SmellOfStars.B_ChefWhatToDo,
                    ScriptLocalization.Story_Chap005_SmellOfStars.C_ChefFoundYou,
                    ScriptLocalization.Story_Chap005_SmellOfStars.D_ChefIdeas)
                ),
                autoSkipIfNow: true
            );
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(PromoterStaffUnitData.k_key, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap005_SmellOfStars.E_PromoterInterrupt)
                ),
                autoSkipIfNow: true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(YangFairyUnitData.k_key, UnitUtil.FAIRY_SPRITE_YANG, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap005_SmellOfStars.F_TwinkleBuzzAroundPromoter)
                ),
                autoSkipIfNow: true
            );

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(PromoterStaffUnitData.k_key, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap005_SmellOfStars.G_PromoterEasyThere)
                ),
                autoSkipIfNow: true
            );
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap005_SmellOfStars.H_ChefSmell,
                    ScriptLocalization.Story_Chap005_SmellOfStars.I_ChefAlessiaScent)
                ),
                autoSkipIfNow: true
            );
            
            
            var cutsceneOverlayAsset = new SkyAssetPrefab(AssetLoadType.PROJECT, new[] { "cutscenes/chap005/prefabs", "Chap005TwinkleNudgesOliver_Overlay" });
            // The overlay is created through the overlay controller singleton and opened by hand,
            // rather than through the helper the chapter six stories use, so this method can close
            // it itself later.
            var cutsceneOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UIOverlay>(cutsceneOverlayAsset);
            cutsceneOverlay.Open();
            // Holds for 1.2 seconds of scaled game time after opening, so the overlay is seen on
            // its own before the next dialog; at a time scale of zero this wait would not end.
            yield return new WaitForSeconds(1.2f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(ChefStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Story_Chap005_SmellOfStars.J_ChefHiding)
                ),
                autoSkipIfNow: true
            );

            // Closed only after the chef's hiding line, so that dialog plays over the overlay; the
            // 0.5 second pause then separates it from the promoter's nervous two-line reply.
            cutsceneOverlay.Close();
            yield return new WaitForSeconds(0.5f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(PromoterStaffUnitData.k_key, UnitUtil.STAFF_SPRITE_PROMOTER_NERVOUS, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Story_Chap005_SmellOfStars.K_PromoterShifts,
                    ScriptLocalization.Story_Chap005_SmellOfStars.L_PromoterShifts)
                ),
                autoSkipIfNow: true
            );
        }

    }
}
