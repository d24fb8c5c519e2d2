/*
 * Decides how a "get more" request in the house game is handled by the daily decor shop. It
 * returns false when the shop feature is off, so the caller handles the request itself. Otherwise
 * it returns true, after showing a system text when the shop is locked or raising the overlay-open
 * view event when it is unlocked.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// 礼店“获取更多”入口的处理。
    /// 锁定时弹 Common/KeepPlayingToUnlock 提示，解锁时发出打开礼店 overlay 的事件。
    /// </summary>
    public static class DecorShopGetMoreExt
    {
        private const string GET_MORE_LOCKED_TERM = "Common/KeepPlayingToUnlock";

        public static bool TryHandleGetMore(HouseGame game, HouseGameView gameView)
        {
            if (!DailyDecorShopController.IsDecorShopEnabled())
            {
                return false;
            }

            if (!DailyDecorShopController.IsDecorShopUnlocked(game))
            {
                MetaManager.instance.view.GetSubView<SystemTextSubView>()?.ShowSystemText((string)new StringParamLoc(GET_MORE_LOCKED_TERM), -1f);
                return true;
            }

            // The analytics source is always RedQuestDone here, no matter which path led to this
            // call.
            gameView.ViewEventDecorShopOverlayOpen?.Invoke(EventDataPool.instance.GetViewEventDecorShopOverlayOpenData(AnalyticsSource.RedQuestDone));
            return true;
        }
    }
}
