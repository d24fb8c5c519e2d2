/*
 * Base for themed race live events. A subclass passes its event type and featured lootbox template
 * id to the constructor and supplies art and a title. From those, the base class builds the
 * event-limited store offers, but only while the active live event has this controller's type. A
 * retention config flag switches the offer list, the store cell prefab and the guaranteed-reward
 * rules together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using I2.Loc;

using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.Util;
using Miraren.Util.Config;

using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.AI {

	public abstract class RaceLiveEventController : LiveEventController {

		/// <summary>
		/// Compared with the active LiveEventDef's eventType in GenerateEventLimitedOffers; offers
		/// are built only on a match.
		/// </summary>
		protected LiveEventType supportedType;
		/// <summary>
		/// Lootbox template id such as "AliceLootboxTemplate". It also forms the offer ids, e.g.
		/// "RaceAliceLootboxTemplate" and "AliceLootboxTemplateSmall".
		/// </summary>
		protected string featuredLootboxId;

		/// <summary>
		/// Marker values stored in prop1 of the Custom-type LootChests made by the static factories
		/// below.
		/// </summary>
		protected const string ENDLESS_PROP_FEATURED_SHARDS = "FeaturedLegendaryShards";
		protected const string ENDLESS_PROP_FEATURED_BOX = "FeaturedLootbox";
		protected const string ENDLESS_PROP_FEATURED_LEGENDARY_BOX = "FeaturedLegendaryLootbox";
		protected const string ENDLESS_PROP_FESTIVAL_CURRENCY = "FestivalCurrency";

		public abstract StringParamLoc GetEventName();
		public abstract SkyAssetSprite GetFeaturedAvatarSprite(int charIndex);

		/// <summary>
		/// Custom chest of count featured legendary shards; setIndex travels as text in prop2, e.g.
		/// 3 becomes "3".
		/// </summary>
		public static LootChest ChestFeaturedShards(int count, int setIndex) {
			return new LootChest() {
				specType = SpecType.Custom, dropCount = new IdleNum(count),
				prop1 = ENDLESS_PROP_FEATURED_SHARDS, prop2 = setIndex.ToString()
			};
		}

		public static LootChest ChestFeaturedLootbox(int count) {
			return new LootChest() {
				specType = SpecType.Custom, dropCount = new IdleNum(count),
				prop1 = ENDLESS_PROP_FEATURED_BOX
			};
		}

		public static LootChest ChestFeaturedLegendaryLootbox(int count) {
			return new LootChest() {
				specType = SpecType.Custom, dropCount = new IdleNum(count),
				prop1 = ENDLESS_PROP_FEATURED_LEGENDARY_BOX
			};
		}

		public static LootChest ChestFestivalCurrency(int count) {
			return new LootChest() {
				specType = SpecType.Custom, dropCount = new IdleNum(count),
				prop1 = ENDLESS_PROP_FESTIVAL_CURRENCY
			};
		}

		public RaceLiveEventController(LiveEventType supportedType, string featuredLootboxId) {
			this.supportedType = supportedType;
			this.featuredLootboxId = featuredLootboxId;
		}

		public string GetFeaturedLootboxId() {
			return featuredLootboxId;
		}

		/// <summary>
		/// Derives the legendary id by text replacement: "AliceLootboxTemplate" becomes
		/// "AliceLegendaryLootboxTemplate". An id without "LootboxTemplate" comes back unchanged.
		/// </summary>
		public string GetFeaturedLegendaryLootboxId() {
			return GetFeaturedLootboxId().Replace("LootboxTemplate", "LegendaryLootboxTemplate");
		}

		public override LiveEventType GetSupportedLiveEvent() {
			return supportedType;
		}

		/// <summary>
		/// Returns null, meaning no offers, when the outfit gear config is off, when no live event
		/// is active, or when the active event is of another type.
		/// </summary>
		public override SkySpecialOfferSetBase[] GenerateEventLimitedOffers(GardenLogicContext context) {
			if (!ConfigUtilExt.IsGear_Outfit()) {
				return null;
			}
			LiveEventDef activeLiveEvent = LiveEventDef.GetActive();
			if (activeLiveEvent == null) return null;
			if (activeLiveEvent.eventType != supportedType) return null;

			// Default list of four offers. The first is one featured box for 250 gems, with
			// forceRefillCount -1. The other three are bundles priced from the store template's
			// eventOffer4/10/20 entries, each with forceRefillCount 3. They hold featured boxes,
			// SmallOutfitLootboxTemplate boxes and gems in amounts 1/1/120, 3/3/500 and 8/6/1100.
			var g = new List<SkySpecialOffer>() {
				SkySpecialOffer.Create_v1("Race" + featuredLootboxId, jackpotChance: 1, forceRefillCount: -1, price: LootChest.ChestGems(250),
					displayItem: GetStoreOpenItemSprite(), rewards: new LootChest[] {
						LootChest.ChestLootbox(featuredLootboxId)
					}
					),
					SkySpecialOffer.Create_v1(featuredLootboxId + "Small", jackpotChance: 1, forceRefillCount: 3, price: SkyStoreTemplate.GetTemplate().eventOffer4.ToLootChest(),
						rewards: new LootChest[] {
							LootChest.ChestLootbox(featuredLootboxId), LootChest.ChestLootbox("SmallOutfitLootboxTemplate"),
							LootChest.ChestGems(120)
						}
						),
					SkySpecialOffer.Create_v1(featuredLootboxId + "Mid", jackpotChance: 1, forceRefillCount: 3, price: SkyStoreTemplate.GetTemplate().eventOffer10.ToLootChest(),
						rewards: new LootChest[] {
							LootChest.ChestLootbox(featuredLootboxId, 3), LootChest.ChestLootbox("SmallOutfitLootboxTemplate", 3),
							LootChest.ChestGems(500)
						}
						),
					SkySpecialOffer.Create_v1(featuredLootboxId + "High", jackpotChance: 1, forceRefillCount: 3, price: SkyStoreTemplate.GetTemplate().eventOffer20.ToLootChest(),
						rewards: new LootChest[] {
							LootChest.ChestLootbox(featuredLootboxId, 8), LootChest.ChestLootbox("SmallOutfitLootboxTemplate", 6),
							LootChest.ChestGems(1100)
						}
						),
			};
			// With the guaranteed-box flag on, the default list is replaced whole by five offers.
			// The single box shows the closed sprite, and a guaranteed legendary box is added,
			// priced at ChestOutfitLootKeyGuaranteed(10). The tier bundles drop the SmallOutfit
			// boxes but keep the same gems.
			if (ConfigUtilExt.IsRetention1_GuaranteedRaceBox()) {
				g = new List<SkySpecialOffer> {
					SkySpecialOffer.Create_v1("Race" + featuredLootboxId, jackpotChance: 1, forceRefillCount: -1, price: LootChest.ChestGems(250),
						displayItem: GetStoreClosedItemSprite(), rewards: new LootChest[] {
							LootChest.ChestLootbox(featuredLootboxId)
						}
						),
						SkySpecialOffer.Create_v1("RaceGuaranteed" + featuredLootboxId, jackpotChance: 1, forceRefillCount: -1, price: LootChest.ChestOutfitLootKeyGuaranteed(10),
						displayItem: GetStoreClosedItemSprite(), rewards: new LootChest[] {
							LootChest.ChestLootbox(GetFeaturedLegendaryLootboxId())
						}
						),
						SkySpecialOffer.Create_v1(featuredLootboxId + "Small", jackpotChance: 1, forceRefillCount: 3, price: SkyStoreTemplate.GetTemplate().eventOffer4.ToLootChest(),
						rewards: new LootChest[] {
							LootChest.ChestLootbox(featuredLootboxId),
							LootChest.ChestGems(120)
						}
						),
						SkySpecialOffer.Create_v1(featuredLootboxId + "Mid", jackpotChance: 1, forceRefillCount: 3, price: SkyStoreTemplate.GetTemplate().eventOffer10.ToLootChest(),
						rewards: new LootChest[] {
							LootChest.ChestLootbox(featuredLootboxId, 3),
							LootChest.ChestGems(500)
						}
						),
						SkySpecialOffer.Create_v1(featuredLootboxId + "High", jackpotChance: 1, forceRefillCount: 3, price: SkyStoreTemplate.GetTemplate().eventOffer20.ToLootChest(),
						rewards: new LootChest[] {
							LootChest.ChestLootbox(featuredLootboxId, 8),
							LootChest.ChestGems(1100)
						}
						),
				};
			}

			// One offer set shares the id "Race" + featuredLootboxId with its first offer. It is
			// open between the event's startAt and endAt, read as Unix seconds.
			return new SkySpecialOfferSetBase[] {
				new SkySpecialOfferSet("Race" + featuredLootboxId, (StringParamLoc) "Featured Outfits",
					DateTimeOffset.FromUnixTimeSeconds(activeLiveEvent.startAt), DateTimeOffset.FromUnixTimeSeconds(activeLiveEvent.endAt),
					g.ToArray(),
					GetOfferSetStorePrefab(), 1),
			};
		}

		/// <summary>
		/// Closed art reuses the open sprite's load type and bundle and appends "_Close" to its
		/// spriteAssetName. Null when the theme has no open sprite.
		/// </summary>
		protected virtual SkyAssetSprite GetStoreClosedItemSprite() {
			var sprite = GetStoreOpenItemSprite();
			if (sprite == null) return null;
			return new SkyAssetSprite(sprite.loadType, sprite.spriteBundleName, sprite.spriteAssetName, sprite.spriteAssetName + "_Close");
		}

		/// <summary>
		/// Null by default. A theme that keeps it null also gets a null closed sprite, so its
		/// offers carry no display item.
		/// </summary>
		public virtual SkyAssetSprite GetStoreOpenItemSprite() {
			return null;
		}

		/// <summary>
		/// Keys off the same flag as the offer list, so the guaranteed layout only appears when the
		/// guaranteed offer exists.
		/// </summary>
		protected SkyAssetPrefab GetOfferSetStorePrefab() {
			if (ConfigUtilExt.IsRetention1_GuaranteedRaceBox()) {
				return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_ASSET, "meta/store/prefabs", "StoreItemSetCell_GuaranteedBox");
			}
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_ASSET, "meta/store/prefabs", "StoreItemSetCell_Classic");
		}
		
		/// <summary>
		/// Ten boxes when the flag is on, the same 10 as the guaranteed offer's key price; -1
		/// otherwise.
		/// </summary>
		public override int GetFeaturedGuaranteedRewardsReqBoxes(BaseGame game) {
			if (!ConfigUtilExt.IsRetention1_GuaranteedRaceBox()) return -1;
			return 10;
		}

		/// <summary>
		/// Null when the flag is off, pairing with the -1 box requirement above.
		/// </summary>
		public override LootChest GetFeaturedGuaranteedReward(BaseGame game) {
			if (!ConfigUtilExt.IsRetention1_GuaranteedRaceBox()) return null;
			return LootChest.ChestOutfitLootKeyGuaranteed(10);
		}
	}
}
