/*
 * Permanent store offer selling the skip-it pass: one IAP purchase that grants a shared permanent
 * perk at level 1. Two remote config flags control whether it is available. Whether it is owned is
 * read back from the perk manager rather than from store purchase records.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Loot;
using Miraren.SkyStore;
using Miraren.Numeric;
using I2.Loc;
using UnityEngine;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferSkipItPassGenerator : SkyOfferGenerator
    {
        public const string OFFER_ID = "SkipItPass";
        const string PERK_SKIP_IT_PASS_ID = "PermaSkipItPassSharedPerkTemplate";

        public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
        {
            // Generated only when the skip-it pass flag is on and the forced-interstitial flag is
            // off. The context and current sets are ignored.
            return ConfigUtilExt.IsAdMon2_SkipItPass() && !ConfigUtilExt.IsAdMon3ForcedInter();
        }

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override long GetPopupOfferCD()
        {
            // 3 days
            return 3 * 24 * 3600L;
        }

        public override LootChest GetOfferCost()
        {
            SkyStoreTemplate offerId = SkyStoreTemplate.GetTemplate();
            // The cost is the iOS and Android product pair of the skipItDaily template entry.
            return LootChest.ChestIAPProduct(offerId.skipItDaily.idIos, offerId.skipItDaily.idAndroid);
        }

        public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
        {
            SkyStoreTemplate offerId = SkyStoreTemplate.GetTemplate();
            // The description is formatted with 10 and 10. The reward is the shared permanent perk
            // at level 1.
            SkySpecialOffer offer = SkySpecialOffer.Create_v1(OFFER_ID, "Offer/Perma/SkipItPass",
                new StringParamLoc(ScriptLocalization.Offer_Perma.SkipItPassDesc, new object[] {
                    10,
                    10
                }), 1, 1, GetOfferCost(), new LootChest[] {
                    LootChest.ChestPerkSharedPerma(PERK_SKIP_IT_PASS_ID, 1)
            });
            Perk perk = context.Game.metaPerksManager.GetPerk(PERK_SKIP_IT_PASS_ID);
            // Reports 1 once the perk exists at any level above zero, so anything that raises that
            // perk also marks this offer as bought.
            offer.boughtCount = perk != null && perk.lvl > 0 ? 1 : 0;
            // A plain SkySpecialOfferSetBase is returned, with no start or expiry time, unlike the
            // garden and pet sets.
            return new SkySpecialOfferSetBase(OFFER_ID, (StringParamLoc)"Offer/Perma/SkipItPass", new SkySpecialOffer[]
		    {
			        offer
            });
        }

        public override SkyAssetPrefab GetPopupPrefab()
        {
            // The prefab is located by a bundle path and prefab name passed as an array.
            return new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab, new string[]
		    {
			        "meta/store/offers/permanent/prefabs",
			        "StoreOfferPopup_SkipItPass"
            });
        }

        public override SkyAssetPrefab GetStoreOfferCellPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab, new string[]
		    {
			        "meta/store/prefabs",
			        "StoreItemCell_Offer_SkipItPass"
            });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab, new string[]
		    {
			        "meta/store/offers/permanent/prefabs",
			        "StoreOffer_BG_SkipItPass"
            });
        }

        public override string GetOfferPopupCategory()
        {
            // Files this popup under the permanent-offer category.
            return OfferPopupCategory.Perma;
        }
    }
}
