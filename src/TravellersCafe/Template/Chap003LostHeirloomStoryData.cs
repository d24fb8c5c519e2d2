/*
 * Plays a story scene as a coroutine. The constructor hands the base class a title, a 625-star
 * reward, a 10-gem reward and a unit-data id. TellStory moves to the cafe room and waits until the
 * room scroller settles. It then yields a chain of full-figure dialogs between the Richmond and
 * chef units. Partway through, a photo overlay is opened, its animator is triggered to switch
 * pictures between two Richmond dialogs, and it is closed before the chef's last exchange. The
 * overlay steps are placed between specific dialogs, so reordering them changes which lines play
 * over the photo.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class Chap003LostHeirloomStoryData : LogicProjectStoryData
    {
        /// <summary>
        /// The final string is the same unit-data id that the dialogs below use for the left-side
        /// speaker.
        /// </summary>
        public Chap003LostHeirloomStoryData() : base(ScriptLocalization.Story_Chap003_LostHeirloom.A_Title, 
            new[] {LootData.Chest.ChestStars(625)},
            new[] {LootData.Chest.ChestGems(10)},
            "RichmondSpecialUnitData") { }

        /// <summary>
        /// Each yield hands control back to whatever drives this iterator, so no step after a yield
        /// runs until the driver resumes it.
        /// </summary>
        public override IEnumerator TellStory(GameLogicContext context)
        {
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

            // The view switches to the cafe room, then the loop below yields once per pass until
            // the scroller reports it is no longer scrolling, so the first dialog opens on a
            // settled room.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            
            while (roomsSubView.roomScroller.isScrolling)
                yield return null;
            //food
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(
                    DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.Story_Chap003_LostHeirloom.B_RichmondFoodInsult)));
            // A sequence plays its messages in order. A message with several localized strings
            // shows them one after another for that speaker. The chef messages pass an explicit
            // sprite, while the Richmond messages do not.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", 
                        UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, ScriptLocalization.Story_Chap003_LostHeirloom.C_ChefImpossibleMeat),
                    DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_LostHeirloom.D_RichmondGood,
                        ScriptLocalization.Story_Chap003_LostHeirloom.E_RichmondShowOff,
                        ScriptLocalization.Story_Chap003_LostHeirloom.F_RichmondRealReason),
                    DialogMessage.Create("ChefStaffUnitData",
                        UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_LostHeirloom.G_ChefTellMeMore,
                        ScriptLocalization.Story_Chap003_LostHeirloom.H_ChefAlessiaDisppeared,
                        ScriptLocalization.Story_Chap003_LostHeirloom.I_ChefScarletPaw),
                    DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_LostHeirloom.J_RichmondHole,
                        ScriptLocalization.Story_Chap003_LostHeirloom.K_RichmondNews,
                        ScriptLocalization.Story_Chap003_LostHeirloom.L_RichmondAcceptance)));
            //photo animation
            SkyAssetPrefab prefab =
                new SkyAssetPrefab(AssetLoadType.GAME, "cutscenes/chap003/prefabs", "Chap003MeownaLisa_PhotoOverlay");
            // The overlay comes from a prefab in the chap003 cutscene folder through the singleton
            // overlay controller. After it opens, the half-second wait runs before the next
            // dialog, so the photo is visible for at least that long first.
            UIOverlay photoOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UIOverlay>(prefab);
            photoOverlay.Open();
            yield return new WaitForSeconds(0.5f);
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_LostHeirloom.M_RichmondMeownaLisa,
                        ScriptLocalization.Story_Chap003_LostHeirloom.N_RichmondStolen)));
            
            // Every step here is null-conditional. If the overlay, its child named CutscenePhoto
            // or that child's Animator is missing, the Switch trigger is skipped instead of
            // throwing. It fires after the first two photo lines and before the next two.
            photoOverlay?.transform.Find("CutscenePhoto")?.GetComponent<Animator>()?.SetTrigger("Switch");
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_LostHeirloom.O_RichmondReplaced,
                        ScriptLocalization.Story_Chap003_LostHeirloom.P_RichmondStolen)));
            // The overlay closes after the second photo dialog and before the chef's angry reply.
            // This close is null-conditional, while the Open call above is not.
            photoOverlay?.Close();
            // The chef speaks here with the angry sprite, in place of the default sprite used
            // earlier.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData",
                        UnitUtil.STAFF_SPRITE_CHEF_ANGRY, UnitSpeechBubble.Position.Right, ScriptLocalization.Story_Chap003_LostHeirloom.Q_ChefNoThief),
                    DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_LostHeirloom.R_RichmondKeys,
                        ScriptLocalization.Story_Chap003_LostHeirloom.S_RichmondNarrowEyes,
                        ScriptLocalization.Story_Chap003_LostHeirloom.T_RichmondSuspicious)));
        }
    }
}
