/*
 * Guides the first claim of tips from the cafe truck, and triggers only when the truck slot holds
 * exactly one unlocked player decor and that decor is the farm truck. It pauses the AI, locks
 * input, sets the truck slot's activation time into the past so its tips are recalculated, and
 * moves to the cafe room. It then shows a chef dialog, hand-guides a tap on the truck and then on
 * the claim-with-ads button of the tips view, and ends with a closing dialog. Both locks are
 * released at the end, and no further tutorial is chained ("None").
 */
using System;
using System.Collections;
using Miraren.Analytics;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using I2.Loc;
using FloatMessage = Miraren.UI.MetaUI.FloatMessage;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAIFirstClaimTruckSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "FirstClaimTruck";
        private const string TRUCK_FARM_DECOR_ID = "CafeTruckFarmDecorData";

        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId() {
            return "None";
        }

        /// <summary>
        /// Returns true only when this tutorial is unfinished, the cafe truck slot has exactly one
        /// unlocked player decor, and that decor is the farm truck. For example, a slot with the
        /// farm truck plus a second unlocked decor counts 2 and returns false.
        /// </summary>
        public override bool IsTrigger(GameLogicContext context) {
            var settings = CoreGameSettings.GetSettings();
            if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) {
                return false;
            }

            var truckSlot = context.game.GetDecorSlot(settings.cafeTruckDecorSlotId);
            if (truckSlot.CountNumPlayerDecorsUnlocked() != 1) {
                return false;
            }

            if (!truckSlot.IsUnlocked(TRUCK_FARM_DECOR_ID)) {
                return false;
            }

            return true;
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // Keyed by the tutorial ID, and DecPauseLock near the end must run with the same key
            // or the AI stays paused.
            context.ai.IncPauseLock(TUTORIAL_ID);
            TutorialSubViewController.StartInputLock();
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            DecorSlot truckSlot = context.game.GetDecorSlot(settings.cafeTruckDecorSlotId);
            // Sets the slot's last activation to a fixed far-past time, and the resource tips
            // cache is refreshed right after so it is rebuilt from that value.
            if (truckSlot != null) {
                truckSlot.lastActivateAt = new DateTimeOffset(1990, 1, 1, 1, 1, 1, TimeSpan.Zero);
            }
            context.game.UpdateTipsCache(SpecType.Resource);

            RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

            // Switching the room starts the room scroller, and the loop below waits for it to stop
            // before anything in the cafe is pointed at.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);

            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, 
                        UnitSpeechBubble.Position.Right, 
                        ScriptLocalization.Tutorial_FirstClaimTruck.A_ChefAutomate,
                        ScriptLocalization.Tutorial_FirstClaimTruck.B_ChefCollectTips)),
                    true);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "chef_dialog");

            DecorView truckDecorView = context.view.GetDecorSlotView(settings.cafeTruckDecorSlotId);
            
            // Read lazily, so the truck's selectable object is fetched when the tap helper calls
            // the lambda.
            Func<UnityEngine.MonoBehaviour> claimButSelect = () => {
                return truckDecorView.selectableObj;
            };
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, claimButSelect);
            
            while (!(UIOverlayController.instance.GetFrontOverlay() is CafeTipsClaimView)) {
                yield return null;
            }
            // One acorn is added once the tips claim view is in front, before its claim button is
            // pointed at.
            context.game.ModifyResourceCount(SpecType.Acorn, 1);
            
            CafeTipsClaimView claimView = UIOverlayController.instance.GetFrontOverlay() as CafeTipsClaimView;
            Func<UnityEngine.MonoBehaviour> claimButtonFunc = () => {
                return claimView.claimWithAdsButton;
            };
            // Default tap-hand options are passed, while the speech bubble is offset above the
            // button with a downward arrow.
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, claimButtonFunc,
                FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstClaimTruck.C_GuideCollectAcorns),
                default(TutorialSubViewController.TapHandOptions),
                new TutorialSubViewController.SpeechBubbleOptions() {followOffset = new UnityEngine.Vector2(0f, 0.3f), arrowDir = SpeechBubble.PointerDirection.Down});
                
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(DialogMessage.Create("ChefStaffUnitData", 
                        UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, 
                        UnitSpeechBubble.Position.Right, 
                        new StringParamLoc(ScriptLocalization.Tutorial_FirstClaimTruck.D_ChefFullDuration, 4),
                        ScriptLocalization.Tutorial_FirstClaimTruck.E_ChefReminder)),
                    true);

            // Releases the pause and input locks taken at the start, in reverse order.
            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();
        }
    }
}
