/*
 * Defines the shared contract for special store offers and holds one static registry of every
 * concrete offer controller. Callers enumerate the registry, look a controller up by its offer id,
 * or filter it by base class. Each controller checks whether its offer applies to the current
 * game, builds it, and reports a priority. Protected helpers read bonus amounts from pet, decor
 * and skin template data for offer descriptions. Purchase counts are read from the game's general
 * store manager, keyed by offer id and always queried with PERMANENT_OFFER_BUY_CD.
 */
using System;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using System.Collections.Generic;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public abstract class SkyOfferController
    {
        /// <summary>
        /// Passed as the second argument of every GetPurchaseCount call in these controllers,
        /// including those for the seasonal daily offers.
        /// </summary>
        public const long PERMANENT_OFFER_BUY_CD = 3153600000L;
        /// <summary>
        /// These are instance fields, not constants, so subclasses read them through the instance.
        /// Subclasses return one of them, sometimes minus a small offset, to place themselves
        /// relative to each other; for example, the chef skin offer returns PRIORITY_MID - 2 and
        /// the truck offer returns PRIORITY_MID - 1.
        /// </summary>
        public int PRIORITY_HIGHEST = 100000;
        public int PRIORITY_HIGH = 70000;
        public int PRIORITY_MID = 50000;
        public int PRIORITY_LOW = 20000;
        public int PRIORITY_LOWEST = 10000;
        /// <summary>
        /// Every controller is created once when this type is initialised and shared from then on,
        /// so controllers must not keep per-game state in fields. The lookups below only find
        /// controllers that are listed here.
        /// </summary>
        static List<SkyOfferController> controllers = new List<SkyOfferController>
        {
            new SkyOfferSeasonalChefController(),
            new SkyOfferSeasonalBakerController(),
            new SkyOfferSeasonalIcebreakerController(),
            new SkyOfferPopupStarter01Controller(),
            new SkyOfferPopupStarter02Controller(),
            new SkyOfferPopupPromoterLowController(),
            new SkyOfferEventPopupWinterPet01Controller(),
            new SkyOfferEventPopupWinterPet02Controller(),
            new SkyOfferEventPopupWinterCatchupController(),
            new SkyOfferEventPopupPet01Controller(),
            new SkyOfferEventPopupPet02Controller(),
            new SkyOfferEventPopupCatchupController(),
            new SkyOfferSpookyEventPopupPet01Controller(),
            new SkyOfferSpookyEventPopupPet02Controller(),
            new SkyOfferSpookyEventPopupCatchupController(),
            new SkyOfferEventPopupValentinePet01Controller(),
            new SkyOfferEventPopupValentinePet02Controller(),
            new SkyOfferEventPopupValentineCatchupController(),
            new SkyOfferEventPopupEasterPet01Controller(),
            new SkyOfferEventPopupEasterPet02Controller(),
            new SkyOfferEventPopupEasterCatchupController(),
            new SkyOfferEventPopupEarthPet01Controller(),
            new SkyOfferEventPopupEarthPet02Controller(),
            new SkyOfferEventPopupEarthCatchupController(),
            new SkyOfferEventPopupPridePet01Controller(),
            new SkyOfferEventPopupPridePet02Controller(),
            new SkyOfferEventPopupPrideCatchupController(),
            new SkyOfferEventPopupSummerPet01Controller(),
            new SkyOfferEventPopupSummerPet02Controller(),
            new SkyOfferEventPopupSummerCatchupController(),
            new SkyOfferPermanentPromoterSkinLegendary01Controller(),
            new SkyOfferPermanentTruckLegoController(),
            new SkyOfferPermanentChefSkinLegendary01Controller(),
            new SkyOfferPermanentCafePetController(),
            new SkyOfferPermanentOvenSpaceController(),
            new SkyOfferPermanentWindmillSpaceController(),
            new SkyOfferPermanentAccountantSkinLegendary01Controller(),
            new SkyOfferPermanentBakeryPetController(),
            new SkyOfferPermanentIceBreakerSkinLegendary01Controller(),
            new SkyOfferPermanentLodgeCakeController(),
            new SkyOfferPermanentAttendantSkinLegendary01Controller(),
            new SkyOfferPermanentCampPetController(),
            new SkyOfferPermanentBarnCinderellaController(),
            new SkyOfferPermanentWaiterSkinLegendary01Controller(),
            new SkyOfferPermanentSanctuaryPetController(),
        };
        /// <summary>
        /// Built lazily on the first GetControllerByOfferId call and never rebuilt, so it reflects
        /// the list as it was at that moment.
        /// </summary>
        static Dictionary<string, SkyOfferController> controllerById = null;
        public static IEnumerable<SkyOfferController> GetAllControllers()
        {
            return controllers;
        }

        public static SkyOfferController GetControllerByOfferId(string offerId)
        {
            if (controllerById == null)
            {
               controllerById = new Dictionary<string, SkyOfferController>();
               foreach(var v in controllers)
               {
                  // Dictionary.Add throws on a duplicate key, so every controller in the list must
                  // return a distinct offer id or the first lookup fails.
                  controllerById.Add(v.GetOfferId(), v);
               }
            }
            // Unknown ids return null rather than throwing, so callers must check the result. A
            // null offerId makes ContainsKey throw.
            if (controllerById.ContainsKey(offerId))
            {
                return controllerById[offerId];
            }
            return null;
        }

        public static List<SkyOfferController> GetControllersByType(Type type)
        {
            var result = new List<SkyOfferController>();
            foreach(var v in controllers)
            {
                // IsSubclassOf is false when the type matches exactly. Passing an abstract parent
                // such as SkyOfferSeasonalController returns the chef, baker and icebreaker
                // controllers, but passing a concrete controller's own type returns an empty list.
                if (v.GetType().IsSubclassOf(type))
                {
                    result.Add(v);
                }
            }
            return result;
        }

        /// <summary>
        /// Concrete controllers implement this contract. IsCanGenerate gates whether Generate is
        /// called, and the priority orders an offer among the others.
        /// </summary>
        public abstract bool IsCanGenerate(CoreGame game);
        public abstract SkySpecialOfferSet Generate(CoreGame game);
        public abstract int GetPriority(CoreGame game);
        public abstract string GetOfferId();
        public abstract SkySpecialOfferType GetOfferType();
        public abstract void OnOfferPurchased(CoreGame game);

        protected SkyNum GetBonusFromPet(string petId, SpecType specType, string dropType = null)
        {
            // The id must name a PetUnitData. With the `as` cast, any other unit type makes
            // petData null, and the next line throws.
            var petData = UnitData.GetUnitById(petId) as PetUnitData;
            if (petData.bonus.specType == specType)
            {
                // A null dropType matches any drop type. Otherwise both the spec type and the drop
                // type must match the pet's single bonus, or zero is returned.
                if (dropType == null || dropType == petData.bonus.dropType)
                {
                    return petData.bonus.dropCount;
                }
            }
            return SkyNum.Zero;
        }

        protected SkyNum GetBonusDropCountFromDecor(string decorId, SpecType specType, string dropType = null)
        {
            var decorData = DecorData.GetDecorById(decorId);
            // The first bonus matching the spec type and, if given, the drop type wins. Later
            // matches are ignored, and no match gives zero.
            foreach (var bonus in decorData.bonus)
            {
                if (bonus.specType == specType)
                {
                    if (dropType == null || dropType == bonus.dropType)
                    {
                        return bonus.dropCount;
                    }
                }
            }
            return SkyNum.Zero;
        }
        
        protected SkyNum GetCustomBonusDropCountFromSkin(string skinId, SpecType specType, string dropType = null)
        {
            var skinData = SkinData.GetSkinDataById(skinId);
            // Scans the skin's customBonuses, not any other bonus list, with the same first-match
            // rule as the decor helper.
            foreach (var bonus in skinData.customBonuses)
            {
                if (bonus.specType == specType)
                {
                    if (dropType == null || dropType == bonus.dropType)
                    {
                        return bonus.dropCount;
                    }
                }
            }
            return SkyNum.Zero;
        }

        /// <summary>
        /// By default the count is keyed by this controller's own offer id. Controllers that share
        /// purchases with another offer override this.
        /// </summary>
        public virtual int GetBoughtCount(CoreGame game)
        {
            return game.generalStoreManager.GetPurchaseCount(GetOfferId(), PERMANENT_OFFER_BUY_CD);
        }

        public virtual void UpdatePurchaseCount(SkySpecialOfferSet offerSet, CoreGame game)
        {
            foreach(var row in offerSet.offerRows)
            {
                foreach(var offer in row.offers)
                {
                    // Every offer in every row gets the same count, keyed by this controller's id,
                    // so offers within one set cannot have separate counts.
                    offer.boughtCount = game.generalStoreManager.GetPurchaseCount(GetOfferId(), PERMANENT_OFFER_BUY_CD);
                }
            }
        }
    }
}
