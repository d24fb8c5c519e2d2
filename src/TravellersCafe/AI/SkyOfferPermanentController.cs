/*
 * Marks offers as permanent and records each purchase under the offer id with the
 * PERMANENT_OFFER_BUY_CD cooldown.
 */
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.AI
{
    public abstract class SkyOfferPermanentController : SkyOfferController
    {
        public override SkySpecialOfferType GetOfferType()
        {
            return SkySpecialOfferType.Permanent;
        }

        public override void OnOfferPurchased(CoreGame game)
        {
            game.generalStoreManager.AddPurchaseCount(GetOfferId(), 1, PERMANENT_OFFER_BUY_CD);
        }
    }
}
