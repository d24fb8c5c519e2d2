/*
 * Supplies the fall variant of the cookie-cracker festival by overriding the base controller's
 * hooks: the festival's name, type, currency spec, template ids and asset locations. Assets load
 * from the festival/fall bundles, except the last-chance dialog, which comes from the shared
 * bundle. Daily offers are rebuilt on every call. They are wrapped in a time-windowed set only
 * while the matching festival is active, and their bought counts are copied in from the festival
 * manager. Crack sprites and masks are created lazily, once, and stay paired by index.
 */
using System;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	public class FestivalFallController : FestivalCookieCrackerController
	{
		public FestivalFallController()
		{
		}

		public override string GetFestivalName()
		{
			return ScriptLocalization.Festival_Fall.Name;
		}

		public override FestivalType GetSupportedFestival()
		{
			return FestivalType.FESTIVAL_FALL;
		}

		public override SpecType GetFestivalCurrency()
		{
			return SpecType.PWR_FESTIVAL_FALL;
		}

		public override string GetFestivalSpecialGuestTemplateId()
		{
			return "FestFallUnitTemplate";
		}

		public override string GetFestivalItemTemplateId() => "FestFallItemTemplate";

		/// <summary>
		/// The map comes from the inherited cookie-cracker generator, fed with the game's own rng
		/// rather than a new generator.
		/// </summary>
		public override UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context)
		{
			return new UnitStateFestCookieCracker
			{
				map = GenerateCookieCrackerMap(context.Game, context.Game.rng)
			};
		}

		public override SkyAssetPrefab GetHudIconPrefab()
			=> new SkyAssetPrefab(AssetLoadType.LoadAsset, "festival/fall/prefabs", "Festival_Icon_Fall");

		public override SkyAssetPrefab GetEventViewPrefab()
			=> new SkyAssetPrefab(AssetLoadType.LoadAsset, "festival/fall/prefabs", "FestivalEventView_Fall");

		public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
			=> new SkyAssetPrefab(AssetLoadType.LoadAsset, "festival/fall/prefabs", "UIIcon_FestMamaBearReward_Fall");

		public override SkyAssetPrefab GetUnitHudIconPrefab()
			=> new SkyAssetPrefab(AssetLoadType.LoadAsset, "festival/fall/prefabs", "FestivalUnitHudIcon_Fall");

		protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
			=> new SkyAssetPrefab(AssetLoadType.LoadAsset, "festival/fall/prefabs", "HowToPlayConfirmDialog_Fall");

		public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
			=> new SkyAssetPrefab(AssetLoadType.LoadAsset, "festival/shared/prefabs", "FestivalLastChanceConfirmDialog");

		protected override AssetData GetTextSpriteAsset()
			=> new AssetData("festival/fall/prefabs", "TextSprite_FestFall");

		/// <summary>
		/// The particle-effect icon type gets the plain fall currency icon. Every other icon type
		/// falls through to the large variant, which is built with the extra Festival_Offer1
		/// argument.
		/// </summary>
		protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
		{
			if (iconType == ChestIconType.PticleEffect)
			{
				return new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Icon_FestFall");
			}
			else
			{
				return new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Festival_Offer1", "Icon_FestFall_Large");
			}
		}

		protected override SkyAssetPrefab GetMiniGameViewPrefab() => new SkyAssetPrefab(AssetLoadType.LoadAsset, "festival/fall/prefabs", "CookieCrackerGameView_Fall");

		public override SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
		{
			var skyStoreTemplate = SkyStoreTemplate.GetTemplate();
			FestivalDef festDef = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);
			// Three offers share one tint and each pays festival-fall currency: an ad watch gives
			// 100, 125 gems give 550, and the festDaily5 store product gives 1400. The product ids
			// for iOS and Android come from the store template.
			var offers = new SkySpecialOffer[]
			{
				SkySpecialOffer.Create_v1("DailyFestivalAds", 1f, 6, LootChest.ChestWatchAd(1), new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Festival_Offer1"), new Color(1f, 0.933f, 0.768f), LootChest.ChestFest(SpecType.PWR_FESTIVAL_FALL, 100)),
				SkySpecialOffer.Create_v1("DailyFestivalGems", 2f, 3, LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Festival_Offer2"), new Color(1f, 0.933f, 0.768f), LootChest.ChestFest(SpecType.PWR_FESTIVAL_FALL, 550)),
				SkySpecialOffer.Create_v1("DailyFestival5", 2f, 2, LootChest.ChestIAPProduct(skyStoreTemplate.festDaily5.idIos, skyStoreTemplate.festDaily5.idAndroid), new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Festival_Offer3"), new Color(1f, 0.933f, 0.768f), LootChest.ChestFest(SpecType.PWR_FESTIVAL_FALL, 1400))
			};

			SkySpecialOfferSetBase[] dailyEventOfferSet = new SkySpecialOfferSetBase[1];
			// A missing definition, a definition for another festival type, or an inactive one all
			// get the plain base set, which has no start or end time. Only the active fall
			// festival gets a set bounded by the LA start of day and the next daily purchase
			// reset, which is given in Unix seconds.
			if (festDef == null || festDef.eventType != GetSupportedFestival() || !festDef.IsActive())
			{
				dailyEventOfferSet[0] = new SkySpecialOfferSetBase(
					"DailyFestival",
					(StringParamLoc)"Festival",
					offers,
					null,
					1);
			}
			else
			{
				dailyEventOfferSet[0] = new SkySpecialOfferSet(
					"DailyFestival",
					(StringParamLoc)"Festival",
					ServerTimeSubManager.startOfDayInLA,
					DateTimeOffset.FromUnixTimeSeconds(gLogicContext.Game.GetNextDailyPurchaseResetAt()),
					offers,
					null,
					1);
			}

			// Offers are created fresh on each call, so counts must be restored from the manager's
			// dictionary. An id absent from it gets 0. For example, {"DailyFestivalGems": 2} gives
			// the gems offer a count of 2 and the other two offers 0.
			foreach (var offer in dailyEventOfferSet[0].offers)
			{
				var offer_bought = 0;
				if (gLogicContext.Game.festivalManager.dailyEventPurchaseCount.ContainsKey(offer.id))
				{
					offer_bought = gLogicContext.Game.festivalManager.dailyEventPurchaseCount[offer.id];
				}
				offer.boughtCount = offer_bought;
			}
			return dailyEventOfferSet;
		}

		/// <summary>
		/// Exactly one house template is tied to this festival.
		/// </summary>
		public override string[] GetHouseTemplateIds() => new string[] { "Fall2026HouseTemplate" };

		/// <summary>
		/// The base cookie-cracker logic takes its tiles from this fall-specific collection.
		/// </summary>
		protected override CookieCrackerTileSetCollection CreateTileSetCollection()
		{
			return new CookieCrackerFallTileSetCollection();
		}

		/// <summary>
		/// The null check on CrackSprites guards both arrays, so repeat calls do nothing. The masks
		/// are assigned only in this same branch, and the four crack stages line up, mask i
		/// belonging to sprite i.
		/// </summary>
		public override void InitializeCrackSprites()
		{
			if (CrackSprites == null)
			{
				CrackSprites = new SkyAssetSprite[]
				{
					new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Cookie_Crack_1"),
					new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Cookie_Crack_2"),
					new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Cookie_Crack_3"),
					new SkyAssetSprite(AssetLoadType.LoadAsset, "festival/fall/textures.hd", "Cookie_Crack_4"),
				};

				CrackMasks = new AssetData[]
				{
					new AssetData("festival/fall/textures.hd", "Cookie_Crack_1_Mask"),
					new AssetData("festival/fall/textures.hd", "Cookie_Crack_2_Mask"),
					new AssetData("festival/fall/textures.hd", "Cookie_Crack_3_Mask"),
					new AssetData("festival/fall/textures.hd", "Cookie_Crack_4_Mask")
				};
			}
		}
	}
}
