
/*
 * Starter pop-up offer at the top priority. Generate builds one single-row set, valid for 12 hours
 * from the current server time and sold through the Starter01 in-app product from store data. The
 * bundle holds gems, ad-skip tickets and acorn tickets, and the set can be bought once. The bought
 * count is read from the general store under this offer id with PERMANENT_OFFER_BUY_CD.
 */
namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferPopupStarter01Controller : SkyOfferPopupController
    {
        public const string OFFER_ID = "PopUpStarter01";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override int GetPriority(Miraren.TravellersCafe.Core.CoreGame game)
        {
            return PRIORITY_HIGHEST;
        }

        public override bool IsShowFinalPopupToClear(Miraren.TravellersCafe.Core.CoreGame game)
        {
            // Always true; no game state is checked.
            return true;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "store/popup/prefabs", "OfferPopupOverlay_Starter01" });
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "store/popup/prefabs", "OfferPopupButtonView_Starter" });
        }

        public override SkySpecialOfferSet Generate(Miraren.TravellersCafe.Core.CoreGame game)
        {
            var storeData = SkyStoreData.GetData();

            var serverTimeUtcNow = ServerTimeSubManager.serverTimeUtc;

            // The window is measured from the moment of generation, so calling Generate again
            // moves it forward.
            var endAt = serverTimeUtcNow.AddHours(12);

            // One value feeds both the description parameter and the ad-skip chest, so the shown
            // text and the reward match.
            int adSkipCount = 15;

            // With maxPurchaseCount 1, any recorded purchase for this id brings boughtCount up to
            // the limit.
            var offerSet = new SkySpecialOfferSet(
                            id: OFFER_ID,
                            name: (string)null,
                            startAt: serverTimeUtcNow,
                            endAt: endAt,
                            rowData1: new SkySpecialOfferRow(
                                new SkySpecialOffer()
                                {
                                    id = OFFER_ID,
                                    name = new StringParamLoc("IAP/Offer/Starter01/Name"),
                                    desc = new StringParamLoc("IAP/Offer/Starter01/Des", adSkipCount),
                                    cost = LootData.Chest.ChestIAPProduct(storeData.iapStarter01.idIos, storeData.iapStarter01.idAndroid, storeData.iapStarter01.idIosChina),
                                    buy = new LootData.Chest[]
                                    {
                                        LootData.Chest.ChestGems(500),
                                        LootData.Chest.ChestAdSkipTix(adSkipCount),
                                        LootData.Chest.ChestAcornTixB(2),
                                    },
                                    boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
                                    maxPurchaseCount = 1,
                                    offerPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_Starter" }),
                                    value = 4f,
                                }),
                            rowData2: null,
                            rowData3: null);

            return offerSet;
        }
    }
}
