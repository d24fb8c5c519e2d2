/*
 * Defines the base type for store offer generators and a static registry of one shared instance
 * per offer, in five groups: perma, garden, festival, merge and pet. GetGeneratorByOfferId
 * searches the groups in that order and returns the first generator whose GetOfferId equals the
 * id, or null. The GetAll methods hand out the registry arrays themselves, so changing their
 * contents changes the registry. Subclasses must supply an offer id, a cost and an offer set. The
 * virtual hooks default to no popup category, a cooldown of -1, no last chance, always
 * generatable, no prefabs, no-op view setup and hidden buy items.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.SkyStore;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden;

namespace Miraren.AdorableGarden.AI
{
    public abstract class SkyOfferGenerator
    {
        public const string OFFER_CATEGORY_DAILY = "Daily";

        /// <summary>
        /// Generators that are not tied to a garden milestone, festival, merge or pet event; they
        /// are searched first.
        /// </summary>
        private static SkyOfferGenerator[] permaGenerators = new SkyOfferGenerator[]
        {
            new SkyOfferX2GoldGenerator(),
            new SkyOfferNoAdsGenerator(),
            new SkyOfferSkipItPassGenerator(),
            new SkyOfferSkipForcedAdGenerator(),
            new SkyOfferDailyAGenerator(),
            new SkyOfferDailyBGenerator(),
            new SkyOfferDailyCGenerator(),
        };

        /// <summary>
        /// Milestone generators, listed in non-decreasing order of their first numeric argument.
        /// </summary>
        private static SkyOfferGenerator[] gardenGenerators = new SkyOfferGenerator[]
        {
            new SkyOfferGardenM0S0AGenerator(),
            new SkyOfferMilestoneEpicBoxGenerator(1, 0),
            new SkyOfferMilestoneLegendarySpecificGenerator("HdSunflowerOutfitTemplate", 1, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("BdBeeOutfitTemplate", 2, 0),
            new SkyOfferMilestoneLegendaryBoxGenerator(2, 3),
            new SkyOfferMilestoneEpicBoxGenerator(3, 0),
            new SkyOfferMilestoneLegendarySpecificGenerator("HdSnowboardOutfitTemplate", 3, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("BdDocOutfitTemplate", 4, 0),
            new SkyOfferMilestoneLegendaryBoxGenerator(4, 3),
            new SkyOfferMilestoneEpicBoxGenerator(5, 0),
            new SkyOfferMilestoneLegendarySpecificGenerator("HnSnowboardOutfitTemplate", 5, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("HdBeeOutfitTemplate", 6, 0),
            new SkyOfferMilestoneLegendaryBoxGenerator(6, 3),
            new SkyOfferMilestoneEpicBoxGenerator(7, 0),
            new SkyOfferMilestoneLegendarySpecificGenerator("HdSleepyOutfitTemplate", 7, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("HdDocOutfitTemplate", 8, 0),
            new SkyOfferMilestoneLegendaryBoxGenerator(8, 3),
            new SkyOfferMilestoneEpicBoxGenerator(9, 0),
            new SkyOfferMilestoneLegendarySpecificGenerator("HdGrannyOutfitTemplate", 9, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("HnHockeyOutfitTemplate", 10, 3),
            new SkyOfferMilestoneLegendaryBoxGenerator(11, 3),
            new SkyOfferMilestoneEpicBoxGenerator(12, 3),
            new SkyOfferMilestoneLegendarySpecificGenerator("BdSleepyOutfitTemplate", 13, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("HdScubaOutfitTemplate", 14, 3),
            new SkyOfferMilestoneLegendaryBoxGenerator(15, 3),
            new SkyOfferMilestoneEpicBoxGenerator(16, 3),
            new SkyOfferMilestoneLegendarySpecificGenerator("HnGrannyOutfitTemplate", 17, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("BdHawaiiOutfitTemplate", 18, 3),
            new SkyOfferMilestoneLegendarySpecificGenerator("HdKingOutfitTemplate", 19, 3),
            new SkyOfferMilestoneLegendaryBoxGenerator(20, 3),
            new SkyOfferMilestoneEpicBoxGenerator(21, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("BdScubaOutfitTemplate", 22, 3),
            new SkyOfferMilestoneLegendarySpecificGenerator("BdKingOutfitTemplate", 23, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("HnHawaiiOutfitTemplate", 24, 3),
            new SkyOfferMilestoneLegendaryBoxGenerator(25, 3),
            new SkyOfferMilestoneEpicBoxGenerator(26, 3),
            new SkyOfferMilestoneLegendarySpecificGenerator("BdAstronautOutfitTemplate", 27, 3),
            new SkyOfferMilestoneEpicSpecificGenerator("HnScooterOutfitTemplate", 30, 3),
            new SkyOfferMilestoneEpicBoxGenerator(31, 3),
            new SkyOfferMilestoneLegendaryBoxGenerator(32, 3),
        };

        /// <summary>
        /// Two generators per event, a bear skin offer followed by a catch-up offer.
        /// </summary>
        private static SkyOfferGenerator[] festivalGenerators = new SkyOfferGenerator[]
        {
            new SkyOfferFestivalValentineBearSkinGenerator(),           // Event 1
            new SkyOfferFestivalValentineCatchUpGenerator(),
            new SkyOfferFestivalSpringBearSkinGenerator(),              // Event 2
            new SkyOfferFestivalSpringCatchUpGenerator(),
            new SkyOfferFestivalEasterBearSkinGenerator(),              // Event 3
            new SkyOfferFestivalEasterCatchUpGenerator(),
            new SkyOfferFestivalMothersDayBearSkinGenerator(),          // Event 4
            new SkyOfferFestivalMothersDayCatchUpGenerator(),
            new SkyOfferFestivalPrideBearSkinGenerator(),               // Event 5
            new SkyOfferFestivalPrideCatchUpGenerator(),
            new SkyOfferFestivalSummerBearSkinGenerator(),              // Event 6
            new SkyOfferFestivalSummerCatchUpGenerator(),
            new SkyOfferFestivalSchoolBearSkinGenerator(),              // Event 7
            new SkyOfferFestivalSchoolCatchUpGenerator(),
            new SkyOfferFestivalFallBearSkinGenerator(),                // Event 8
            new SkyOfferFestivalFallCatchUpGenerator(),
            new SkyOfferFestivalSpookyBearSkinGenerator(),              // Event 9
            new SkyOfferFestivalSpookyCatchUpGenerator(),
            new SkyOfferFestivalLanternBearSkinGenerator(),             // Event 10
            new SkyOfferFestivalLanternCatchUpGenerator(),
            new SkyOfferFestivalWinterBearSkinGenerator(),              // Event 11
            new SkyOfferFestivalWinterCatchUpGenerator(),
            new SkyOfferFestivalNewYearBearSkinGenerator(),             // Event 12
            new SkyOfferFestivalNewYearCatchUpGenerator(),
        };

        private static SkyOfferGenerator[] mergeGenerators = new SkyOfferGenerator[]
        {
            new SkyOfferMergeMagicStarterGenerator(),
            new SkyOfferMergeMagicCatchUpGenerator()
        };

        private static SkyOfferGenerator[] petGenerators = new SkyOfferGenerator[]
        {
            new SkyOfferPetBearSkinGenerator(),
            new SkyOfferPetCatchUpGenerator()
        };

        /// <summary>
        /// Linear search across all five groups. When an id appears in two groups, the group
        /// searched first wins.
        /// </summary>
        public static SkyOfferGenerator GetGeneratorByOfferId(string offerId)
        {
            foreach (var generator in SkyOfferGenerator.permaGenerators)
            {
                if (generator.GetOfferId() == offerId)
                    return generator;
            }
            foreach (var generator in SkyOfferGenerator.gardenGenerators)
            {
                if (generator.GetOfferId() == offerId)
                    return generator;
            }
            foreach (var generator in SkyOfferGenerator.festivalGenerators)
            {
                if (generator.GetOfferId() == offerId)
                    return generator;
            }
            foreach (var generator in SkyOfferGenerator.mergeGenerators)
            {
                if (generator.GetOfferId() == offerId)
                    return generator;
            }
            foreach (var generator in SkyOfferGenerator.petGenerators)
            {
                if (generator.GetOfferId() == offerId)
                    return generator;
            }
            return null;
        }
        /// <summary>
        /// Returns the shared array itself, not a copy.
        /// </summary>
        public static SkyOfferGenerator[] GetAllPermaOffersGenerator()
        {
            return SkyOfferGenerator.permaGenerators;
        }

        public static SkyOfferGenerator[] GetAllGardenOffersGenerator()
        {
            return SkyOfferGenerator.gardenGenerators;
        }

        public static SkyOfferGenerator[] GetAllFestivalOffersGenerator()
        {
            return SkyOfferGenerator.festivalGenerators;
        }

        public static SkyOfferGenerator[] GetAllMergeOffersGenerator()
        {
            return SkyOfferGenerator.mergeGenerators;
        }

        public static SkyOfferGenerator[] GetAllPetEventOffersGenerator()
        {
            return SkyOfferGenerator.petGenerators;
        }

        public virtual string GetOfferPopupCategory()
        {
            return null;
        }

        /// <summary>
        /// The default of -1 is returned when a subclass gives no popup cooldown.
        /// </summary>
        public virtual long GetPopupOfferCD()
        {
            return -1L;
        }

        public abstract string GetOfferId();

        public abstract LootChest GetOfferCost();

        /// <summary>
        /// Must build the concrete offer set from the garden context; the store's handling of it is
        /// outside this class.
        /// </summary>
        public abstract SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context);

        public virtual bool IsNeedLastChance(LogicContext context)
        {
            return false;
        }

        /// <summary>
        /// By default ignores both the context and the already generated sets and always allows
        /// generation.
        /// </summary>
        public virtual bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
        {
            return true;
        }

        public virtual SkyAssetPrefab GetPopupPrefab()
        {
            return null;
        }

        public virtual SkyAssetPrefab GetIconPrefab()
        {
            return null;
        }

        public virtual SkyAssetPrefab GetStoreOfferCellPrefab()
        {
            return null;
        }

        public virtual SkyAssetPrefab GetStoreOfferPrefab()
        {
            return null;
        }

        /// <summary>
        /// The default leaves the popup view unchanged; subclasses override it to fill in their
        /// offer.
        /// </summary>
        public virtual void InitializePopupView(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView)
        {
        }

        public virtual void InitializeStoreOfferBackground(BaseGame game, BaseGameView gameView, StoreOfferBackground storeOfferBg)
        {
        }

        /// <summary>
        /// By default the buy items are not shown.
        /// </summary>
        public virtual bool IsShowBuyItems()
        {
            return false;
        }
    }
}
