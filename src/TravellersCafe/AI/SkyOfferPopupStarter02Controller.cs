
/*
 * Second starter pop-up offer, one step below the top priority and otherwise built like the first
 * starter. Generate returns a single-row set valid for 12 hours from now and sold through the
 * Starter02 in-app product. Its bundle is larger: more gems, 30 ad-skip tickets, acorn tickets of
 * the C kind and flour. It can be bought once, with the bought count read under this offer id with
 * PERMANENT_OFFER_BUY_CD.
 */
namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferPopupStarter02Controller : SkyOfferPopupController
    {
        public const string OFFER_ID = "PopUpStarter02";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override int GetPriority(Miraren.TravellersCafe.Core.CoreGame game)
        {
            // Sits just under the Starter01 pop-up and just above the Promoter pop-up.
            return PRIORITY_HIGHEST - 1;
        }

        public override bool IsShowFinalPopupToClear(Miraren.TravellersCafe.Core.CoreGame game)
        {
            return true;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "store/popup/prefabs", "OfferPopupOverlay_Starter02" });
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            // Uses the same notification button prefab as the Starter01 pop-up; only the overlay
            // differs.
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "store/popup/prefabs", "OfferPopupButtonView_Starter" });
        }

        public override SkySpecialOfferSet Generate(Miraren.TravellersCafe.Core.CoreGame game)
        {
            var storeData = SkyStoreData.GetData();

            var serverTimeUtcNow = ServerTimeSubManager.serverTimeUtc;

            var endAt = serverTimeUtcNow.AddHours(12);

            // Passed both to the description and to the ad-skip chest, so the text shows 30, the
            // amount actually granted.
            int adSkipCount = 30;

            // A single row; rows two and three stay null.
            var offerSet = new SkySpecialOfferSet(
                            id: OFFER_ID,
                            name: (string)null,
                            startAt: serverTimeUtcNow,
                            endAt: endAt,
                            rowData1: new SkySpecialOfferRow(
                                new SkySpecialOffer()
                                {
                                    id = OFFER_ID,
                                    name = new StringParamLoc("IAP/Offer/Starter02/Name"),
                                    desc = new StringParamLoc("IAP/Offer/Starter01/Des", adSkipCount),
                                    cost = LootData.Chest.ChestIAPProduct(storeData.iapStarter02.idIos, storeData.iapStarter02.idAndroid, storeData.iapStarter02.idIosChina),
                                    buy = new LootData.Chest[]
                                    {
                                        LootData.Chest.ChestGems(2000),
                                        LootData.Chest.ChestAdSkipTix(adSkipCount),
                                        LootData.Chest.ChestAcornTixC(2),
                                        LootData.Chest.ChestIngredientFlour(15000),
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
