using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The live events: builds the active event's season, swaps in the next event after the last chance, and
    /// sells the event's offers.
    /// </summary>
    public class LiveEventAISubController : CoreGameAISubController
    {
        public override void OnUpdateFourFPS() => LiveEventAISubControllerExt.OnUpdateFourFPS(this, context);
        public void OnUpdateFourFPS(GameLogicContext context) => LiveEventAISubControllerExt.OnUpdateFourFPS(this, context);
        public void Purchase(string offerId, bool isWatchAd, bool isAutoShowLootGain, bool isLastChance) => LiveEventAISubControllerExt.Purchase(this, context, offerId, isWatchAd, isAutoShowLootGain, isLastChance);
        public List<LootData.Chest> GeneralStorePurchaseComplete(bool isRestoring) => LiveEventAISubControllerExt.GeneralStorePurchaseComplete(this, context, isRestoring);
        public void OnModelEventPetUnlocked(ModelEventPetUnlockedData eventData) => LiveEventAISubControllerExt.OnModelEventPetUnlocked(this, context, eventData);
    }
}
