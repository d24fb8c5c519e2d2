/*
 * Records that the player has seen a special offer set.
 */
namespace Miraren.TravellersCafe.EventsData
{
    using Miraren.TravellersCafe.AI;
    using SkyDebug = global::SkyDebug;

    public class ViewEventSpecialOfferSeenAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context,
            EventData myEventData)
        {
            ViewEventSpecialOfferSeenData eventData = (ViewEventSpecialOfferSeenData)myEventData;

            SkyDebug.Log($"[{nameof(ViewEventSpecialOfferSeenAIHandler)}]: {eventData.offerSetId}");
            // The offer set id is passed on without checks, and the game state decides what seeing
            // it changes.
            context.game.OnSeeOffer(eventData.offerSetId);
        }
    }
}
