/*
 * Runs export-time checks over every garden offer generator and every merge event type. The first
 * two checks throw a UnityException on the first duplicate they find. One finds epic or legendary
 * milestone generators that share an outfitId, and the other finds milestone generators that share
 * a main.sub chapter key. The third collects the house template ids of each merge event type's
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using Miraren.AdorableGarden.Template;

/**
 * Scan all skyOffer, milestone offer cannot have duplicate Items
 */
namespace Miraren.Util
{
    public static class ExporterVerify
    {
        /// <summary>
        /// Returns a map from outfitId to rarity, covering only epic and legendary milestone
        /// generators. Generators of any other type are skipped.
        /// </summary>
        public static Dictionary<String, GearRarity> LogicProjectExportVerify()
        {
            SkyOfferGenerator[] genArr = SkyOfferGenerator.GetAllGardenOffersGenerator();

            Dictionary<string, GearRarity> allOffers = new Dictionary<string, GearRarity>();
            foreach (SkyOfferGenerator genTemp in genArr)
            {
                String outfitId = null;
                GearRarity rarity = GearRarity.Common;
                // The epic type is tested first, so a generator matching both tests is recorded as
                // Epic.
                if (genTemp is SkyOfferMilestoneEpicSpecificGenerator)
                {
                    outfitId = (genTemp as SkyOfferMilestoneEpicSpecificGenerator).outfitId;
                    rarity = GearRarity.Epic;
                }else if (genTemp is SkyOfferMilestoneLegendarySpecificGenerator)
                {
                    outfitId = (genTemp as SkyOfferMilestoneLegendarySpecificGenerator).outfitId;
                    rarity = GearRarity.Legendary;
                }
                else
                {
                    continue;
                }
                
                // Epic and legendary entries share one dictionary, so an outfitId used once at
                // each rarity also throws.
                if (allOffers.ContainsKey(outfitId))
                {
                    throw new UnityException("[ExporterVerify].LogicProjectExportVerify Milestone offer has duplicate offer items: " + outfitId );
                }
                allOffers.Add(outfitId, rarity);
            }

            return allOffers;
        }

        public static void LogicProjectExporterVerifyOffers()
        {
            SkyOfferGenerator[] genArr = SkyOfferGenerator.GetAllGardenOffersGenerator();

            HashSet<String> hashSet = new HashSet<String>();
            foreach (SkyOfferGenerator genTemp in genArr)
            {
                if (genTemp is SkyOfferMilestoneGenerator)
                {
                    var milestoneGen = genTemp as SkyOfferMilestoneGenerator;
                    // The dot keeps keys distinct. Main 1 and sub 11 give "1.11", while main 11
                    // and sub 1 give "11.1".
                    var milestoneKey = string.Format("{0}.{1}", milestoneGen.mainChap, milestoneGen.subChap);
                    // The method returns nothing and completes quietly when no key repeats.
                    if (hashSet.Contains(milestoneKey))
                    {
                        throw new UnityException("[ExporterVerify].LogicProjectExporterVerifyOffers Has Duplicates: " + milestoneKey);
                    }

                    hashSet.Add(milestoneKey);
                }
            }
        }


        /// <summary>
        /// Gathers ids across all MergeEventType values and keeps any duplicates. Each value's
        /// controller is used directly, so every value needs one.
        /// </summary>
        public static List<string> LogicProjectExporterVerifyGetAllMergeHouseTemplateIds()
        {
            var values = EnumUtil.GetValues<MergeEventType>();
            List<String> houseTemplateIds = new List<string>();
            foreach (var evType in values)
            {
                var eventController = MergeEventController.GetMergeEventController(evType);

                houseTemplateIds.AddRange(eventController.GetHouseTemplateIds());
            }

            return houseTemplateIds;
        }
    }
}
