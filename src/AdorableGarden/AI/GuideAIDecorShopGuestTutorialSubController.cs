/*
 * Runs a guided introduction to the daily decor shop guest. IsTriggerWhenEnabled waits until the
 * shop is unlocked, this guide is unfinished, the garden view is idle, and the guest has landed
 * and is waiting. ExecuteGuide then locks input, scrolls and freezes the camera, plays dialog and
 * points a tapping hand at the guest. Each step rechecks the guest by the instance id captured at
 * the start, so a guest that left or was replaced ends the run quietly. ExecuteGuide leaves its
 * result in isTapped_, which OnDone reads to decide whether to mark the guide completed.
 */
using System.Collections;
using DG.Tweening;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIDecorShopGuestTutorialSubController : TutorialGuideAISubController
    {
        public const string TUTORIAL_ID = "DecorShopGuestTutorial";
        /// <summary>
        /// Longest wait, in summed Time.deltaTime seconds, for the shop overlay to open after the
        /// tap.
        /// </summary>
        private const float OPEN_WAIT_SEC = 2f;

        /// <summary>
        /// Reset at the start of each run and set only after the tap opened the shop overlay and
        /// the second dialog ended; OnDone reads it.
        /// </summary>
        private bool isTapped_;

        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        public static bool IsGuestTutorialCompleted(GardenGame game)
        {
            return game.guideManager.completedGuideIds.Contains(TUTORIAL_ID);
        }

        /// <summary>
        /// Returns false unless the decor shop AI sub-controller exists, the shop is unlocked, this
        /// guide is unfinished, the view is shown with no overlay, tutorial input is free, and the
        /// guest has landed.
        /// </summary>
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            GardenGame g = gardenContext.Game;
            if (gardenContext.Ai.GetAISubController<DailyDecorShopGardenAISubController>() == null)
                return false;
            if (!DailyDecorShopController.IsDecorShopUnlocked(g))
                return false;
            if (IsGuestTutorialCompleted(g))
                return false;
            if (!gardenContext.View.IsViewDisplayed)
                return false;
            if (ViewUIUtil.IsHaveOverlayOpen())
                return false;
            if (MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView.IsInputLocked())
                return false;
            return IsGuestLanded(gardenContext);
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            isTapped_ = false;
            TutorialView v = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            // Captured once so later checks can tell whether the live guest was swapped for
            // another.
            long guestInstanceId = DailyDecorShopGardenAISubControllerExt.GetLiveGuestInstanceId(gardenContext);
            v.StartInputLock();
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 1, "Start");

            yield return ScrollCameraToBottom(gardenContext);

            SetCameraScrollLocked(gardenContext, true);
            yield return v.ShowSpeechDialog(
                gardenContext.Game,
                gardenContext.View,
                new DialogSequence(
                    new DialogMessage(
                        "DailyDecorShopGuestUnitTemplate",
                        UISpeechDialog.Position.Left,
                        (StringParamLoc)"Guide/DecorShopGuest/A_Welcome"),
                    new DialogMessage(
                        "AvatarPartnerUnitTemplate",
                        UISpeechDialog.Position.Right,
                        (StringParamLoc)"Guide/DecorShopGuest/B_PartnerMerchant")),
                true);
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 2, "DialogEnd");

            // The guest may have left during the dialog; then the hand and second dialog are
            // skipped and isTapped_ stays false.
            if (IsGuestUnitLive(gardenContext, guestInstanceId))
            {
                bool isHandClicked = false;
                // The hand re-reads the guest's selectable through a lambda, stops early once the
                // guest is gone, the view hides or any overlay opens, and reports through the
                // callback whether it was tapped.
                yield return v.ShowTappingHand(
                    gardenContext.Game,
                    gardenContext.View,
                    () => GetGuestSelectable(gardenContext, guestInstanceId),
                    new TutorialViewExt.Placement(new Vector2(0, 80), 120f),
                    null,
                    () => !IsGuestUnitLive(gardenContext, guestInstanceId) || !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
                    isClicked => isHandClicked = isClicked);

                if (isHandClicked && UIDailyDecorShopOverlayExt.GetOpenedOverlay() == null)
                {
                    Unit liveGuest = IsGuestUnitLive(gardenContext, guestInstanceId) ? gardenContext.Game.GetUnit(guestInstanceId) : null;
                    // Null when the guest is gone or no longer waiting for a click; then no flag
                    // is set and the wait loop below is skipped.
                    UnitStateDecorShopGuestWaitForClick clickState = liveGuest?.unitState as UnitStateDecorShopGuestWaitForClick;
                    if (clickState != null)
                        clickState.isClicked = true;

                    float openWaitTime = 0;
                    // Polls once per frame until the overlay opens, the guest leaves, or 2 seconds
                    // of frame time pass, which is about 120 frames at 60 fps.
                    while (clickState != null && UIDailyDecorShopOverlayExt.GetOpenedOverlay() == null && IsGuestUnitLive(gardenContext, guestInstanceId) && openWaitTime < OPEN_WAIT_SEC)
                    {
                        openWaitTime += Time.deltaTime;
                        yield return null;
                    }
                }

                // Only an overlay open at this point counts; a click whose overlay never opened
                // within the wait ends the run untapped.
                if (isHandClicked && UIDailyDecorShopOverlayExt.GetOpenedOverlay() != null)
                {
                    yield return v.ShowSpeechDialog(
                        gardenContext.Game,
                        gardenContext.View,
                        new DialogSequence(
                            new DialogMessage(
                                "DailyDecorShopGuestUnitTemplate",
                                UISpeechDialog.Position.Left,
                                (StringParamLoc)"Guide/DecorShopGuest/C_OsbertDaily"),
                            new DialogMessage(
                                "AvatarPartnerUnitTemplate",
                                UISpeechDialog.Position.Right,
                                (StringParamLoc)"Guide/DecorShopGuest/D_PartnerDaily")),
                        true);
                    isTapped_ = true;
                }
            }

            // Re-enables the camera only if the garden view is still displayed.
            SetCameraScrollLocked(gardenContext, false);
            v.EndInputLock();

            if (isTapped_)
            {
                SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 3, "TappedGuest");
            }
        }

        /// <summary>
        /// Replaces the base completion: it never sets a next guide id, and an untapped run leaves
        /// this guide uncompleted, so IsTriggerWhenEnabled's completion check still lets it fire.
        /// </summary>
        public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (!isTapped_)
                return;

            gardenContext.Game.guideManager.SetGuideCompleted(GetGuideId());

            SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
        }

        private static IEnumerator ScrollCameraToBottom(GardenLogicContext gardenContext)
        {
            GardenCameraControl camCtrl = gardenContext.View.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
            GardenView gardenView = gardenContext.View.GetSubView<GardenSubView>().GardenView;
            if (camCtrl == null || camCtrl.targetCamera == null || gardenView == null)
                yield break;

            // Aligns the screen-bottom marker with the garden's bottom marker: e.g. with the
            // camera at y 10 and the marker at 4 the offset is -6, so a garden bottom at -20 gives
            // a target of -14, which puts the marker at -20.
            float screenBotOffset = camCtrl.locScreenBot.position.y - camCtrl.targetCamera.transform.position.y;
            float targetY = gardenView.locBot.position.y - screenBotOffset;

            bool isDone = false;
            camCtrl.ScrollTo(targetY, Ease.Unset, -1, () => isDone = true);
            // Ends on the completion callback or once the controller stops scrolling, so an
            // interrupted scroll does not stall the guide.
            while (!isDone && camCtrl.IsScrolling)
                yield return null;
        }

        private static void SetCameraScrollLocked(GardenLogicContext gardenContext, bool isLocked)
        {
            CameraControl c = gardenContext.View.GetSubView<CameraSubView>().cameraCtrl;
            if (c == null)
                return;

            c.enabled = !isLocked && gardenContext.View.IsViewDisplayed;
        }

        /// <summary>
        /// Requires the guest's AI queue to end in an unfinished AIActionDecorShopGuestWait with
        /// every earlier action done: [done, done, wait pending] passes, while an empty queue or
        /// [done, pending, wait pending] fails.
        /// </summary>
        private static bool IsGuestLanded(GardenLogicContext gardenContext)
        {
            long guestInstanceId = DailyDecorShopGardenAISubControllerExt.GetLiveGuestInstanceId(gardenContext);
            if (!IsGuestUnitLive(gardenContext, guestInstanceId))
                return false;

            Unit guestUnit = gardenContext.Game.GetUnit(guestInstanceId);
            if (!(guestUnit.unitState is UnitStateDecorShopGuestWaitForClick))
                return false;

            System.Collections.Generic.List<AIActionBase> list = guestUnit.ai.aiActions;
            if (list.Count <= 0)
                return false;

            for (int i = 0; i < list.Count - 1; i++)
            {
                if (!list[i].isCompleted)
                    return false;
            }

            AIActionBase action = list[list.Count - 1];
            return action is AIActionDecorShopGuestWait && !action.isCompleted;
        }

        private static bool IsGuestUnitLive(GardenLogicContext gardenContext, long guestInstanceId)
        {
            if (guestInstanceId == 0)
                return false;
            // Fails once a different guest holds the live slot, even if the old unit still exists.
            if (DailyDecorShopGardenAISubControllerExt.GetLiveGuestInstanceId(gardenContext) != guestInstanceId)
                return false;

            Unit guestUnit = gardenContext.Game.GetUnit(guestInstanceId);
            return guestUnit != null && guestUnit.templateId == "DailyDecorShopGuestUnitTemplate";
        }

        private static MonoBehaviour GetGuestSelectable(GardenLogicContext gardenContext, long guestInstanceId)
        {
            if (!IsGuestUnitLive(gardenContext, guestInstanceId))
                return null;

            UnitView unitView = gardenContext.View.GetSubView<UnitsSubView>().GetUnitView(guestInstanceId);
            if (unitView == null || unitView.UnitSprite == null || unitView.UnitSprite.selectableObj == null)
                return null;

            return unitView.UnitSprite.selectableObj;
        }
    }
}
