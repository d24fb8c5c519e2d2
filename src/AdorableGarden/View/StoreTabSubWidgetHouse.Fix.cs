using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.View
{
    public partial class StoreTabSubWidgetHouse
    {
        /// <summary>
        /// The house tab builds its own page (vouchers and the decor catalog) instead of the
        /// offer scroller.
        /// </summary>
        public override void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferType offerType, string startOfferId)
        {
            OnInitialize(game, gameView, false);
        }
    }
}
