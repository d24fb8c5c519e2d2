/*
 * Fills a decor purchase widget from game state and forwards its two button clicks to the widget's
 * own callbacks. Initialize fills decor info, a heart reward chest, the owned count and the cost
 * button, then flags the widget as initialized. Refresh rebuilds only the cost button, and does
 * nothing before Initialize has run or when game is null.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseDecorBuyWidgetExt
    {
        #region Initialize
        public static void Initialize(HouseGame game, HouseGameView gameView, UIHouseDecorBuyWidget buyWidget, string decorId)
        {
            var decorTemplate = HouseDecorTemplate.GetById(buyWidget.DecorId);
            buyWidget.decorInfo.Initialize(game, gameView, decorId);
            var heartCount = game.GetHouseDecorUnlockHearts(decorId);
            // The unlock heart count is wrapped in a heart loot chest, because the reward display
            // is initialized from a chest.
            buyWidget.rewardInfo.Initialize(game, gameView, LootChest.ChestHeart(new IdleNum(heartCount)));
            var ownedCount = game.houseManager.GetHouseDecorOwnedCount(buyWidget.DecorId);
            buyWidget.ownedCountText.SetText(new StringParamLoc(ScriptLocalization.Common.OwnedCount, ownedCount));
            buyWidget.costButton.Initialize(game, gameView, decorTemplate.GetCost(game.houseManager));
            // Set last, so Refresh rebuilds the cost button only after every part of the widget
            // has been filled.
            buyWidget.IsInitialized = true;
        }
        public static void Refresh(HouseGame game, HouseGameView gameView, UIHouseDecorBuyWidget buyWidget)
        {
            if (game == null)
                return;
            if (buyWidget.IsInitialized)
            {
                var decorTemplate = HouseDecorTemplate.GetById(buyWidget.DecorId);
                buyWidget.costButton.Initialize(game, gameView, decorTemplate.GetCost(game.houseManager));
            }
        }
        #endregion
        #region Event
        public static void OnBuyButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorBuyWidget buyWidget)
        {
            // With no subscriber the click does nothing; the widget only reports the decor id, and
            // the purchase is left to the subscriber.
            buyWidget.onBuyRequested?.Invoke(buyWidget.DecorId);
        }
        public static void OnCloseButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorBuyWidget buyWidget)
        {
            buyWidget.onCloseRequested?.Invoke();
        }
        #endregion
    }
}
