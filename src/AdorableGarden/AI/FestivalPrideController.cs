/*
 * Supplies the Pride festival's settings to the shared cookie-cracker festival base class. These
 * cover its localized name, festival and currency enum values, template ids, resource paths for
 * prefabs and sprites, the tile set collection, the crack sprites and the daily offer set. Most
 * members are overrides that build and return a new value on every call. The one step that keeps
 * state is InitializeCrackSprites, which fills the inherited CrackSprites and CrackMasks arrays
 * once. GenerateEventDailyOffers reads the festival manager on the context's game to choose the
 * offer set type and to copy in purchase counts.
 */
using System;
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	public class FestivalPrideController : FestivalCookieCrackerController
	{
		public FestivalPrideController() { }

		public override string GetFestivalName()
		{
			return ScriptLocalization.Festival_Pride.Name;
		}

		public override FestivalType GetSupportedFestival()
		{
			return FestivalType.FestPride;
		}

		public override SpecType GetFestivalCurrency()
		{
			return SpecType.FestPride;
		}

		public override string GetFestivalSpecialGuestTemplateId()
		{
			return "FestPrideUnitTemplate";
		}

		public override string GetFestivalItemTemplateId()
		{
			return "FestPrideItemTemplate";
		}
		/// <summary>
		/// Wraps a map from the inherited GenerateCookieCrackerMap in a new cookie-cracker unit
		/// state. The map is built from the game's shared rng, so its layout depends on that
		/// generator's state at the moment of the call.
		/// </summary>
		public override UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context)
		{
			return new UnitStateFestCookieCracker
			{
				map = GenerateCookieCrackerMap(context.Game, context.Game.rng)
			};
		}

		public override SkyAssetPrefab GetHudIconPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Resource, new string[]
			{
				"festival/pride/prefabs",
				"Festival_Icon_Pride"
			});
		}

		public override SkyAssetPrefab GetEventViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Resource, new string[]
			{
				"festival/pride/prefabs",
				"FestivalEventView_Pride"
			});
		}

		public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Resource, new string[]
			{
				"festival/pride/prefabs",
				"UIIcon_FestMamaBearReward_Pride"
			});
		}

		public override SkyAssetPrefab GetUnitHudIconPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Resource, new string[]
			{
				"festival/pride/prefabs",
				"FestivalUnitHudIcon_Pride"
			});
		}

		protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Resource, new string[]
			{
				"festival/pride/prefabs",
				"HowToPlayConfirmDialog_Pride"
			});
		}

		/// <summary>
		/// Unlike the other prefabs in this class, this dialog is loaded from the shared festival
		/// folder instead of the Pride folder.
		/// </summary>
		public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Resource, new string[]
			{
				"festival/shared/prefabs",
				"FestivalLastChanceConfirmDialog"
			});
		}

		protected override AssetData GetTextSpriteAsset()
		{
			return new AssetData("festival/pride/prefabs", "TextSprite_FestPride");
		}



		/// <summary>
		/// OnFlat gets the small icon. Every other ChestIconType falls through to the large icon,
		/// whose resource path has three segments instead of two.
		/// </summary>
		protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
		{
			if (iconType == ChestIconType.OnFlat)
			{
				return new SkyAssetSprite(AssetLoadType.Resource, new string[]
				{
					"festival/pride/textures.hd",
					"Icon_FestPride"
				});
			}
			return new SkyAssetSprite(AssetLoadType.Resource, new string[]
			{
				"festival/pride/textures.hd",
				"Festival_Offer1",
				"Icon_FestPride_Large"
			});
		}

		protected override SkyAssetPrefab GetMiniGameViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Resource, new string[]
			{
				"festival/pride/prefabs",
				"CookieCrackerGameView_Pride"
			});
		}

		public override SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
		{
			var storeTemplate = SkyStoreTemplate.GetTemplate();
			var festivalDef = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);
			// Three offers, one per purchase route: one watched ad, 125 gems, or a store product
			// whose iOS and Android ids come from the store template. They grant 100, 550 and 1400
			// Pride currency. Their ids are the keys used below to look up purchase counts.
			var offers = new SkySpecialOffer[]
			{
				SkySpecialOffer.Create_v1("DailyFestivalAds", 1f, (int)PurchaseType.WatchAds, LootChest.ChestWatchAd(1), new SkyAssetSprite(AssetLoadType.Resource, new string[]
				{
					"festival/pride/textures.hd",
					"Festival_Offer1"
				}), new Color(1f, 0.933f, 0.768f), new LootChest[]
				{
					LootChest.ChestFest(SpecType.FestPride, 100)
				}),
				SkySpecialOffer.Create_v1("DailyFestivalGems", 2f, (int)PurchaseType.Gems, LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.Resource, new string[]
				{
					"festival/pride/textures.hd",
					"Festival_Offer2"
				}), new Color(1f, 0.933f, 0.768f), new LootChest[]
				{
					LootChest.ChestFest(SpecType.FestPride, 550)
				}),
				SkySpecialOffer.Create_v1("DailyFestival5", 2f, (int)PurchaseType.AdmobIap, LootChest.ChestIAPProduct(storeTemplate.festDaily5.idIos, storeTemplate.festDaily5.idAndroid), new SkyAssetSprite(AssetLoadType.Resource, new string[]
				{
					"festival/pride/textures.hd",
					"Festival_Offer3"
				}), new Color(1f, 0.933f, 0.768f), new LootChest[]
				{
					LootChest.ChestFest(SpecType.FestPride, 1400)
				})
			};
			var offerSets = new SkySpecialOfferSetBase[1];
			// The offers go into a plain base set with no time window when no definition exists
			// for eventId, when the definition is for another festival type, or when IsActive is
			// false. Otherwise they get a window from the start of the current day to the next
			// daily purchase reset, which GetNextDailyPurchaseResetAt returns in Unix seconds.
			if (festivalDef == null || festivalDef.eventType != GetSupportedFestival() ||
			    !festivalDef.IsActive())
			{
				offerSets[0] = new SkySpecialOfferSetBase("DailyFestival", "Festival",
					offers);
			}
			else
			{
				offerSets[0] = new SkySpecialOfferSet("DailyFestival", "Festival",
					ServerTimeSubManager.startOfDayInLA,
					DateTimeOffset.FromUnixTimeSeconds(gLogicContext.Game.GetNextDailyPurchaseResetAt()),
					offers);
			}
			// Every offer's boughtCount is set from the manager's per-id tally and falls back to 0
			// when its id has no entry. For example, a tally of {DailyFestivalGems: 2} gives the
			// gems offer 2 and the other two offers 0.
			foreach (var offer in offerSets[0].offers)
			{
				var count = 0;
				if (gLogicContext.Game.festivalManager.dailyEventPurchaseCount.ContainsKey(offer.id)) 
					count = gLogicContext.Game.festivalManager.dailyEventPurchaseCount[offer.id];
				offer.boughtCount = count;
			}

			return offerSets;
		}

		public override string[] GetHouseTemplateIds()
		{
			return new string[]
			{
				"Pride2026HouseTemplate"
			};
		}

		protected override CookieCrackerTileSetCollection CreateTileSetCollection()
		{
			return new CookieCrackerPrideTileSetCollection();
		}

		public override void InitializeCrackSprites()
		{
			// This block runs only while CrackSprites is null, so later calls keep the first
			// arrays. CrackMasks is assigned in the same branch and nowhere else in this class.
			if (CrackSprites == null)
			{
				CrackSprites = new SkyAssetSprite[]
				{
					new SkyAssetSprite(AssetLoadType.Resource, new string[]
					{
						"festival/pride/textures.hd",
						"Cookie_Crack_1"
					}),
					new SkyAssetSprite(AssetLoadType.Resource, new string[]
					{
						"festival/pride/textures.hd",
						"Cookie_Crack_2"
					}),
					new SkyAssetSprite(AssetLoadType.Resource, new string[]
					{
						"festival/pride/textures.hd",
						"Cookie_Crack_3"
					}),
					new SkyAssetSprite(AssetLoadType.Resource, new string[]
					{
						"festival/pride/textures.hd",
						"Cookie_Crack_4"
					}),
					new SkyAssetSprite(AssetLoadType.Resource, new string[]
					{
						"festival/pride/textures.hd",
						"Cookie_Crack_5"
					})
				};
				// Mask i carries the same stage number as sprite i, with five stages in each
				// array.
				CrackMasks = new AssetData[]
				{
					new AssetData(
						"festival/pride/textures.hd",
						"Cookie_Crack_1_Mask"),
					new AssetData(
						"festival/pride/textures.hd",
						"Cookie_Crack_2_Mask"),
					new AssetData(
						"festival/pride/textures.hd",
						"Cookie_Crack_3_Mask"),
					new AssetData(
						"festival/pride/textures.hd",
						"Cookie_Crack_4_Mask"),
					new AssetData(
						"festival/pride/textures.hd",
						"Cookie_Crack_5_Mask")
				};
			}
		}
	}
}
