/*
 * Builds the single-offer popup sets for live events. Each controller names its offer id, the
 * event type it serves, a priority and its overlay and button prefabs, and Generate assembles one
 * paid offer. Generate asks that event type's live event controller for the offer window, reads
 * the platform product ids from the store data, and wraps one SkySpecialOffer in a row and a set.
 * Pet offers add a time-limited pet tied to the season end. Catch-up offers grant only tokens,
 * gems and ad-skip tickets.
 */
using System;
using Miraren.Numeric;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Chest = LootData.Chest;

namespace Miraren.TravellersCafe.AI
{
    // Summer Event Popup Controllers
    public class SkyOfferEventPopupSummerPet01Controller : SkyOfferEventPopupController
    {
        /// <summary>
        /// The offer id is used as the set id and as the single offer's id in Generate. It is also
        /// the key passed to the event controller to look up this popup's window.
        /// </summary>
        public const string OFFER_ID = "EventPopupSummerPet01";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        /// <summary>
        /// The supported type decides which live event controller supplies the window in Generate.
        /// </summary>
        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.Summer;
        }

        /// <summary>
        /// The game argument is unused. This offer ranks a fixed two steps below PRIORITY_HIGHEST,
        /// the same as the valentine Pet01 offer.
        /// </summary>
        public override int GetPriority(CoreGame game)
        {
            return PRIORITY_HIGHEST - 2;
        }

        /// <summary>
        /// The overlay and the button below both load from the summer static-store bundle path,
        /// with the prefab name as the second entry. Renaming an asset means editing these strings.
        /// </summary>
        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/summer/prefabs",
                "OfferPopupOverlay_LiveEventSummer_Pet01"
            });
        }

        /// <summary>
        /// The notification button uses the same bundle path as the overlay, with its own prefab
        /// name.
        /// </summary>
        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/summer/prefabs",
                "OfferPopupButtonView_LiveEventSummer_Pet01"
            });
        }

        /// <summary>
        /// Everything read from the game here is copied into the returned set: the window, the
        /// season end and the purchase count. A set built earlier keeps its old values until
        /// Generate runs again.
        /// </summary>
        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            // Both values are unix seconds, filled by the out parameters below and converted with
            // FromUnixTimeSeconds when the set is built.
            long offerStart, offerEnd;

            // GetControllerByEventType is keyed by GetSupportedEventType, so changing the event
            // type sends the window lookup to a different controller.
            var controller = SkyLiveEventController.GetControllerByEventType(GetSupportedEventType());
            // The popup's visible window comes from the live event controller for this offer id,
            // not from the season end; the pet expiry below uses the season end instead.
            controller.GetPopUpOffersStartAndEnd(game, GetOfferId(), out offerStart, out offerEnd);

            // With no season data the event end falls back to 0, so the pet's expiry below becomes
            // only the 3-day offset counted from the Unix epoch, a moment long past.
            long eventEndAt = game.liveEventManager.liveEventSeasonData == null ? 0L : game.liveEventManager.liveEventSeasonData.endAt;

            // The as-cast yields null if this id is missing or not a PetUnitData;
            // petUnit.templateId below is read without a check.
            var petUnit = UnitData.GetUnitById("SummerAxolotlPetUnitData") as PetUnitData;
            // Only iapLiveEventPopup15 is read from the store data. Its iOS, Android and iOS China
            // ids all go into the cost chest.
            var storeData = SkyStoreData.GetData();

            // The pet's expiry is eventEndAt plus 259,200 seconds, so a season ending at 1,000,000
            // gives 1,259,200. The buy list holds four chests: the pet, 30,000 summer tokens,
            // 1,200 gems and 10 ad-skip tickets. maxPurchaseCount is 1. The set's last argument is
            // 1, and its other unnamed slots are null.
            return new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(offerStart),
                DateTimeOffset.FromUnixTimeSeconds(offerEnd),
                new SkySpecialOfferRow(new SkySpecialOffer
                {
                    id = OFFER_ID,
                    name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_SummerAxolotl.Name)),
                    desc = new StringParamLoc("Pet/EventDrops/Des", (int)600, (int)2000, "<sprite name=\"EventToken\">", (int)300, (int)3),

                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup15.idIos, storeData.iapLiveEventPopup15.idAndroid, storeData.iapLiveEventPopup15.idIosChina),
                    buy = new Chest[]
                    {
                        Chest.ChestPetTimeLimited(petUnit.templateId, eventEndAt + (long)(TimeSpan.FromDays(3).TotalSeconds)),
                        Chest.ChestEventTokenSummer((int)30000),
                        Chest.ChestGems((int)1200),
                        Chest.ChestAdSkipTix(10)
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
                    {
                        "liveevent/staticstore/summer/prefabs",
                        "SkySpecialOfferSpecialView_SummerPet01"
                    }),
                    value = (float)6
                },
                null,
                null,
                null)
                ,
                null,
                null,
                1
            );
        }
    }

    /// <summary>
    /// Second summer pet offer; ranks one step below Pet01 (PRIORITY_HIGHEST - 3 vs - 2), so where
    /// both are eligible Pet01 sorts ahead by priority.
    /// </summary>
    public class SkyOfferEventPopupSummerPet02Controller : SkyOfferEventPopupController
    {
        /// <summary>
        /// Differs from Pet01 in three ways: it uses the EventDiscount description, it is bought
        /// through the iapLiveEventPopup10 product, and its reward is the frog pet, 20,000 summer
        /// tokens and 500 gems, with no ad-skip tickets.
        /// </summary>
        public const string OFFER_ID = "EventPopupSummerPet02";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.Summer;
        }

        public override int GetPriority(CoreGame game)
        {
            return PRIORITY_HIGHEST - 3;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/summer/prefabs",
                "OfferPopupOverlay_LiveEventSummer_Pet02"
            });
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/summer/prefabs",
                "OfferPopupButtonView_LiveEventSummer_Pet02"
            });
        }

        /// <summary>
        /// The frog pet's bonus is read on each call, so the discount text reflects the pet data at
        /// the time Generate runs.
        /// </summary>
        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            long offerStart, offerEnd;
            // Both summer pet offers ask the same controller; only the offer id passed in
            // separates their windows.
            var controller = SkyLiveEventController.GetControllerByEventType(GetSupportedEventType());
            controller.GetPopUpOffersStartAndEnd(game, GetOfferId(), out offerStart, out offerEnd);
            // Same fallback as the other pet offers: no season data makes the pet expiry 3 days
            // after the epoch.
            long eventEndAt = game.liveEventManager.liveEventSeasonData == null ? 0L : game.liveEventManager.liveEventSeasonData.endAt;

            // The as-cast yields null if the id is missing or the unit is not a PetUnitData, and
            // the dereference on the next line would then throw.
            var petUnit = UnitData.GetUnitById("SummerFrogPetUnitData") as PetUnitData;
            // dropCount is scaled by 100 and rounded to a whole percent, e.g. a bonus of 0.25
            // gives 25 and the description shows "-25%". The sign is flipped only for display; a
            // negative bonus would print as a positive figure.
            int discountPercent = (petUnit.bonus.dropCount * (SkyNum)100.0d).RoundToInt();
            // The store data is read only for the cost's three product ids.
            var storeData = SkyStoreData.GetData();

            // The description gets two arguments, the formatted percent and the event token sprite
            // tag, where Pet01's EventDrops description gets five. value here is 8.
            return new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(offerStart),
                DateTimeOffset.FromUnixTimeSeconds(offerEnd),
                new SkySpecialOfferRow(new SkySpecialOffer
                {
                    id = OFFER_ID,
                    name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_SummerFrog.Name)),
                    desc = new StringParamLoc("Pet/EventDiscount/Des", string.Format("{0}%", -discountPercent), "<sprite name=\"EventToken\">"),

                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup10.idIos, storeData.iapLiveEventPopup10.idAndroid, storeData.iapLiveEventPopup10.idIosChina),
                    buy = new Chest[]
                    {
                        Chest.ChestPetTimeLimited(petUnit.templateId, eventEndAt + (long)(TimeSpan.FromDays(3).TotalSeconds)),
                        Chest.ChestEventTokenSummer((int)20000),
                        Chest.ChestGems((int)500)
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
                    {
                        "liveevent/staticstore/summer/prefabs",
                        "SkySpecialOfferSpecialView_SummerPet02"
                    }),
                    value = (float)8
                },
                null,
                null,
                null) ,
                null,
                null,
                1
            );
        }
    }

    // Winter Event Popup Controllers
    public class SkyOfferEventPopupWinterCatchupController : SkyOfferEventPopupController
    {
        /// <summary>
        /// A catch-up offer. It grants tokens, gems and ad-skip tickets but no pet, so unlike the
        /// pet offers it never reads the season end. It also overrides IsShowFinalPopupToClear.
        /// </summary>
        public const string OFFER_ID = "EventPopupWinterCatchup";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            // Returns LiveEventType.Decoy. This one value drives both the controller lookup in
            // Generate and the type check in IsShowFinalPopupToClear, so changing it changes both.
            return LiveEventType.Decoy;
        }

        public override int GetPriority(CoreGame game)
        {
            // Same rank as the valentine catch-up, two steps below the pet 01 offers.
            return PRIORITY_HIGHEST - 4;
        }

        /// <summary>
        /// Winter: Only show final popup if event type is Winter and in progress.
        /// </summary>
        public override bool IsShowFinalPopupToClear(CoreGame game)
        {
            // Each guard returns false at the first failure: a null or empty current event id, an
            // id with no definition, a definition of another type, or one that is not active.
            if (string.IsNullOrEmpty(game.liveEventManager.liveEventId)) return false;

            var defData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (defData == null) return false;
            // This compares the event type of the event now running, so a definition left over
            // from a past Winter season still passes if its id is current and it is active.
            if (defData.eventType != GetSupportedEventType()) return false;
            // IsActive is checked only after the type matches, so a definition of another type is
            // rejected without asking whether it is active.
            if (!defData.IsActive()) return false;

            return true;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/winter/prefabs",
                "OfferPopupOverlay_LiveEventWinterCatchup"
            });
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/winter/prefabs",
                "OfferPopupButtonView_LiveEventWinter_Catchup"
            });
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            long offerStart, offerEnd;

            // No season end is read here, because the reward has no time-limited pet.
            var controller = SkyLiveEventController.GetControllerByEventType(GetSupportedEventType());
            controller.GetPopUpOffersStartAndEnd(game, GetOfferId(), out offerStart, out offerEnd);

            var storeData = SkyStoreData.GetData();

            // The buy array is declared with an explicit size of 3, so adding or removing a reward
            // means changing that size too. It grants 42,000 winter tokens, 500 gems and 15
            // ad-skip tickets for the iapLiveEventPopup15 product.
            return new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(offerStart),
                DateTimeOffset.FromUnixTimeSeconds(offerEnd),
                new SkySpecialOfferRow(new SkySpecialOffer
                {
                    id = OFFER_ID,
                    name = new StringParamLoc("IAP/Offer/WinterCatchUp/Name"),
                    desc = new StringParamLoc("IAP/Offer/HarvestCatchUp/Des"),

                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup15.idIos, storeData.iapLiveEventPopup15.idAndroid, storeData.iapLiveEventPopup15.idIosChina),
                    buy = new Chest[3]
                    {
                        Chest.ChestEventTokenWinter((int)42000),
                        Chest.ChestGems((int)500),
                        Chest.ChestAdSkipTix((int)15)
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
                    {
                        "liveevent/staticstore/winter/prefabs",
                        "SkySpecialOfferSpecialView_WinterCatchup"
                    }),
                    value = (float)3
                },
                null,
                null,
                null)
                ,
                null,
                null,
                1
            );
        }
    }

    // Valentine Event Popup Controllers
    public class SkyOfferEventPopupValentineCatchupController : SkyOfferEventPopupController
    {
        /// <summary>
        /// Valentine counterpart of the winter catch-up, with the same checks and reward shape, but
        /// granting 40,000 valentine tokens for the iapLiveEventPopup8 product.
        /// </summary>
        public const string OFFER_ID = "EventPopupValentineCatchup";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            // LoveDay is the event type for the Valentine offers; asset paths use "valentine"
            // while the enum name differs.
            return LiveEventType.Valentine;
        }

        /// <summary>
        /// Shares PRIORITY_HIGHEST - 4 with the winter catch-up, which serves a different event
        /// type.
        /// </summary>
        public override int GetPriority(CoreGame game)
        {
            return PRIORITY_HIGHEST - 4;
        }

        /// <summary>
        /// Valentine: Only show final popup if event type is LoveDay and in progress.
        /// </summary>
        public override bool IsShowFinalPopupToClear(CoreGame game)
        {
            // liveEventId is checked for null or empty first, so no definition lookup runs when no
            // event is set.
            if (string.IsNullOrEmpty(game.liveEventManager.liveEventId)) return false;

            var defData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (defData == null) return false;
            // The type compared is LiveEventType.Valentine, the value GetSupportedEventType
            // returns.
            if (defData.eventType != GetSupportedEventType()) return false;
            if (!defData.IsActive()) return false;

            return true;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/valentine/prefabs",
                "OfferPopupOverlay_LiveEventValentineCatchup"
            });
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/valentine/prefabs",
                "OfferPopupButtonView_LiveEventValentine_Catchup"
            });
        }

        /// <summary>
        /// Like the winter catch-up, this reads no season end, since no time-limited pet is
        /// granted.
        /// </summary>
        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            long offerStart, offerEnd;
            var controller = SkyLiveEventController.GetControllerByEventType(GetSupportedEventType());
            controller.GetPopUpOffersStartAndEnd(game, GetOfferId(), out offerStart, out offerEnd);

            var storeData = SkyStoreData.GetData();

            // The description reuses the HarvestCatchUp key, as the winter catch-up does, so
            // editing that localized text changes both popups. Unlike the winter one, the reward
            // array here has no explicit size.
            return new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(offerStart),
                DateTimeOffset.FromUnixTimeSeconds(offerEnd),
                new SkySpecialOfferRow(new SkySpecialOffer
                {
                    id = OFFER_ID,
                    name = new StringParamLoc("IAP/Offer/ValentineCatchUp/Name"),
                    desc = new StringParamLoc("IAP/Offer/HarvestCatchUp/Des"),

                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup8.idIos, storeData.iapLiveEventPopup8.idAndroid, storeData.iapLiveEventPopup8.idIosChina),

                    buy = new Chest[]
                    {
                        Chest.ChestEventTokenValentine((int)40000),
                        Chest.ChestGems((int)500),
                        Chest.ChestAdSkipTix((int)15)
                    },

                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
                    {
                        "liveevent/staticstore/valentine/prefabs",
                        "SkySpecialOfferSpecialView_ValentineCatchup"
                    }),
                    value = (float)3
                },
                null,
                null,
                null) ,
                null,
                null,
                1
            );
        }
    }

    /// <summary>
    /// Valentine twin of the summer Pet01 offer. It has the same priority, product, description
    /// arguments, reward sizes and value, with the cow pet and valentine tokens in place of the
    /// axolotl and summer tokens.
    /// </summary>
    public class SkyOfferEventPopupValentinePet01Controller : SkyOfferEventPopupController
    {
        public const string OFFER_ID = "EventPopupValentinePet01";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.Valentine;
        }

        public override int GetPriority(CoreGame game)
        {
            return PRIORITY_HIGHEST - 2;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/valentine/prefabs",
                "OfferPopupOverlay_LiveEventValentinePet01"
            });
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/valentine/prefabs",
                "OfferPopupButtonView_LiveEventValentine_Pet01"
            });
        }

        /// <summary>
        /// Reads the window, the season end, the cow pet and the store data, in that order, before
        /// building the set.
        /// </summary>
        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            long offerStart, offerEnd;

            var controller = SkyLiveEventController.GetControllerByEventType(GetSupportedEventType());
            // The window is looked up under EventPopupValentinePet01 from the Valentine event's
            // controller.
            controller.GetPopUpOffersStartAndEnd(game, GetOfferId(), out offerStart, out offerEnd);

            // No season data gives 0 here, so the pet granted below would expire 3 days after the
            // Unix epoch.
            long eventEndAt = game.liveEventManager.liveEventSeasonData == null ? 0L : game.liveEventManager.liveEventSeasonData.endAt;

            // A null result from this cast would make petUnit.templateId throw when the reward
            // list is built.
            var petUnit = UnitData.GetUnitById("ValentineCowPetUnitData") as PetUnitData;
            // Uses the iapLiveEventPopup15 product, the same one the summer Pet01 and winter
            // catch-up offers use.
            var storeData = SkyStoreData.GetData();

            // Example: a season ending at 2,000,000 gives the cow pet an expiry of 2,259,200,
            // three days later. The other rewards are 30,000 valentine tokens, 1,200 gems and 10
            // ad-skip tickets.
            return new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(offerStart),
                DateTimeOffset.FromUnixTimeSeconds(offerEnd),
                new SkySpecialOfferRow(new SkySpecialOffer
                {
                    id = OFFER_ID,
                    name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_ValentineCow.Name)),
                    desc = new StringParamLoc("Pet/EventDrops/Des", (int)600, (int)2000, "<sprite name=\"EventToken\">", (int)300, (int)3),

                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup15.idIos, storeData.iapLiveEventPopup15.idAndroid, storeData.iapLiveEventPopup15.idIosChina),
                    buy = new Chest[]
                    {
                        Chest.ChestPetTimeLimited(petUnit.templateId, eventEndAt + (long)(TimeSpan.FromDays(3).TotalSeconds)),
                        Chest.ChestEventTokenValentine((int)30000),
                        Chest.ChestGems((int)1200),
                        Chest.ChestAdSkipTix(10)
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
                    {
                        "liveevent/staticstore/valentine/prefabs",
                        "SkySpecialOfferSpecialView_ValentinePet01"
                    }),
                    value = (float)6
                },
                null,
                null,
                null) ,
                null,
                null,
                1
            );
        }
    }

    /// <summary>
    /// Discount % = bee pet dropCount bonus * 100.
    /// </summary>
    public class SkyOfferEventPopupValentinePet02Controller : SkyOfferEventPopupController
    {
        public const string OFFER_ID = "EventPopupValentinePet02";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.Valentine;
        }

        public override int GetPriority(CoreGame game)
        {
            // One step below the valentine Pet01 offer, the same order as the summer pair.
            return PRIORITY_HIGHEST - 3;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/valentine/prefabs",
                "OfferPopupOverlay_LiveEventValentinePet02"
            });
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
            {
                "liveevent/staticstore/valentine/prefabs",
                "OfferPopupButtonView_LiveEventValentine_Pet02"
            });
        }

        /// <summary>
        /// Same steps as Valentine Pet01, except that the bee pet's drop-count bonus is turned into
        /// the discount text.
        /// </summary>
        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            long offerStart, offerEnd;
            var controller = SkyLiveEventController.GetControllerByEventType(GetSupportedEventType());
            controller.GetPopUpOffersStartAndEnd(game, GetOfferId(), out offerStart, out offerEnd);
            long eventEndAt = game.liveEventManager.liveEventSeasonData == null ? 0L : game.liveEventManager.liveEventSeasonData.endAt;

            var storeData = SkyStoreData.GetData();
            // Looked up after the store data, unlike the summer Frog offer; the order has no
            // effect, since neither call depends on the other.
            var petUnit = UnitData.GetUnitById("ValentineBeePetUnitData") as PetUnitData;
            // For example, a dropCount of 0.1 rounds to 10 and is shown as "-10%". Rounding to an
            // int drops any fraction of a percent beyond the nearest whole one.
            int discountPercent = (petUnit.bonus.dropCount * (SkyNum)100.0d).RoundToInt();

            // Grants the bee pet, 20,000 valentine tokens and 500 gems for the iapLiveEventPopup10
            // product. The pet expires three days after the season end, and value is 4, where the
            // summer Pet02 offer uses 8.
            return new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(offerStart),
                DateTimeOffset.FromUnixTimeSeconds(offerEnd),
                new SkySpecialOfferRow(new SkySpecialOffer
                {
                    id = OFFER_ID,
                    name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_ValentineBee.Name)),
                    desc = new StringParamLoc("Pet/EventDiscount/Des", string.Format("{0}%", -discountPercent), "<sprite name=\"EventToken\">"),

                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup10.idIos, storeData.iapLiveEventPopup10.idAndroid, storeData.iapLiveEventPopup10.idIosChina),
                    buy = new Chest[]
                    {
                        Chest.ChestPetTimeLimited(petUnit.templateId, eventEndAt + (long)(TimeSpan.FromDays(3).TotalSeconds)),
                        Chest.ChestEventTokenValentine((int)20000),
                        Chest.ChestGems((int)500)
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, new string[2]
                    {
                        "liveevent/staticstore/valentine/prefabs",
                        "SkySpecialOfferSpecialView_ValentinePet02"
                    }),
                    value = (float)4
                },
                null,
                null,
                null) ,
                null,
                null,
                1
            );
        }
    }
}
