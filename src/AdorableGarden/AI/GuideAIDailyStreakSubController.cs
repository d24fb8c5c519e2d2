using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Popup guide for the daily streak view. It either acknowledges a broken streak or shows an
    /// advance from day 2 on.
    /// </summary>
    public class GuideAIDailyStreakSubController : GuideAIPopupSubController
    {
        public const string VIEW_BUNDLE = "meta/dailystreak/prefabs";
        public const string VIEW_ASSET = "UIDailyStreakView";

        public override string GetGuideId()
        {
            return "DailyStreak";
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            if (gardenContext == null || gardenContext.Game == null)
            {
                return false;
            }

            var streak = gardenContext.Game.dailyStreakManager;
            if (streak == null)
            {
                return false;
            }

            // Feature gate
            if (!DailyStreakGardenAISubControllerExt.IsStreakUnlocked(gardenContext.Game))
            {
                return false;
            }

            var subCtrl = gardenContext.Ai.GetAISubController<DailyStreakGardenAISubController>();
            if (subCtrl == null || !subCtrl.isInit)
            {
                return false;
            }

            // Two trigger paths, mutually exclusive per game state. Break has
            // priority so a player who both missed and could advance on the
            // same login still sees the sympathetic break-acknowledge view.
            var isBreak = DailyStreakGardenAISubControllerExt.IsBreakPending(gardenContext.Game);
            // Without a pending break, streak days 0 and 1 never show the advance view.
            if (!isBreak && streak.curStreakDay < 2)
            {
                return false;
            }

            // The break view uses latch semantics: once shown, never again this
            // session. The advance view fires only while its pending flag is set.
            if (isBreak)
            {
                if (subCtrl.isBreakPopupShownThisSession)
                {
                    return false;
                }
            }
            else if (!subCtrl.isAdvancePopupPending)
            {
                return false;
            }

            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // Fires only when the overlay stack is empty.
            if (overlaySubView.GetOpenedOverlayCount() != 0)
            {
                return false;
            }

            // Don't fire while a house edit session is in progress.
            var houseView = houseContext.View.HandleGetHouseView(houseContext.View.GetHouseType());
            if (houseView != null && houseView.EditingObj != null)
            {
                return false;
            }

            return true;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            if (gardenContext == null || gardenContext.Game == null)
            {
                yield break;
            }

            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            yield return overlaySubView.WaitForAllOverlayClosed();

            // Clear the right latch up-front, so the controller doesn't rely on
            // how the view gets closed. Latch by the path that triggered this
            // exec so the other path's pending flag survives.
            var streakSubCtrl = gardenContext.Ai.GetAISubController<DailyStreakGardenAISubController>();
            if (streakSubCtrl != null)
            {
                // IsBreakPending is read again after the overlay wait, and the break latch is set
                // only on that path.
                if (DailyStreakGardenAISubControllerExt.IsBreakPending(gardenContext.Game))
                {
                    streakSubCtrl.isBreakPopupShownThisSession = true;
                }
                // Cleared on both paths, so a break view also uses up any pending advance view.
                streakSubCtrl.isAdvancePopupPending = false;
            }

            var streakSk = new SkyAssetPrefab(AssetLoadType.RuntimeResources, VIEW_BUNDLE, VIEW_ASSET);
            var streakView = overlaySubView.Create<UIDailyStreakView>(streakSk);
            // The latches were already set above, so a failed Create is not retried by this guide.
            if (streakView == null)
            {
                SkyDebug.LogError("[GuideAIDailyStreakSubController].ExecuteGuide Create<UIDailyStreakView> returned null (bundle=" + VIEW_BUNDLE + ", asset=" + VIEW_ASSET + ")");
                yield break;
            }
            streakView.Initialize(gardenContext.Game, gardenContext.View);
            overlaySubView.Open(streakView);
            // Waits until the view closes. A null reference ends the wait.
            while (streakView?.IsOpen ?? false)
            {
                yield return null;
            }
        }

        public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
        }
    }
}
