using System.Collections;
using DG.Tweening;
using LootData;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;
using static Miraren.TravellersCafe.View.UnitSpeechBubble;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// Story chapter built from full-figure dialogues, with a letter overlay and a photo overlay
    /// shown between lines and short timed pauses around them.
    /// </summary>
    public class Chap005OliversSecretStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// Rewards are one chest of 1750 stars and one chest of 10 gems; the fourth and sixth base
        /// arguments are null and the fifth names a decor slot data asset.
        /// </summary>
        public Chap005OliversSecretStoryData() :
        base(I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.A_Title, new Chest[] { Chest.ChestStars(1750) }, new Chest[] { Chest.ChestGems(10) }, null, "CafeCampfireDecorSlotData", null)
        { }

        // Override the TellStory method to customize the story dialogue behavior
        public override IEnumerator TellStory(GameLogicContext context)
        {
            // Retrieve references to various subviews and components from the game context
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            // Both subviews are fetched once up front, so every dialogue and the scroll wait below
            // use the same instances.
            var roomsSubView = context.view.GetSubView<RoomsSubView>();

            // Set the current room ID to the cafe room
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);

            // Wait until the room scroll operation completes
            while (roomsSubView.roomScroller.isScrolling)
            {
                // Yielding null waits one frame per check, so no dialogue opens until the view has
                // finished moving to the café room.
                yield return null;
            }

            // Dialog sequence with Yang
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG,
                    UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.B_TwinkleBuzz)
                    ), true);

            // Continue dialog sequence with various characters
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK,
                    UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.C_Chef32Years)
                    ), true);

            // Each FullFigureDialog is yielded, so a line only appears after the previous dialogue
            // has finished.
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_ANGRY,
                    UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.D_ChefHiding)
                    ), true);

            // Two localized strings in one message are shown in turn by the same speaker, with a
            // single sprite and bubble side.
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("PromoterStaffUnitData", UnitUtil.STAFF_SPRITE_PROMOTER_NERVOUS,
                    UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.E_PromoterLaughs,
                    I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.F_PromoterNoHide)
                    ), true);

            // Wrap up the sequence with Yang fairy's dialogue before the cut-scene elements
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG,
                    UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.G_TwinklerDives)
                    ), true);

            // Create and open a cutscene overlay showing a letter overlay
            var hiddenRoomOverlayRef = new SkyAssetPrefab(AssetLoadType.Addressable, "cutscenes/chap005/prefabs", "Chap005OliverSecretNote_LetterOverlay");
            // The overlay is created and opened before the chef's next line, so the letter stays
            // on screen while that dialogue plays.
            var cutsceneOverlay = MonoBehaviourSingleton<UIOverlayController>.instance
                .CreateOverlay<UIOverlay>(hiddenRoomOverlayRef);
            // After opening, the 2 second wait gives the letter time to show before dialogue
            // covers it.
            cutsceneOverlay.Open();

            // Wait for a brief moment before proceeding to the next dialog line
            yield return new WaitForSeconds(2f);


            // Further dialog line from the chef
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_CRY,
                    UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.H_ChefWhat)
                    ), true);

            // Hide the cutscene overlay through its animator if it has a Hide trigger, otherwise close it
            var animator = cutsceneOverlay.GetComponent<Animator>();
            // Both checks must pass to use the animator: a missing Animator or a missing "Hide"
            // trigger falls through to Close.
            if (animator != null && animator.HasParameter("Hide", AnimatorControllerParameterType.Trigger))
            {
                // Setting the trigger only starts the hide animation; the overlay is not closed
                // here, so any close after it is up to the animator setup.
                animator.SetTrigger("Hide");
            }
            else
            {
                // Close is only reached when there is no usable Hide trigger.
                cutsceneOverlay.Close();
            }

            // Resume dialog with the promoter
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("PromoterStaffUnitData", UnitUtil.STAFF_SPRITE_PROMOTER_NERVOUS,
                    UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.I_PromoterSighs)
                    ), true);

            // Create and open a new cutscene overlay: Hooded Figure Photo Overlay and letting the player hear the Promoter talk
            var otherOverlayRef = new SkyAssetPrefab(AssetLoadType.Addressable, "cutscenes/chap005/prefabs", "Chap005HoodedFigure_PhotoOverlay");
            // Reusing the variable drops the letter overlay reference, so the letter must already
            // be hidden or closed above.
            cutsceneOverlay = MonoBehaviourSingleton<UIOverlayController>.instance
                .CreateOverlay<UIOverlay>(otherOverlayRef);
            cutsceneOverlay.Open();

            // The 1.2 second pause lets the photo show before the promoter speaks over it.
            yield return new WaitForSeconds(1.2f);

            // Promoter talks about the hooded figure
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left,
                    I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.J_PromoterHooded)
                    ), true);

            // The photo overlay is closed directly, with no Hide trigger check like the letter
            // overlay had.
            cutsceneOverlay.Close();

            // The half-second gap separates the photo closing from the chef's next line.
            yield return new WaitForSeconds(0.5f);

            // More dialogue leading into the conclusion of the chapter
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                    UnitSpeechBubble.Position.Right, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.K_ChefHandwriting, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.K_ChefHandwriting2)
                    ), true);

            // When no sprite constant is passed, the speaker is shown with whatever sprite that
            // DialogMessage.Create overload uses.
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.L_PromoterNotSure, I2.Loc.ScriptLocalization.Story_Chap005_OliversSecret.M_PromoterScales)
                    ), true);
        }
    }
}
