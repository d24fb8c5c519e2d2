using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public static partial class SkyOfferPopupOverlayController
    {
        /// <summary>
        /// Opens the popup of an offer set that is still on (not a last chance); null when the set is not a
        /// special offer set.
        /// </summary>
        public static SkyOfferPopupOverlay OpenOverlay(CoreGame game, CoreGameView gameView, SkySpecialOfferSetBase offerSet)
        {
            if (offerSet is SkySpecialOfferSet specialOfferSet)
            {
                return OpenOverlay(game, gameView, specialOfferSet, false);
            }
            SkyDebug.LogWarning("[SkyOfferPopupOverlayController].OpenOverlay: not a special offer set: " + offerSet?.id);
            return null;
        }
    }
}
