using System;
using System.Collections.Generic;
using Miraren.Ads;

namespace Miraren.TravellersCafe.AI
{
    public partial class CoreGameAI
    {
        /// <summary>
        /// Answers doneCallback with whether the ad for the placement adViewContext (category says what it rewards)
        /// counts as watched, in the cost widgets' order: while skip-all-ads seconds remain, watched with no ad; else
        /// with a skip ticket, one spent and watched; else a rewarded ad is shown. Each watched answer first runs the
        /// buffs' ad hook.
        /// </summary>
        public void WatchAd(string adViewContext, SkyAdsCategory category, Action<bool> doneCallback)
        {
            bool isSkipAllAds = Buff.BuffSkipAdsBySec.IsSkipAllAds(context.game);
            if (isSkipAllAds || context.game.GetResourceCount(SpecType.W_Aticket) > 0)
            {
                SkyDebug.Log($"[CoreGameAI].WatchAd {adViewContext} ({category}) skipped by {(isSkipAllAds ? "skip-all-ads time" : "a ticket")}");
                if (!isSkipAllAds)
                {
                    context.game.ConsumeCost(LootData.Chest.ChestAdSkipTix(1));
                }
                Buff.SpecialUnitsBuffManager.OnBuffWatchedAd(context);
                doneCallback?.Invoke(true);
                return;
            }
            SkyAdsSubManager adsSubManager = MetaManager.instance?.GetSubManager<SkyAdsSubManager>();
            if (adsSubManager == null)
            {
                SkyDebug.LogWarning($"[CoreGameAI].WatchAd no ads sub manager for {adViewContext} ({category})");
                doneCallback?.Invoke(false);
                return;
            }
            SkyDebug.Log($"[CoreGameAI].WatchAd {adViewContext} ({category})");
            adsSubManager.ShowAd(adViewContext, state =>
            {
                if (state == AdViewState.WatchAdsSuccess)
                {
                    Buff.SpecialUnitsBuffManager.OnBuffWatchedAd(context);
                }
                doneCallback?.Invoke(state == AdViewState.WatchAdsSuccess);
            });
        }

        /// <summary>
        /// The store confirmed purchases: each sub-controller that sells products (offers, live events, battle
        /// pass) grants those of its own (none when it has no season on); all the loot granted, in that order.
        /// </summary>
        public List<LootData.Chest> OnServerPurchaseComplete(bool isRestoring)
        {
            List<LootData.Chest> grantedLoot = new List<LootData.Chest>();
            SpecialOffersAISubController specialOffers = GetSubController<SpecialOffersAISubController>();
            if (specialOffers != null)
            {
                grantedLoot.AddRange(specialOffers.GeneralStorePurchaseComplete(isRestoring));
            }
            LiveEventAISubController liveEvents = GetSubController<LiveEventAISubController>();
            if (liveEvents != null)
            {
                grantedLoot.AddRange(liveEvents.GeneralStorePurchaseComplete(isRestoring) ?? new List<LootData.Chest>());
            }
            BattlePassAISubController battlePass = GetSubController<BattlePassAISubController>();
            if (battlePass != null)
            {
                grantedLoot.AddRange(battlePass.GeneralStorePurchaseComplete(isRestoring) ?? new List<LootData.Chest>());
            }
            return grantedLoot;
        }
    }
}
