/*
 * Fills one endless offer entry with its reward and cost, switches its claimable or locked look,
 * and forwards clicks with the offer's own index to onButtonClick.
 */
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.View
{
    public static class EndlessOfferItemViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, EndlessOfferItemView itemView, SkyEndlessOffer offer)
        {
            itemView.itemInfo.Initialize(game, gameView, offer.buy);
            itemView.costButton.Initialize(game, gameView, offer.cost, null);
        }
        
        public static void SetIsCanClaim(EndlessOfferItemView itemView, bool isCanClaim)
        {
            itemView.buttonAnim.SetTrigger(isCanClaim ? "Reset" : "Stop");

            // Sprite 0 is the claimable look and 1 the locked one, applied to every selector; null
            // selectors are skipped.
            int spriteIndex = isCanClaim ? 0 : 1;
            foreach (var spriteSelector in itemView.statusSpriteSelectors)
            {
                spriteSelector?.SetSpriteIndex(spriteIndex);
            }
            
            // The lock panel covers the entry whenever it is not claimable.
            itemView.lockPanel.SetActive(!isCanClaim);
        }

        public static void OnButtonClick(EndlessOfferItemView itemView)
        {
            // Sends the offer's own index, not the entry's position in the list.
            itemView.onButtonClick?.Invoke(itemView.Offer.index);
        }
    }
}
