/*
 * Promote energy, reset timers, auto-promote limits and ad counts are exposed on CoreGame by
 * forwarding each call with this to PromoteSubControllerExtension. One missing-ingredient check
 * goes to SanctuaryAISubControllerExtension instead. Nothing is stored here, so every value
 * reflects only what those extensions compute from the game.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// The model's joins to the promote and sanctuary logic.
    /// </summary>
    public partial class CoreGame
    {
        public int GetPromoteEnergy() => PromoteSubControllerExtension.GetCurEnergy(this);
        public int GetPromoteMaxEnergy() => PromoteSubControllerExtension.GetMaxEnergy(this);
        public int GetPromoteNextEnergySec() => PromoteSubControllerExtension.GetNextEnergySec(this);
        public int GetSecTillPromoteReset() => PromoteSubControllerExtension.GetSecTillPromoteReset(this);
        public int GetAutoPromoteMaxBonusEnergy() => PromoteSubControllerExtension.GetAutoPromoteMaxBonusEnergy(this);
        public void OnPromoterUsed() => PromoteSubControllerExtension.OnPromoterUsed(this);
        public bool IsCanStartNewAutoPromote() => PromoteSubControllerExtension.IsCanStartNewAutoPromote(this);
        /// <summary>
        /// This is the one forwarder that passes no game instance, so its cost does not depend on
        /// this game's state.
        /// </summary>
        public LootData.Chest GetIAPAutoPromoteCost() => PromoteSubControllerExtension.GetIAPAutoPromoteCost();
        /// <summary>
        /// GetMaxAdsAutoPromoteCount and GetAdsAutoPromoteMaxCount call the same extension method
        /// and always return the same value.
        /// </summary>
        public int GetMaxAdsAutoPromoteCount() => PromoteSubControllerExtension.GetMaxAdsAutoPromoteCount(this);
        public int GetAdsAutoPromoteMaxCount() => PromoteSubControllerExtension.GetMaxAdsAutoPromoteCount(this);
        public int GetAdsAutoPromoteCount() => PromoteSubControllerExtension.GetAdsAutoPromoteCount(this);
        public void OnAdsAutoPromote() => PromoteSubControllerExtension.OnAdsAutoPromote(this);
        public int GetSecTillNextAdsAutoPromote() => PromoteSubControllerExtension.GetSecTillNextAdsAutoPromote(this);
        /// <summary>
        /// The costs array reaches the sanctuary extension unchanged, including when it is null or
        /// empty.
        /// </summary>
        public bool IsHaveMissingIngredient(LootData.Chest[] costs) => SanctuaryAISubControllerExtension.IsHaveMissingIngredient(this, costs);
    }
}
