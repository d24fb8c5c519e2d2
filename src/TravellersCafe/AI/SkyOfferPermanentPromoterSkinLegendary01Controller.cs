/*
 * Provides a permanent version of the legendary promoter skin offer by reusing the popup
 * controller registered as "PopUpPromoterLegendary01". It builds the popup's offer set and then
 * rewrites its ids, dates, name, price, prefab and value. Purchases are shared with the popup: the
 * bought count takes the higher of the two ids' counts, and updating counts is delegated to the
 * popup controller. The offer is hidden while that popup is the active popup offer, and its seen
 * state requires both ids to be unseen.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferPermanentPromoterSkinLegendary01Controller : SkyOfferPermanentController
    {
        public const string OFFER_ID = "PermanentPromoterLegendary01";

        public override string GetOfferId() => OFFER_ID;

        public override int GetPriority(CoreGame game)
        {
            return PRIORITY_MID;
        }

        public override bool IsCanGenerate(CoreGame game)
        {
            var settings = CoreGameSettings.GetSettings();
            // The promoter staff template id comes from the game settings, so the offer needs that
            // staff member to be present.
            if (game.staffManager.Get(settings.staffPromoterTemplateId) == null) return false;
            // This avoids showing the permanent and popup versions of the same skin at the same
            // time.
            if (game.generalStoreManager.popupOffer != null 
                && game.generalStoreManager.popupOffer.id == "PopUpPromoterLegendary01") return false;
            return true;
        }

        public override int GetBoughtCount(CoreGame game)
        {
            // A purchase through either id counts as bought; for example, popup 1 and permanent 0
            // gives 1.
            return Mathf.Max(base.GetBoughtCount(game), game.generalStoreManager.GetPurchaseCount("PopUpPromoterLegendary01", PERMANENT_OFFER_BUY_CD));
        }

        public override void UpdatePurchaseCount(SkySpecialOfferSet offerSet, CoreGame game)
        {
            // The popup controller must be registered, or GetControllerByOfferId returns null and
            // this call throws.
            var popupOffer = GetControllerByOfferId("PopUpPromoterLegendary01");
            popupOffer.UpdatePurchaseCount(offerSet, game);
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            var popupOffer = GetControllerByOfferId("PopUpPromoterLegendary01");

            var iap = SkyStoreData.GetData().iapSkinPromoterHigh;
            var skin = SkinData.GetSkinDataById("PromoterDJSkinData");

            // This calls the popup's Generate directly without its IsCanGenerate check. Only the
            // first offer of the first row is rewritten, so its rewards, description, bought count
            // and purchase limit stay as the popup built them.
            var offerSet = popupOffer.Generate(game);
            offerSet.id = OFFER_ID;
            offerSet.start = DateTimeOffset.FromUnixTimeSeconds(0);
            offerSet.end = DateTimeOffset.FromUnixTimeSeconds(0);
            offerSet.offerRows[0].offers[0].id = OFFER_ID;
            offerSet.offerRows[0].offers[0].name = skin.name;
            offerSet.offerRows[0].offers[0].cost = LootData.Chest.ChestIAPProduct(iap.idIos, iap.idAndroid, iap.idIosChina);
            offerSet.offerRows[0].offers[0].offerPrefab = new SkyAssetPrefab(AssetLoadType.Miraren, new string[] {
                    "store/specialoffers/prefabs",
                    "SkySpecialOfferSpecialView_PromoterDJ",
                });
            offerSet.offerRows[0].offers[0].value = 10;
            // The offer counts as new only if neither id has been seen; having seen either version
            // marks it as seen.
            if (game.IsOfferUnseen(OFFER_ID) && game.IsOfferUnseen("PopUpPromoterLegendary01"))
            {
                offerSet.isNewState = SkySpecialOfferNewState.IsUnseen;
            }
            else
            {
                offerSet.isNewState = SkySpecialOfferNewState.IsSeen;
            }
            return offerSet;
        }
    }
}
