/*
 * Base for popup offers. Subclasses supply the overlay and notification prefabs, while this class
 * fixes the offer type to PopUpOffer, gates generation, and records purchases using
 * PERMANENT_OFFER_BUY_CD.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public abstract class SkyOfferPopupController : SkyOfferController
    {
        public abstract SkyAssetPrefab GetPopupOverlayPrefab();
        public abstract SkyAssetPrefab GetNotificationViewPrefab();

        public virtual bool IsShowFinalPopupToClear(CoreGame game)
        {
            return false;
        }

        /// <summary>
        /// Returns false early if the offer is already the current popup, the basic tutorial is
        /// incomplete, its id is in popupOffersGenerated, or the SpecTypeBuyCoins perk value is
        /// below 25.
        /// </summary>
        public override bool IsCanGenerate(CoreGame game)
        {
            // is already generated
            if (game.generalStoreManager.popupOffer != null && game.generalStoreManager.popupOffer.id == GetOfferId())
            {
                return false;
            }

            // is in Tutorial mode
            if (game.IsTutorialCompleted(CoreGameSettings.GetSettings().lastBasicTutorialId) == false)
            {
                return false;
            }

            // already presented today?
            if (game.generalStoreManager.popupOffersGenerated.Contains(GetOfferId()))
            {
                return false;
            }

            if (game.CountPerkValue(SpecType.SpecTypeBuyCoins) < 25)
            {
                return false;
            }

            return true;
        }

        public override SkySpecialOfferType GetOfferType()
        {
            return SkySpecialOfferType.PopUpOffer;
        }

        /// <summary>
        /// Adds one to this offer id's purchase count per call, passing the same
        /// PERMANENT_OFFER_BUY_CD that the permanent offers use when reading counts.
        /// </summary>
        public override void OnOfferPurchased(CoreGame game)
        {
            game.generalStoreManager.AddPurchaseCount(GetOfferId(), 1, PERMANENT_OFFER_BUY_CD);
        }
    }
}
