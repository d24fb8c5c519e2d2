/*
 * Defines seven store offer controllers. Each pairs a fixed offer id and a priority with a
 * Generate method that builds a SkySpecialOfferSet holding one row with one SkySpecialOffer. That
 * offer has a localized name and description, an in-app-purchase cost read from SkyStoreData, a
 * reward chest list, a purchase count and a view prefab. The two winter pet classes derive from
 * SkyOfferEventPopupController, take their display window from the live event controller, and also
 * supply overlay and notification prefabs. The five permanent classes derive from
 * SkyOfferPermanentController, gate generation on an unlocked decor slot or room, and read
 * purchase counts from generalStoreManager with PERMANENT_OFFER_BUY_CD. Description numbers are
 * computed from the same unit or decor data that grants the bonus, so the text follows changes to
 * that data.
 */
using System;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{

	/// <summary>
	/// Popup offer for the winter duck pet during the live event. Its priority, PRIORITY_HIGHEST -
	/// 2, is numerically one above the reindeer popup's PRIORITY_HIGHEST - 3.
	/// </summary>
	public class SkyOfferEventPopupWinterPet01Controller :
		SkyOfferEventPopupController
	{
		/// <summary>
		/// Returned by GetOfferId, which Generate passes to GetPopUpOffersStartAndEnd, so renaming
		/// it changes which window that call is asked for as well as the purchase record.
		/// </summary>
		public const string OFFER_ID = "EventPopupWinterPet01";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}
		
		/// <summary>
		/// The event type chosen here is what Generate uses to look up the live event controller,
		/// so both winter pet popups resolve to the same controller.
		/// </summary>
		public override LiveEventType GetSupportedEventType()
		{
			return LiveEventType.Decoy;
		}

		public override int GetPriority(CoreGame game)
		{
			return PRIORITY_HIGHEST - 2;
		}
		
		/// <summary>
		/// Both the overlay and the notification button prefab load from the winter static store
		/// path, and the asset names given must exist there.
		/// </summary>
		public override SkyAssetPrefab GetPopupOverlayPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.STATIC_STORE, "liveevent/staticstore/winter/prefabs", "OfferPopupOverlay_LiveEventWinterPet01");
		}
		
		public override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.STATIC_STORE, "liveevent/staticstore/winter/prefabs", "OfferPopupButtonView_LiveEventWinter_Pet01");
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			// The event controller is looked up by type on each call rather than stored. It fills
			// both Unix-second bounds of the popup window through out parameters, which become the
			// set's start and end.
			SkyLiveEventController controller = SkyLiveEventController.GetControllerByEventType(GetSupportedEventType());
			controller.GetPopUpOffersStartAndEnd(game, GetOfferId(), out long popUpOfferStartAt, out long showDurationEnd);
			// Falls back to 0 when no season data is present. The timed pet chest's expiry is this
			// value plus 259200 seconds.
			long liveEventEndAt = game.liveEventManager.liveEventSeasonData?.endAt ?? 0;
			PetUnitData petUnitData = UnitData.GetUnitById("WinterDuckPetUnitData") as PetUnitData;
			// The pet's dropCount is scaled by 100 and rounded for display. For example, a
			// dropCount of 0.25 becomes 25, and the description is then formatted as "-25%".
			SkyNum petBonus = petUnitData.bonus.dropCount;

			int petBonusPct = (petBonus * 100).RoundToInt();

			SkyStoreData data = SkyStoreData.GetData();

			// Returns one row with a single offer capped at one purchase, using the popup window
			// as the set's start and end. Its count comes from GetLiveEventOfferPurchaseCount, and
			// its sort value of 6 places it after the reindeer offer's 4.
			return new SkySpecialOfferSet(
				OFFER_ID,
				null,
				DateTimeOffset.FromUnixTimeSeconds(popUpOfferStartAt),
				DateTimeOffset.FromUnixTimeSeconds(showDurationEnd),
				new SkySpecialOfferRow(
					new SkySpecialOffer
					{
						id = OFFER_ID,
						name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_WinterDuck.Name)),
						desc = new StringParamLoc(
							"Pet/EventDiscount/Des",
							string.Format("{0}%", -petBonusPct), // string description: %s is the useful bonus follow as -%d%
							"<sprite name=\"EventToken\">"
						), // use all <sprite name = \"EventToken\"> in single sentence here, if this event use more than 1 token
						cost = LootData.Chest.ChestIAPProduct(data.iapLiveEventPopup10.idIos, data.iapLiveEventPopup10.idAndroid, data.iapLiveEventPopup10.idIosChina),
						buy = new LootData.Chest[]
						{
							LootData.Chest.ChestPetTimeLimited("WinterDuckPetUnitData", liveEventEndAt + 259200), // 72hour
							LootData.Chest.ChestEventTokenWinter(20000), // 20K EVENT TOKEN
							LootData.Chest.ChestEventConsumableHarvestSuperFork(3), // 3 hay fork
							LootData.Chest.ChestAdSkipTix(5) // 5 ad ticket 
						},
						boughtCount = GetLiveEventOfferPurchaseCount(game),
						maxPurchaseCount = 1,
						offerPrefab = new SkyAssetPrefab(AssetLoadType.STATIC_STORE,
							"liveevent/staticstore/winter/prefabs", "SkySpecialOfferSpecialView_WinterPet01"),
						// Sorting Score, treat as the contents values is lower than other offers; lower, top of list
						value = 6
					}),
				null,
				null,
				1
			);
		}
	}

	/// <summary>
	/// Reindeer counterpart of the duck popup, with the same event type, window lookup and
	/// season-based pet expiry. It differs in the iapLiveEventPopup8 product, 500 gems in place of
	/// ad tickets, two forks instead of three, and a sort value of 4.
	/// </summary>
	public class SkyOfferEventPopupWinterPet02Controller :
		SkyOfferEventPopupController
	{
		public const string OFFER_ID = "EventPopupWinterPet02";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}
		
		public override LiveEventType GetSupportedEventType()
		{
			return LiveEventType.Decoy;
		}

		public override int GetPriority(CoreGame game)
		{
			return PRIORITY_HIGHEST - 3;
		}
		
		public override SkyAssetPrefab GetPopupOverlayPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.STATIC_STORE, "liveevent/staticstore/winter/prefabs", "OfferPopupOverlay_LiveEventWinterPet02");
		}
		
		public override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.STATIC_STORE, "liveevent/staticstore/winter/prefabs", "OfferPopupButtonView_LiveEventWinter_Pet02");
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			SkyLiveEventController controller = SkyLiveEventController.GetControllerByEventType(GetSupportedEventType());
			controller.GetPopUpOffersStartAndEnd(game, GetOfferId(), out long popUpOfferStartAt, out long showDurationEnd);
			long liveEventEndAt = game.liveEventManager.liveEventSeasonData?.endAt ?? 0;

			SkyStoreData data = SkyStoreData.GetData();

			// Unlike the duck offer, this bonus is rounded as a whole count rather than scaled to
			// a percent. A dropCount of 2 is passed as 2 to the "Pet/ExtraForks/Des" string.
			PetUnitData petUnitData = UnitData.GetUnitById("WinterReindeerPetUnitData") as PetUnitData;
			SkyNum petBonus = petUnitData.bonus.dropCount;
			int petBonusInt = petBonus.RoundToInt();

			// The pet chest expires 259200 seconds after the season end taken above, or after 0
			// when no season data is loaded.
			return new SkySpecialOfferSet(
				OFFER_ID,
				null,
				DateTimeOffset.FromUnixTimeSeconds(popUpOfferStartAt),
				DateTimeOffset.FromUnixTimeSeconds(showDurationEnd),
				new SkySpecialOfferRow(
					new SkySpecialOffer
					{
						id = OFFER_ID,
						name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_WinterReindeer.Name)),
						desc = new StringParamLoc("Pet/ExtraForks/Des", petBonusInt), // string description: %d is the useful petBonusInt 
						cost = LootData.Chest.ChestIAPProduct(data.iapLiveEventPopup8.idIos, data.iapLiveEventPopup8.idAndroid, data.iapLiveEventPopup8.idIosChina),
						buy = new LootData.Chest[]
						{
							LootData.Chest.ChestPetTimeLimited("WinterReindeerPetUnitData", liveEventEndAt + 259200), // 72hour
							LootData.Chest.ChestEventTokenWinter(20000), // 20K EVENT TOKEN
							LootData.Chest.ChestGems(500),
							LootData.Chest.ChestEventConsumableHarvestSuperFork(2), // 2 hay fork
						},
						boughtCount = GetLiveEventOfferPurchaseCount(game),
						maxPurchaseCount = 1,
						offerPrefab = new SkyAssetPrefab(AssetLoadType.STATIC_STORE,
							"liveevent/staticstore/winter/prefabs", "SkySpecialOfferSpecialView_WinterPet02"),
						// Sorting Score, treat as the contents values is lower than other offers; lower, top of list
						value = 4
					}),
				null,
				null,
				1
		    );
		}
	}

	/// <summary>
	/// Permanent offer for the sanctuary barn decor. Its PRIORITY_MID - 3000 is numerically the
	/// lowest of the five permanent priorities here.
	/// </summary>
	public class SkyOfferPermanentBarnCinderellaController :
		SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentBarnCinderella";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			return PRIORITY_MID - 3000;
		}

		/// <summary>
		/// Generation waits until the player has any decor unlocked in the barn slot whose id comes
		/// from CoreGameSettings.
		/// </summary>
		public override bool IsCanGenerate(CoreGame game)
		{
			Model.DecorSlot decorSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().sanctuaryBarnDecorSlotId);
			return decorSlot.IsHasPlayerDecorUnlocked();
		}

		/// <summary>
		/// The description number is the decor's INVENTORY_SPACE bonus rounded to an integer, so
		/// 50.4 would show as 50. The purchase count is read with PERMANENT_OFFER_BUY_CD and capped
		/// at one.
		/// </summary>
		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			IapProduct product = SkyStoreData.GetData().iapDecorBarn01;
			return new SkySpecialOfferSet(
				OFFER_ID,
				null,
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				new SkySpecialOfferRow(
					new SkySpecialOffer
					{
						id = OFFER_ID,
						name = new StringParamLoc("Decor/SanctuaryBarnCinderella/Name"),
						desc = new StringParamLoc("SpecTypeBonus/PERK_INVENTORY_SPACE", GetBonusDropCountFromDecor("SanctuaryBarnCinderellaDecorData", SpecType.INVENTORY_SPACE, null).RoundToInt()),
						cost = LootData.Chest.ChestIAPProduct(product.idIos, product.idAndroid, product.idIosChina),
						buy = new LootData.Chest[]
						{
							LootData.Chest.ChestDecor("SanctuaryBarnCinderellaDecorData"),
							LootData.Chest.ChestGems(1200),
							LootData.Chest.ChestPlank(30),
						},
						boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
						maxPurchaseCount = 1,
						offerPrefab = new SkyAssetPrefab(AssetLoadType.STATIC_STORE,
							"store/specialoffers/prefabs", "SkySpecialOfferSpecialView_BarnCinderella"),
						value = 6 // Sorting Score, treat as the contents values is lower than other offers; lower, top of list
					}),
				null,
				null,
				1
			);
		}
	}

	/// <summary>
	/// Permanent offer for the camp lodge cake decor at PRIORITY_MID - 2001, available once the
	/// lodge decor slot has an unlocked decor.
	/// </summary>
	public class SkyOfferPermanentLodgeCakeController :
		SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentLodgeCake";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			return PRIORITY_MID - 2000 - 1;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			Model.DecorSlot decorSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().campLodgeDecorSlotId);
			return decorSlot.IsHasPlayerDecorUnlocked();
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			SkyStoreData data = SkyStoreData.GetData();

			// The cake decor's ED_STOPPER_QUEST bonus is rounded to an integer and shown on the
			// description's second line. For example, 3.6 shows as 4.
			SkyNum skipAdBonusPct = GetBonusDropCountFromDecor("CampLodgeCakeDecorData", SpecType.ED_STOPPER_QUEST, null);
			// "{0}\n{1}" stacks two nested StringParamLoc values on separate lines: the lodge
			// ad-category perk first, then the cake bonus text.
			StringParamLoc description = new StringParamLoc("{0}\n{1}",
				new StringParamLoc(
					I2.Loc.ScriptLocalization.SpecTypeBonus.PERK_SKIP_AD_CATEGORY,
					I2.Loc.ScriptLocalization.SpecTypeBonus_AdCategory.Lodge
				),
				new StringParamLoc("IAP/Offer/CakeLodge/Des", skipAdBonusPct.RoundToInt())
			);

			return new SkySpecialOfferSet(
				OFFER_ID,
				null,
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				new SkySpecialOfferRow(
					new SkySpecialOffer
					{
						id = OFFER_ID,
						name = new StringParamLoc("Decor/CampLodgeCake/Name"),
						desc = description,
						cost = LootData.Chest.ChestIAPProduct(data.iapDecorLodge01.idIos, data.iapDecorLodge01.idAndroid, data.iapDecorLodge01.idIosChina),
						buy = new LootData.Chest[]
						{
							LootData.Chest.ChestDecor("CampLodgeCakeDecorData"),
							LootData.Chest.ChestGems(1000),
							LootData.Chest.ChestSpade(5),
						},
						boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
						maxPurchaseCount = 1,
						offerPrefab = new SkyAssetPrefab(AssetLoadType.STATIC_STORE,
							"store/specialoffers/prefabs", "SkySpecialOfferSpecialView_LodgeCake"),
						value = 6 // Sorting Score, treat as the contents values is lower than other offers; lower, top of list
					}),
				null,
				null,
				1
			);
		}
	}

	/// <summary>
	/// Permanent offer for the bakery oven decor, gated on the oven slot. Its PRIORITY_MID - 1000
	/// is numerically the highest of the five permanent priorities here.
	/// </summary>
	public class SkyOfferPermanentOvenSpaceController :
		SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentOvenSpace";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			return PRIORITY_MID - 1000;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			Model.DecorSlot decorSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId);
			return decorSlot.IsHasPlayerDecorUnlocked();
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			SkyStoreData data = SkyStoreData.GetData();

			// The slot count shown is a base of one plus the decor's BAKE_DURATION_MX bonus
			// rounded. A decor bonus of 2 gives a total of 3, which is passed to the string as
			// 3000 and 3.
			int baseSlotBonus = 1;
			SkyNum decorSlotBonus = GetBonusDropCountFromDecor("BakeryOvenSpaceDecorData", SpecType.BAKE_DURATION_MX, null);
			int totalSlotBonus = baseSlotBonus + decorSlotBonus.RoundToInt();

			IapProduct iapProduct = data.iapDecorOven01;

			return new SkySpecialOfferSet(
				OFFER_ID,
				null,
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				new SkySpecialOfferRow(
					new SkySpecialOffer
					{
						id = OFFER_ID,
						name = new StringParamLoc("Decor/BakeryOvenSpace/Name"),
						desc = new StringParamLoc("SpecTypeBonus/PERK_MAX_BAKE_TIMES_ADDITIVE", totalSlotBonus * 1000, totalSlotBonus),
						cost = LootData.Chest.ChestIAPProduct(iapProduct.idIos, iapProduct.idAndroid, iapProduct.idIosChina),
						buy = new LootData.Chest[]
						{
							LootData.Chest.ChestDecor("BakeryOvenSpaceDecorData"),
							LootData.Chest.ChestGems(300),
							LootData.Chest.ChestIngredientFlour(3000),
						},
						boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
						maxPurchaseCount = 1,
						offerPrefab = new SkyAssetPrefab(AssetLoadType.STATIC_STORE,
							"store/specialoffers/prefabs", "SkySpecialOfferSpecialView_OvenSpace"),
						value = 4 // Sorting Score, treat as the contents values is lower than other offers; lower, top of list
					}),
				null,
				null,
				1
			);
		}
	}

	/// <summary>
	/// Permanent offer for the bakery windmill decor at PRIORITY_MID - 1001. It describes the flour
	/// multiplier on ads before and after the decor is added.
	/// </summary>
	public class SkyOfferPermanentWindmillSpaceController :
		SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentWindmillSpace";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			return PRIORITY_MID - 1000 - 1;
		}

		/// <summary>
		/// Requires both the windmill slot and the oven slot to hold unlocked decor. The windmill
		/// check runs first and returns false early, so the oven slot is only read when the
		/// windmill passes.
		/// </summary>
		public override bool IsCanGenerate(CoreGame game)
		{
			Model.DecorSlot decorSlotWindmill = game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId);
			if (!decorSlotWindmill.IsHasPlayerDecorUnlocked())
			{
				return false;
			}
			
			Model.DecorSlot decorSlotOven = game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId); // Sales offer will unbrick after unlocked oven slot
			return decorSlotOven.IsHasPlayerDecorUnlocked();
		}

		/// <summary>
		/// Scans the windmill decor's bonus chests and returns the dropCount of the first one whose
		/// specType is ED_BAKE_LOOT_MUL and whose dropType equals the WindmillSlotFree ad category
		/// name. With no match it returns zero, which makes the total equal the base.
		/// </summary>
		private SkyNum GetBonusFlourMul()
		{
			foreach (LootData.Chest chest in DecorData.GetDecorById("BakeryWindmillSpaceDecorData").bonus)
			{
				if (chest.specType == SpecType.ED_BAKE_LOOT_MUL)
				{
					if (chest.dropType == SkyAdsCategory.WindmillSlotFree.ToString())
					{
						return chest.dropCount;
					}
				}
			}

			return SkyNum.Zero;
		}
		
		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			SkyStoreData data = SkyStoreData.GetData();

			SkyNum baseFlourMul = CoreGameSettings.GetSettings().flourTipsMulOnAds;

			SkyNum decorFlourMul = GetBonusFlourMul(); 

			// Base and total are formatted with one decimal place. A base of 2 with a decor bonus
			// of 1.5 reads "2.0" and "3.5".
			SkyNum totalFlourMul = baseFlourMul + decorFlourMul;

			// NOTE: CAN NOT USE UNITY RICH TEXT IN DOWNLOADABLE SERVERSIDE DATA!!! Use {0} placeholder instead.
			StringParamLoc description = new StringParamLoc("{0}\n{1}",
				new StringParamLoc("SpecTypeBonus/PERK_SKIP_AD_CATEGORY", I2.Loc.ScriptLocalization.SpecTypeBonus_AdCategory.Windmill),
				new StringParamLoc("IAP/Offer/IdleBonus/Des", I2.Loc.ScriptLocalization.Bakery.Flour, baseFlourMul.ToDouble().ToString("0.0"), totalFlourMul.ToDouble().ToString("0.0"))
			);

			IapProduct iapProduct = data.iapDecorWindmill01;

			// The set grants the windmill decor with 1000 gems and one acorn ticket B, and sorts
			// with value 6 beside the barn and lodge offers.
			return new SkySpecialOfferSet(
				OFFER_ID,
				null,
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				new SkySpecialOfferRow(
					new SkySpecialOffer
					{
						id = OFFER_ID,
						name = new StringParamLoc("Decor/BakeryWindmillSpace/Name"),
						desc = description,
						cost = LootData.Chest.ChestIAPProduct(iapProduct.idIos, iapProduct.idAndroid, iapProduct.idIosChina),
						buy = new LootData.Chest[]
						{
							LootData.Chest.ChestDecor("BakeryWindmillSpaceDecorData"),
							LootData.Chest.ChestGems(1000),
							LootData.Chest.ChestAcornTixB(1),
						},
						boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
						maxPurchaseCount = 1,
						offerPrefab = new SkyAssetPrefab(AssetLoadType.STATIC_STORE,
							"store/specialoffers/prefabs", "SkySpecialOfferSpecialView_WindmillSpace"),
						value = 6 // Sorting Score, treat as the contents values is lower than other offers; lower, top of list
					}),
				null,
				null,
				1
			);
		}
	}

	/// <summary>
	/// Permanent pet offer for the bakery at PRIORITY_MID - 1003. Unlike the decor offers, it is
	/// gated on the bakery room being unlocked rather than on a decor slot.
	/// </summary>
	public class SkyOfferPermanentBakeryPetController :
		SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentBakeryPet";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			return PRIORITY_MID - 1000 - 3;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			return game.IsRoomUnlocked(CoreGameSettings.GetSettings().bakeryRoomId);
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			IapProduct iapProduct = SkyStoreData.GetData().iapPetBakery01;

			SkyNum petBakeSpeed = GetBonusFromPet("BakeryPetUnitData", SpecType.BAKE_SPEED_UP, CoreGameSettings.GetSettings().bakeryRoomId); // eg: 0.25
			int petBakeSpeedPct = (petBakeSpeed * 100).RoundToInt(); // 25

			// The bake speed percent is negated in the description, so 25 shows as "-25%". The
			// bakery name fills the first parameter of both the name and description strings.
			return new SkySpecialOfferSet(
				OFFER_ID,
				null,
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				DateTimeOffset.FromUnixTimeSeconds(0), // forever
				new SkySpecialOfferRow(
					new SkySpecialOffer
					{
						id = OFFER_ID,
						name = new StringParamLoc("IAP/Offer/Pet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Bakery.Name), new StringParamLoc(I2.Loc.ScriptLocalization.Pet_Bakery.Name)),
						desc = new StringParamLoc("IAP/Offer/Pet/Des", new StringParamLoc(I2.Loc.ScriptLocalization.Bakery.Name), string.Format("{0}%", -petBakeSpeedPct)),
						cost = LootData.Chest.ChestIAPProduct(iapProduct.idIos, iapProduct.idAndroid, iapProduct.idIosChina),
						buy = new LootData.Chest[]
						{
							LootData.Chest.ChestPet("BakeryPetUnitData"),
							LootData.Chest.ChestAcornTixB(3),
							LootData.Chest.ChestIngredientFlour(14000),
						},
						boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
						maxPurchaseCount = 1,
						offerPrefab = new SkyAssetPrefab(AssetLoadType.STATIC_STORE,
							"store/specialoffers/prefabs", "SkySpecialOfferSpecialView_PetLoafTed"),
						value = 12 // Sorting Score, treat as the contents values is lower than other offers; lower, top of list
					}),
				null,
				null,
				1
			);
		}
	}
}
