/*
 * Shows a merge offer's rewards. The first chest of the buy list is the main reward, and every
 * later non-null chest gets a UIChestInfo from the extra reward pool. The info button opens a
 * tooltip for that first chest. The alert shows while the offer can still be bought and its price
 * is affordable.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemInfoMergeExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoMerge info) {
            LootChest[] rewards = info.Offer.buy;
            if (rewards != null && rewards.Length > 0) {
                LootChest mainReward = rewards[0];
                info.rewardInfo.Initialize(game, gameView, mainReward);
            }
            if (info.extraRewardPool != null) {
                // Releasing all pooled entries first keeps chests from a previously shown offer
                // out of the list. With three chests, the pool then holds two entries.
                info.extraRewardPool.ReleaseAll();
                for (int i = 1; rewards != null && i < rewards.Length; ++i) {
                    LootChest reward = rewards[i];
                    if (reward != null) {
                        info.extraRewardPool.Get<UIChestInfo>().Initialize(game, gameView, reward);
                    }
                }
            }

            UpdateAlert(game, gameView, info);
        }

        public static void OnInfoButtonClick(BaseGame game, BaseGameView gameView, StoreItemInfoMerge info) {
            LootChest[] rewards = info.Offer?.buy;
            if (rewards == null || rewards.Length <= 0) {
                return;
            }

            UIChestInfoTooltipExt.OpenChestInfo(game, gameView, info.Offer.buy[0], info.buttonInfo.transform);
        }

        public static void UpdateAlert(BaseGame game, BaseGameView gameView, StoreItemInfoMerge info) {
            if (info.anchorAlert == null) {
                return;
            }

            if (info.Offer.maxPurchaseCount <= 0 || info.Offer.boughtCount < info.Offer.maxPurchaseCount) {
                LootChest cost = info.Offer.cost;
                // Cash prices always count as affordable and SupportOnly prices never do. Any
                // other price is checked with game.IsHaveEnough.
                bool isHaveEnough = (cost.specType == SpecType.Cash
                                    || (cost.specType != SpecType.SupportOnly
                                    && game.IsHaveEnough(cost)));
                info.anchorAlert.AddOrRemoveChild(isHaveEnough);
            } else {
                info.anchorAlert.RemoveChild();
            }
        }
    }
}
