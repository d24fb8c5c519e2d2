/*
 * Every member forwards to a static method on SpecialOffersAISubControllerExtension with the
 * inherited context and this instance, so the class holds no logic or state of its own. The
 * argument order is not uniform: Purchase and GeneralStorePurchaseComplete pass this before
 * context, while the tick and unlock handlers pass context first.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The store's offers: refreshes the popup, daily and permanent lists, grants confirmed IAPs and shows the
    /// store alert.
    /// </summary>
    public class SpecialOffersAISubController : CoreGameAISubController
    {
        /// <summary>
        /// Both tick overrides pass their call straight on, so how often offers refresh depends on
        /// the caller of OnUpdate and OnUpdateFourFPS.
        /// </summary>
        public override void OnUpdate(float deltaTime) => SpecialOffersAISubControllerExtension.OnUpdate(context, this, deltaTime);
        public override void OnUpdateFourFPS() => SpecialOffersAISubControllerExtension.OnUpdateFourFPS(context, this);
        public void Purchase(string offerId) => SpecialOffersAISubControllerExtension.Purchase(this, context, offerId);
        /// <summary>
        /// isRestoring is passed on unchanged, and the chest list is whatever the extension
        /// returns.
        /// </summary>
        public List<LootData.Chest> GeneralStorePurchaseComplete(bool isRestoring) => SpecialOffersAISubControllerExtension.GeneralStorePurchaseComplete(this, context, isRestoring);
        /// <summary>
        /// The five unlock handlers below each pass only their own event data type to a matching
        /// extension method.
        /// </summary>
        public void OnModelEventRoomUnlocked(ModelEventRoomUnlockedData eventData) => SpecialOffersAISubControllerExtension.OnModelEventRoomUnlocked(context, this, eventData);
        public void OnModelEventDecorUnlocked(ModelEventDecorUnlockedData eventData) => SpecialOffersAISubControllerExtension.OnModelEventDecorUnlocked(context, this, eventData);
        public void OnModelEventStaffUnlocked(ModelEventStaffUnlockedData eventData) => SpecialOffersAISubControllerExtension.OnModelEventStaffUnlocked(context, this, eventData);
        public void OnModelEventSkinUnlocked(ModelEventSkinUnlockedData eventData) => SpecialOffersAISubControllerExtension.OnModelEventSkinUnlocked(context, this, eventData);
        public void OnModelEventPetUnlocked(ModelEventPetUnlockedData eventData) => SpecialOffersAISubControllerExtension.OnModelEventPetUnlocked(context, this, eventData);
    }
}
