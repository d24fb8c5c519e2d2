/*
 * Points a tapping hand at the neighbor HUD button when neighbor choices are available. The first
 * time the neighbor select overlay opens on this instance, it plays a two-line dialog between the
 * partner and the player avatar under an input lock. The isSpoke field stops that dialog from
 * repeating on later runs of the same instance. OnDone decides completion from the
 * invited-neighbor player stat, not from the taps.
 */
using System.Collections;
using UnityEngine;

using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;

namespace Miraren.AdorableGarden.AI {
    public class GuideAIGardenInviteNeighborTutorialSubController : GuideAISubController {
        public const string TUTORIAL_ID = "GardenInvNeighbor";
        public override string GetGuideId() { return TUTORIAL_ID; }

        /// <summary>
        /// Set once the dialog has played; it lives on this instance only.
        /// </summary>
        private bool isSpoke;

        /// <summary>
        /// Requires no other guide running, IsGear_Neighbors reporting true and this guide not
        /// completed. It also requires a non-null neighborChoices list, the garden view displayed
        /// and no overlay open.
        /// </summary>
        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext) {

            return
                string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId) &&
                ConfigUtilExt.IsGear_Neighbors() &&
                !gardenContext.Game.guideManager.completedGuideIds.Contains(this.GetGuideId()) &&
                gardenContext.Game.avatarManager.neighborChoices != null &&
                gardenContext.View.IsViewDisplayed &&
                MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext,
            YardLogicContext yardContext, HouseLogicContext houseContext) {

            var hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            var neighborButton = hud.GetButton<NeighborHudButton>();
            var tutView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;

            bool isClicked = false;
            yield return tutView.ShowTappingHand(gardenContext.game, gardenContext.View,
                () => neighborButton.button,
                new TutorialViewExt.Placement { pos = new Vector2(100f, 0) },
                null,
                () => !gardenContext.View.IsViewDisplayed ||
                    ViewUIUtil.IsHaveOverlayOpen(),
                success => { isClicked = success; });
            // Stops when the hand was aborted or did not succeed; no lock has been taken yet.
            if (!isClicked) yield break;

            var oSubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // Polls each frame until the neighbor select overlay is in front. Unlike the gear
            // guide, this loop has no other exit.
            while(!(oSubView.GetFrontOverlay() is NeighborSelectView))
                yield return null;

            if (!this.isSpoke) {
                tutView.StartInputLock();

                // A 0.42 second pause, under input lock, between the overlay appearing and the
                // dialog starting.
                yield return new WaitForSeconds(0.42f);

                yield return tutView.ShowSpeechDialog(yardContext.Game, yardContext.View,
                    new DialogSequence(
                        new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.TOP_RIGHT,
                            "Guide/InvNeighbor/A_Help"),
                        new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.BOTTOM_LEFT,
                            "Guide/InvNeighbor/B_SpeedUp")
                    ),
                    isInputLockEnabled: true
                );

                // Marked before the lock is released, so a later run of this instance skips
                // straight to waiting on the overlay.
                this.isSpoke = true;
                tutView.EndInputLock();
            }

            // Keeps the coroutine running while the select overlay stays in front.
            while(oSubView.GetFrontOverlay() is NeighborSelectView)
                yield return null;

            yield break;
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext) {
            // Completion needs at least one recorded neighbor invite (stat above zero). Otherwise
            // the guide stays uncompleted and can trigger again while the other conditions hold.
            if (coreContext.game.playerStatsManager.GetPlayerStat(PlayerStat.INVITED_NEIGHBOR_TIMES, 0) > 0)
                coreContext.Game.guideManager.SetGuideCompleted(this.GetGuideId());
        }
    }
}
