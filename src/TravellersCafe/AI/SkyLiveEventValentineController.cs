/*
 * Runs the Valentine live event. Generate builds the season data: a static store of decor and skin
 * rewards priced in Valentine tokens, and a daily specials set that sells tokens. While stars,
 * buff charges and the lantern backlog allow, the guest-selection hooks add the limited-time
 * Valentine guest. HandleSpawnValentines places a batch of buried lantern items in one unlocked
 * room and queues a matching list of typed lantern rewards in availableLanterns. Each pickup takes
 * the front of that queue and grants its tokens, possibly multiplied through an ad or gem overlay,
 * then animates the lantern rising. ViewOnSeasonStart must run before any pickup, because the
 * pickup animation draws views from the lantern sub-view's pools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Miraren.Ads;
using FixMath.NET;
using UnityEngine;
using TMPro;
using Miraren.TravellersCafe.Audio;
using Chest = LootData.Chest;

namespace Miraren.TravellersCafe.AI {
	public class SkyLiveEventValentineController : SkyLiveEventController {
		/// <summary>
		/// Queue of lanterns generated but not yet collected. A pickup always takes index 0,
		/// whichever lantern item was picked up, so a lantern's reward follows generation order,
		/// not a particular item.
		/// </summary>
		private List<SkyLiveEventLanternGachaController.Lantern> availableLanterns;
		/// <summary>
		/// Instance ids of spawned lantern items still in the world. Pickup handling, room alerts
		/// and season-end cleanup all use membership in this set to tell lantern items from other
		/// items.
		/// </summary>
		private HashSet<long> lanternItemIds;
		/// <summary>
		/// Built on first use in GetRoomAlertPrefab and reused after that.
		/// </summary>
		private SkyAssetPrefab roomAlertPrefab;
		
		public const int MIN_LANTERNS = 9;
		public const int MAX_LANTERNS = 12;
		
		/// <summary>
		/// Data-store counters kept in liveEventManager, so they persist across spawn batches. The
		/// ad key counts special lanterns chosen since the last ad lantern, and the gem key counts
		/// those chosen since the last gem lantern.
		/// </summary>
		private const string KEY_LAST_SPECIAL_AD_LANTERN = "ValentineController.LastSpecialAdLantern";
		private const string KEY_LAST_SPECIAL_GEM_LANTERN = "ValentineController.LastSpecialGemLantern";

		/// <summary>
		/// Registered with ViewUtil when the season view starts and removed when it ends.
		/// </summary>
		private static AssetData textSpriteAsset = new AssetData("liveevent/staticstore/valentine/prefabs", "SpriteAsset_LiveEventValentine");
		
		/// <summary>
		/// Star threshold below which OnUpdateFourFPS and the guest-selection hooks do nothing.
		/// </summary>
		public override int GetEventUnlocksAtStars(CoreGame game) {
			return 200;
		}

		public override SpecType GetEventTokenType() {
			return SpecType.EventTokenValentine;
		}

		public override LiveEventType GetEventType() {
			return LiveEventType.Valentine;
		}

		// mandatory
		public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData) {
			// Both offer sets share the event's start and end, which the def stores as unix
			// seconds.
			var ret = new LiveEventSeasonData(defData);
			ret.eventTokenType = GetEventTokenType();

			var sd = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
			var ed = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);
			
			ret.eventStore = GenerateEventStore(game, sd, ed);
			ret.eventOfferSet = GenerateEventOffer(game, sd, ed);
			return ret;
		}

		/// <summary>
		/// Builds one single-purchase offer per reward id, all in one row, in the order of
		/// rewardToGrant. Each id is looked up as a decor first and then as a skin; an id that is
		/// neither, a skin with no hard-coded price, or a decor without a positive Valentine cost
		/// throws.
		/// </summary>
		private SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt) {
			string[] rewardToGrant = {
				"SanctuaryPot3ValentineDecorData",
				"SanctuaryHedgeValentineDecorData",
				"SanctuaryPot1ValentineDecorData",
				"SanctuaryMaker1ValentineDecorData",
				"SanctuaryPot2ValentineDecorData",
				"SanctuaryHatchery1ValentineDecorData",
				"GodmotherValentineSkinData",
				"SanctuaryFenceValentineDecorData",
				"SanctuaryPot4ValentineDecorData",
				"ChocolatierValentineSkinData",
				"SanctuaryHatchery2ValentineDecorData",
				"SanctuaryMaker2ValentineDecorData",
				"GardenerValentineSkinData",
				"SanctuaryBarnValentineDecorData",
				"CampTent1ValentineDecorData",
				"CampBenchValentineDecorData",
				"CampLanternValentineDecorData",
				"SeerValentineSkinData",
				"CampTent2ValentineDecorData",
				"CampOuthouseValentineDecorData",
				"CampVendingMachineValentineDecorData",
				"IcebreakerValentineSkinData",
				"CampTent3ValentineDecorData",
				"CampStatueValentineDecorData",
				"CampBathValentineDecorData",
				"TreasureHunterValentineSkinData",
				"CampLodgeValentineDecorData",
				"BakeryPierPostValentineDecorData",
				"BakeryKiosk2ValentineDecorData",
				"BakeryDisplayValentineDecorData",
				"BakeryLighthouseValentineDecorData",
				"BakeryStorageLeftValentineDecorData",
				"BakeryKiosk1ValentineDecorData",
				"SailorValentineSkinData",
				"BakeryBoatValentineDecorData",
				"BakeryStorageRightValentineDecorData",
				"BakerValentineSkinData",
				"BakeryWindmillValentineDecorData",
				"SalesmanValentineSkinData",
				"BakeryOvenValentineDecorData",
			};

			string id = GetEventId(startAt);
			// The perk value plus one scales every token price. For example, a perk value of 0.5
			// gives 1.5, so a skin listed at 11000 costs 16500.
			var coinMul = game.CountPerkValue(SpecType.PerkEventTokenBonus, SpecType.EventTokenValentine.ToString()) + 1;
			
			var offers = new List<SkySpecialOffer>();
			foreach (var rewardId in rewardToGrant) {
				// Prefixing the event id makes offer ids distinct for each season.
				var offerId = $"{id}_{rewardId}";
				var decorData = DecorData.GetDecorById(rewardId);

				Chest cost = null;
				string name = null;
				int boughtCount = 0;
				Chest reward = null;
				
				if (decorData == null) {
					var skinData = SkinData.GetSkinDataById(rewardId);
					if (skinData == null) {
						throw new UnityException($"[{nameof(SkyLiveEventValentineController)}].{nameof(GenerateEventStore)} cannot find skin: {rewardId}");
					}
					
					name = skinData.name;
					// Skin prices live only in this chain, so a skin id added to rewardToGrant
					// also needs a branch here, or generation throws.
					if (rewardId == "SeerValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(11000);
					} else if (rewardId == "IcebreakerValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(38000);
					} else if (rewardId == "TreasureHunterValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(90000);
					} else if (rewardId == "SalesmanValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(85000);
					} else if (rewardId == "SailorValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(33000);
					} else if (rewardId == "BakerValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(65000);
					} else if (rewardId == "GodmotherValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(25000);
					} else if (rewardId == "ChocolatierValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(50000);
					} else if (rewardId == "GardenerValentineSkinData") {
						cost = Chest.ChestEventTokenValentine(90000);
					} else {
						throw new UnityException($"[{nameof(SkyLiveEventValentineController)}].{nameof(GenerateEventStore)} does not support skin: {rewardId}");
					}
					
					// Owned items start with boughtCount 1, which equals maxPurchaseCount, so they
					// show as already bought.
					boughtCount = game.skinsManager.GetSkin(rewardId) != null ? 1 : 0;
					reward = Chest.ChestSkin(rewardId);
				} else {
					// Decor prices come from the decor's own costs list. A result of 0 means no
					// Valentine-token entry was found.
					int coinCost = GetDecorEventCoinCost(rewardId);
					if (coinCost <= 0) {
						throw new UnityException($"[{nameof(SkyLiveEventValentineController)}].{nameof(GenerateEventStore)} Expected EventCoinCost to be > 0: {rewardId}");
					}
					
					cost = Chest.ChestEventTokenValentine(coinCost);

					// The displayed name is taken from the decor's slot, not from the decor
					// itself.
					var slotId = DecorSlotData.GetDecorSlotIdByDecorId(rewardId);
					var slotData = DecorSlotData.GetDecorSlotByTemplateId(slotId);
					if (slotData == null) {
						throw new UnityException($"[{nameof(SkyLiveEventValentineController)}].{nameof(GenerateEventStore)} Failed to find: {slotId} for decor: {rewardId}");
					}
					
					name = slotData.name;
					boughtCount = game.IsDecorUnlocked(rewardId) ? 1 : 0;
					reward = Chest.ChestDecor(rewardId);
				}

				// Only token-denominated costs get the perk multiplier.
				if (cost.specType == SpecType.EventTokenValentine) {
					cost.dropCount *= coinMul;
				}
				
				// The item's display name goes in desc and name is left empty.
				offers.Add(new SkySpecialOffer {
					id = offerId,
					name = string.Empty,
					desc = name,
					cost = cost,
					buy = new Chest[] { reward },
					boughtCount = boughtCount,
					maxPurchaseCount = 1,
					offerPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/shared/prefabs", "LiveEventStaticStoreItemCellView"),
				});
			}
			
			// The store is available for the whole event window.
			return new SkySpecialOfferSet($"{id}_Store", "", startAt, endAt, new SkySpecialOfferRow(offers));
		}
		
		/// <summary>
		/// Builds three daily offers: free (ad or acorns), gems, and IAP. All share today's window,
		/// clipped to the event. Bought counts come from liveEventManager by offer id.
		/// </summary>
		private SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt) {
			var id = GetEventId(startAt);

			// The star count chooses how the free offer is paid for.
			var offerStarThreshold = game.CountPerkValue(SpecType.Star).RoundToLong();
			var todayStart = ServerTimeSubManager.startOfDayInLA;
			var todayEnd = todayStart.AddHours(24);
			// Clipping keeps the daily window inside the event. For example, an event starting
			// partway through today gives a window that runs from the event start to the end of
			// today.
			if (todayStart < startAt) {
				todayStart = startAt;
			}
			if (todayEnd > endAt) {
				todayEnd = endAt;
			}
			// Acorn price for the free offer: 8 times the maximum acorns at the event start,
			// rounded to a long.
			var gemValue = (SkyNum) 8.0 * game.liveEventManager.GetMaxAcornAtStart(game);
			var liveEventIapData = SkyStoreData.GetData().iapLiveEvent5;
			
			var offerId_Free = $"{id}_EVENT_SPECIALS_FREE";
			var offerId_Gem = $"{id}_EVENT_SPECIALS_GEMS";
			var offerId_Iap = $"{id}_EVENT_SPECIALS_IAP5";
			var offerSetId = $"{id}_EVENT_SPECIALS";
			// Passed to the offer set as its icon text.
			var iconText = "Papers Please";
			
			// Daily Specials
			var dailySetUntil = todayEnd;
			var dailySetFrom = todayStart;
			// Free offer: 600 tokens, up to 6 times, on a 24-hour cooldown ending at todayEnd.
			// Players at or above STORE_ADS_STARS_THRESHOLD pay acorns; others watch an ad.
			var dailySpecialSet = new SkySpecialOffer {
				id = offerId_Free, name = "", desc = "",
				cost = offerStarThreshold >= STORE_ADS_STARS_THRESHOLD ? Chest.ChestAcorn(gemValue.RoundToLong()) : Chest.ChestWatchAd(SkyAdsCategory.LiveEvent),
				buy = new Chest[] { Chest.ChestEventTokenValentine(600) },
				boughtCount = game.liveEventManager.GetBoughtCount(offerId_Free),
				maxPurchaseCount = 6,
				cdUntil = todayEnd.ToUnixTimeSeconds(),
				cdSec = 24 * 60 * 60,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/textures.hd", "ValentineStore", "Valentine_Offer1"),
				bgColor = new Color(0.957f, 0.824f, 0.827f),
				textColor = new Color(0.404f, 0.024f, 0.241f),
			};

			// Gem offer: 250 gems for 3300 tokens, up to 3 times on the same daily cooldown.
			var dailySpecialSet_Gem = new SkySpecialOffer {
				id = offerId_Gem, name = "", desc = "",
				cost = Chest.ChestGems(250),
				buy = new Chest[] { Chest.ChestEventTokenValentine(3300) },
				boughtCount = game.liveEventManager.GetBoughtCount(offerId_Gem),
				maxPurchaseCount = 3,
				cdUntil = todayEnd.ToUnixTimeSeconds(),
				cdSec = 24 * 60 * 60,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/textures.hd", "ValentineStore", "Valentine_Offer2"),
				bgColor = new Color(0.957f, 0.824f, 0.827f),
				textColor = new Color(0.404f, 0.024f, 0.241f),
			};
			
			// IAP offer using the platform product ids of iapLiveEvent5. It grants 7000 tokens and
			// 3 ad-skip tickets, up to 2 times.
			var dailySpecialSet_Iap = new SkySpecialOffer {
				id = offerId_Iap, name = "", desc = "",
				cost = Chest.ChestIAPProduct(liveEventIapData.idIos, liveEventIapData.idAndroid, liveEventIapData.idIosChina),
				buy = new Chest[] { Chest.ChestEventTokenValentine(7000), Chest.ChestAdSkipTix(3) },
				boughtCount = game.liveEventManager.GetBoughtCount(offerId_Iap),
				maxPurchaseCount = 2,
				cdUntil = todayEnd.ToUnixTimeSeconds(),
				cdSec = 24 * 60 * 60,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/textures.hd", "ValentineStore", "Valentine_Offer3"),
				bgColor = new Color(0.957f, 0.824f, 0.827f),
				textColor = new Color(0.404f, 0.024f, 0.241f),
			};

			// The set's own start and end are today's clipped window, not the whole event.
			return new SkySpecialOfferSet(
				offerSetId, iconText,
				dailySetFrom, dailySetUntil,
				new SkySpecialOfferRow(dailySpecialSet, dailySpecialSet_Gem, dailySpecialSet_Iap));
		}

		/// <summary>
		/// Returns the first Valentine-token cost on the decor, rounded to int, or 0 when there is
		/// none. It expects the decor to exist; GenerateEventStore calls it only after its decor
		/// lookup returned non-null.
		/// </summary>
		private int GetDecorEventCoinCost(string decorId) {
			var decorData = DecorData.GetDecorById(decorId);
			if (decorData.costs == null) {
				return 0;
			}
			
			foreach (var cost in decorData.costs) {
				if (cost.specType == SpecType.EventTokenValentine) {
					return cost.dropCount.RoundToInt();
				}
			}
			return 0;
		}

		/// <summary>
		/// Once the player has enough stars, each tick writes the Valentine limited-time guest's
		/// expiry as the current season end. It updates the entry if present and adds it otherwise.
		/// </summary>
		public override void OnUpdateFourFPS(GameLogicContext context) {
			base.OnUpdateFourFPS(context);

			var game = context.game;
			var unlockStar = game.CountPerkValue(SpecType.Star).RoundToInt();

			var eventUnlocksAtStars = GetEventUnlocksAtStars(game);
			if (unlockStar < eventUnlocksAtStars) {
				return;
			}

			if (game.guestsManager.availableLiveEventLimitedTimeGuests.ContainsKey("TimeLimitedValentineGuestUnitData")) {
				game.guestsManager.availableLiveEventLimitedTimeGuests["TimeLimitedValentineGuestUnitData"] = game.liveEventManager.liveEventSeasonData.endAt;	
			} else {
				game.guestsManager.availableLiveEventLimitedTimeGuests.Add("TimeLimitedValentineGuestUnitData", game.liveEventManager.liveEventSeasonData.endAt);	
			}
		}

		/// <summary>
		/// Sums the token prices of store offers still purchasable. Offers with a negative
		/// maxPurchaseCount count as unlimited. Returns 0 with no season or with a season of
		/// another event type. Example: unbought skins priced 11000 and 25000, with everything else
		/// bought, give 36000.
		/// </summary>
		private int GetTotalTokenCostRemaining(CoreGame game) {
			
			if (game.liveEventManager.liveEventSeasonData == null) {
				return 0;
			}
			
			if (game.liveEventManager.liveEventSeasonData.eventType != this.GetEventType()) {
				return 0;
			}
			
			var remaining = 0;
			var offerRows = game.liveEventManager.liveEventSeasonData.eventStore.offerRows;
			foreach (var row in offerRows) {
				foreach (var offer in row.offers) {
					if (offer.maxPurchaseCount < 0 || offer.boughtCount < offer.maxPurchaseCount) {
						if (offer.cost.specType == this.GetEventTokenType()) {
							remaining += offer.cost.dropCount.RoundToInt();
						}
					}
				}
			}
			return remaining;
		}

		/// <summary>
		/// Returns null instead of a list of unit ids.
		/// </summary>
		public override string[] GetEligibileSpecialUnits(CoreGame game) {
			return null;
		}

		/// <summary>
		/// Adds the Valentine guest to the candidate set only if every gate passes: enough stars,
		/// an active Valentine def, the guest not already present, a visit charge left, the buff
		/// cooldown passed, and fewer than 10 queued lanterns. The set is modified in place, and
		/// any failed gate leaves it unchanged.
		/// </summary>
		public override void ModifyGuestSelectionSetInPlaceNew(CoreGame game, HashSet<int> curGuestSet) {
			var unlockStar = game.CountPerkValue(SpecType.Star).RoundToInt();

			var eventUnlocksAtStars = GetEventUnlocksAtStars(game);
			if (unlockStar < eventUnlocksAtStars) {
				return;
			}

			var liveEventData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
			if (liveEventData == null || liveEventData.eventType != GetEventType() || !liveEventData.IsActive()) {
				return;	
			}
			
			var unitData = UnitData.GetUnitById("TimeLimitedValentineGuestUnitData");
			// Prevents a second copy of the guest while one is already in the game.
			if (game.GetUnitByTemplateId(unitData.templateId) != null) {
				return;
			}

			var buff = BuffLibrary.GetBuffById("BuffValentines") as BuffValentines;
			// Charges are refreshed here before the cooldown is read.
			if (buff.RefreshAndGetVisitCharges(game) <= 0) {
				return;
			}

			if (buff.GetCDUntil(game) > ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds()) {
				return;
			}

			// The number of lanterns still queued caps new guest visits. At 10 or more, the guest
			// is not offered.
			var curLantern = 0;
			if (availableLanterns != null) {
				curLantern = availableLanterns.Count;
			}
			
			if (curLantern >= 10) {
				return;
			}

			// Update curGuestSet
			curGuestSet.Add(unitData.guestIndex);
		}

		/// <summary>
		/// Unlocked players get exactly the same rules as the New variant.
		/// </summary>
		public override void ModifyGuestSelectionSetInPlaceUnlocked(CoreGame game, HashSet<int> curGuestSet) {
			this.ModifyGuestSelectionSetInPlaceNew(game, curGuestSet);
		}

		public override string GetEventSpecialUnitId() {
			return "TimeLimitedValentineGuestUnitData";
		}

		/// <summary>
		/// 0 while a visit charge remains; otherwise the buff's next charge time.
		/// </summary>
		public override long GetEventSpecialUnitNextShowAt(CoreGame game) {
			var buff = BuffLibrary.GetBuffById("BuffValentines") as BuffValentines;
			if (buff.RefreshAndGetVisitCharges(game) > 0) {
				return 0;
			}

			return buff.GetNextChargeAt(game);
		}
		
		/// <summary>
		/// Items not in lanternItemIds are ignored. For a lantern item, the front queued lantern is
		/// bound to that item's id, both entries are removed, and the reward flow runs as a
		/// coroutine on the lantern sub-view.
		/// </summary>
		public override void OnLiveEventItemPickedUp(GameLogicContext context, Item item) {
			if (lanternItemIds == null || !lanternItemIds.Contains(item.instanceId)) {
				return;
			}
			
			// If the queue is empty, the item id stays in lanternItemIds.
			if (availableLanterns == null || availableLanterns.Count <= 0) {
				return;
			}
			
			var lantern = availableLanterns[0];
			lantern.instanceId = item.instanceId;
			availableLanterns.RemoveAt(0);
			
			lanternItemIds.Remove(item.instanceId);

			var ai = context.ai;
			var game = context.game;
			var gameView = context.view;

			var subView = context.view.GetSubView<LiveEventLanternSubView>();
			subView.StartCoroutine(HandlePickedUpLantern(game, ai, gameView, lantern, item));
		}

		/// <summary>
		/// Spawns one batch of lantern items and appends the same number of generated lanterns to
		/// the queue, so item count and queue length grow together.
		/// </summary>
		public void HandleSpawnValentines(GameLogicContext context) {

			var curLantern = 0;
			if (availableLanterns != null) {
				curLantern = availableLanterns.Count;
			}
			
			var itemIds = new List<string>() {
				"BuriedValentine1ItemData",
				"BuriedValentine2ItemData",
				"BuriedValentine3ItemData",
				"BuriedValentine4ItemData",
				"BuriedValentine5ItemData",
				"BuriedValentine6ItemData",
			};
			// After shuffling, item i uses variant i modulo 6, so a batch of 12 uses each of the
			// six buried variants twice.
			itemIds = ArrayUtil.ShuffleList(itemIds, context.game.Random);

			// The batch size is drawn by the game's Random from the range 9 to 13.
			var numLantern = context.game.Random.Range(9, 13);
			// Caps queued plus new lanterns at 24. For example, with 20 queued and 11 drawn, only
			// 4 spawn; with 24 or more queued, none spawn.
			numLantern = Mathf.Min(Mathf.Max(0, 24 - curLantern), numLantern);

			// Candidates are unlocked rooms other than the cafe room.
			var validRoomTemplateIds = new List<string>();
			foreach (var roomData in RoomData.GetAll()) {
				if (!context.game.IsRoomUnlocked(roomData.templateId)) {
					continue;
				}

				if (roomData.templateId == CoreGameSettings.GetSettings().cafeRoomId) {
					continue;
				}
				
				validRoomTemplateIds.Add(roomData.templateId);
			}

			// Only one room is chosen, so the whole batch goes into the same room.
			var chosenRoomIds = new HashSet<string>();
			var chosenRoomId = validRoomTemplateIds[context.game.Random.Range(0, validRoomTemplateIds.Count)];
			chosenRoomIds.Add(chosenRoomId);

			if (lanternItemIds == null) {
				lanternItemIds = new HashSet<long>();
			}

			// Positions from this batch are passed to the spawner together with the 2f spacing
			// value for each new placement.
			var previousPositions = new List<Vector2>();
			
			foreach (var roomId in chosenRoomIds) {
				for (var i = 0; i < numLantern; i++) {
					var room = context.game.GetRoomByTemplateId(roomId);
					var itemDataRoomPos = SpecialDropSpawner.GetSpecialDropItemRoomPos(context, roomId, previousPositions, 2f);
					previousPositions.Add(itemDataRoomPos);
					
					// The item carries a zero-token chest; the real reward comes from the queued
					// lantern at pickup.
					var item = room.CreateItem(ItemData.GetItemById(itemIds[i % itemIds.Count]), null, itemDataRoomPos, Chest.ChestEventTokenValentine(0), null, Item.ItemProperty.None);
					lanternItemIds.Add(item.instanceId);
				}
			}

			var newLanterns = GenerateLanternTypesAndRewards(context, numLantern);
			if (availableLanterns != null) {
				availableLanterns.AddRange(newLanterns);
			} else {
				availableLanterns = newLanterns;
			}
		}
		
		/// <summary>
		/// Returns numLanterns types: 0 (25 tokens), 1 (40), 2 (ad, 150) and 3 (gems, 200). First
		/// the number of special lanterns is drawn, then each special is chosen as ad or gem, the
		/// rest are split into 0 and 1, and the list is shuffled to separate specials.
		/// </summary>
		private int[] GenerateLanternTypes(GameLogicContext context, int numLanterns) {

			// Index is the number of special lanterns. Weights of 20/60/20 give 2, 3 or 4
			// specials.
			var probs = new Fix64[]{
				Fix64Util.Percent(0), 
				Fix64Util.Percent(0), 
				Fix64Util.Percent(20), 
				Fix64Util.Percent(60), 
				Fix64Util.Percent(20),
			};

			var probSum = Fix64.Zero;
			foreach (var prob in probs) {
				probSum += prob;
			}

			// Trace: a roll of 0.5 minus 0.2 (index 2) leaves 0.3; minus 0.6 (index 3) gives -0.3,
			// which is at most 0, so 3 specials. Zero weights are skipped, so indices 0 and 1 are
			// never chosen.
			var probGen = Fix64Util.Range(context.game.Random, Fix64.Zero, probSum);
			int selectedType = 0;
			for (int i = 0; i < probs.Length; i++) {
				if (probs[i] <= Fix64.Zero) {
					continue;
				}
				
				probGen -= probs[i];
				if (probGen <= Fix64.Zero) {
					selectedType = i;
					break;
				}
			}

			var typeList = new List<int>();

			// Ad weight is 0.015 times 9 to the power of the ad counter; gem weight is 1.1 to the
			// power of the gem counter, divided by 100. With both counters at 0, the odds are
			// 0.015 against 0.01, so 60% ad. After one gem pick, the ad weight is 0.135 against
			// 0.01, about 93% ad.
			for (int i = 0; i < selectedType; i++) {
				var numAdLanternSelected = context.game.liveEventManager.GetDataStoreValue(KEY_LAST_SPECIAL_AD_LANTERN, 0);
				var numGemLanternSelected = context.game.liveEventManager.GetDataStoreValue(KEY_LAST_SPECIAL_GEM_LANTERN, 0);

				var watchAdSpecialCoef = 1.5f * Mathf.Pow(9, numAdLanternSelected) / 100;
				var gemSpecialCoef = Mathf.Pow(1.1f, numGemLanternSelected) / 100;
				var totalCoef = watchAdSpecialCoef + gemSpecialCoef;

				var rand = context.game.Random.Range(0f, totalCoef);
				// A roll at or below the ad weight picks ad (type 2). That resets the ad counter
				// and bumps the gem counter; a gem pick does the reverse.
				if (rand - watchAdSpecialCoef <= 0) {
					typeList.Add(2);
					context.game.liveEventManager.SetDataStoreValue(KEY_LAST_SPECIAL_AD_LANTERN, 0);
					context.game.liveEventManager.SetDataStoreValue(KEY_LAST_SPECIAL_GEM_LANTERN, numGemLanternSelected + 1);
				} else {
					typeList.Add(3);
					context.game.liveEventManager.SetDataStoreValue(KEY_LAST_SPECIAL_AD_LANTERN, numAdLanternSelected + 1);
					context.game.liveEventManager.SetDataStoreValue(KEY_LAST_SPECIAL_GEM_LANTERN, 0);
				}
			}
			
			// Common lanterns take percentCommon tenths of the rest, where percentCommon is drawn
			// from the range 4 to 7. For example, 8 remaining at 5 gives 4 of type 0 and 4 of type
			// 1.
			var remainingLantern = numLanterns - selectedType;
			var percentCommon = context.game.Random.Range(4, 7);
			var numCommonLantern = MathUtil.RoundToInt(1f * remainingLantern * percentCommon / 10);
			for (int i = 0; i < remainingLantern; i++) {
				if (i < numCommonLantern) {
					typeList.Add(0);	
				} else {
					typeList.Add(1);
				}
			}

			// Reshuffles up to 10 times, looking for an order with no two special types adjacent.
			// If all 10 fail, the last shuffle is returned as it is.
			var validDistribution = false;
			const int maxDistributionRetry = 10;
			
			for (int i = 0; !validDistribution && i < maxDistributionRetry; i++) {
				
				var prevItem = -1;
				typeList = ArrayUtil.ShuffleList(typeList, context.game.Random);
				
				validDistribution = true;
				for (int j = 0; j < typeList.Count; ++j) {
					var type = typeList[j];
					if (type == 2 || type == 3) {
						if (prevItem == 2 || prevItem == 3) {
							validDistribution = false;
							break;
						}
					}

					prevItem = type;
				}
			}
			
			return typeList.ToArray();
		}

		/// <summary>
		/// Maps each type to its base token reward, keeping the shuffled order. These amounts are
		/// multiplied later at pickup.
		/// </summary>
		private List<SkyLiveEventLanternGachaController.Lantern> GenerateLanternTypesAndRewards(GameLogicContext context, int numLanterns) {
			
			var types = GenerateLanternTypes(context, numLanterns);
			var result = new List<SkyLiveEventLanternGachaController.Lantern>();

			foreach (var type in types) {
				if (type == 3) {
					result.Add(new SkyLiveEventLanternGachaController.Lantern {
						lanternType = (short) type, 
						reward = Chest.ChestEventTokenValentine(200),
					});
				} else if (type == 2) {
					result.Add(new SkyLiveEventLanternGachaController.Lantern {
						lanternType = (short) type, 
						reward = Chest.ChestEventTokenValentine(150),
					});
				} else if (type == 1) {
					result.Add(new SkyLiveEventLanternGachaController.Lantern {
						lanternType = (short) type, 
						reward = Chest.ChestEventTokenValentine(40),
					});
				} else {
					result.Add(new SkyLiveEventLanternGachaController.Lantern {
						lanternType = (short) type, 
						reward = Chest.ChestEventTokenValentine(25),
					});
				}
			}
			
			return result;
		}

		/// <summary>
		/// Removes any remaining lantern items from the world, empties the id set and the queue,
		/// and returns all pooled lantern views. If the sub-view or its pools are absent, it skips
		/// that last step.
		/// </summary>
		private void CleanUpLanterns(CoreGame game, CoreGameView gameView) {
			if (lanternItemIds != null) {
				foreach (var lanternItemId in lanternItemIds) {
					var lanternItem = game.itemsManager.GetItemById(lanternItemId);
					if (lanternItem != null) {
						game.RemoveItem(lanternItem);
					}
				}

				lanternItemIds.Clear();
			}
			availableLanterns?.Clear();
			
			var lanternSubView = gameView.GetSubView<LiveEventLanternSubView>();
			if (lanternSubView?.lanternPools != null) {
				foreach (var pool in lanternSubView.lanternPools) {
					pool.ReleaseAll();
				}
			}
		}

		/// <summary>
		/// Removes every item in the pet reward group. Ids are collected first, so items are
		/// removed while iterating the id list rather than the manager's collection.
		/// </summary>
		private void CleanUpTokens(CoreGame game, CoreGameView gameView) {
			var rewardTokenItems = game.itemsManager.GetItemsByGroupId("BuffPetValentineCow-reward");
			var itemIds = new List<long>();
			if (rewardTokenItems != null) {
				foreach (var item in rewardTokenItems) {
					itemIds.Add(item.instanceId);
				}

				foreach (var itemInstanceId in itemIds) {
					var item = game.itemsManager.GetItemById(itemInstanceId);
					game.RemoveItem(item);
				}
			}
		}

		/// <summary>
		/// Pause and tutorial locks are held from pickup until the reward is granted; the Inc and
		/// Dec names must match. mul starts at -1, meaning undecided, and the overlay callbacks set
		/// it. Example: a gem lantern of 200 accepted at 3x grants 600.
		/// </summary>
		private IEnumerator HandlePickedUpLantern(CoreGame game, CoreGameAI ai, CoreGameView gameView, SkyLiveEventLanternGachaController.Lantern lantern, Item lanternItem) {
			ai.IncPauseLock("SkyLiveEventValentineController.HandlePickedUpLantern");
			ai.tutorialAI.IncTutorialLock("SkyLiveEventValentineController.HandlePickedUpLantern");

			var finalReward = new Chest(lantern.reward);
			var isFlyUpUseOneIconOnly = false;

			// Room and position are read from the picked-up item to place both the overlay effects
			// and the rising lantern.
			var lastRoom = game.GetRoomByItem(lanternItem);
			
			var roomView = gameView.GetRoomViewByRoomId(lastRoom.templateId);
			var lanternRoomPos = lanternItem.GetPos(game);
			var lanternWorldPos = roomView.RoomToWorldPosition(lanternRoomPos);

			var mul = -SkyNum.One;
			// Ad lantern: a completed ad doubles the reward; a failed ad or a decline gives 1x.
			if (lantern.lanternType == 2) {
				isFlyUpUseOneIconOnly = false;
				var collectOverlayPrefab2 = new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/prefabs", "ValentineCollectedOverlay_WatchAds");
				var collectedOverlay = UIOverlayController.instance.CreateOrOpenOverlay<LiveEventLanternCollectOverlay>(collectOverlayPrefab2);
				var acceptedMul = (SkyNum)2.0;
				var cost = Chest.ChestWatchAd(SkyAdsCategory.LiveEvent);
				LiveEventLanternCollectOverlayController.OnInitialize(game, gameView, collectedOverlay, new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/prefabs", "ValentineCollected_Large1"), lantern.reward, acceptedMul.RoundToInt(), cost, () => {
					ai.WatchAd("LiveEvent_ValentineCollect", SkyAdsCategory.CoinPopup, result => {
						if (result) {
							mul = acceptedMul;
						} else {
							mul = (SkyNum)1.0;
						}
					});
				}, () => {
					mul = (SkyNum)1.0;
				});
				
				var randomLoveLetterText = GetRandomLoveLetterText();
				var loveLetterPopUp = collectedOverlay.GetComponent<ObjectData>().GetData<TMP_Text>("LetterText");
				loveLetterPopUp.SetText(randomLoveLetterText);
			} else if (lantern.lanternType == 3) {
				isFlyUpUseOneIconOnly = false;
				var collectOverlayPrefab3 = new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/prefabs", "ValentineCollectedOverlay_Gems");
				var collectedOverlay = UIOverlayController.instance.CreateOrOpenOverlay<LiveEventLanternCollectOverlay>(collectOverlayPrefab3);
				var acceptedMul = (SkyNum)3.0;
				var cost = Chest.ChestGems(25);
				LiveEventLanternCollectOverlayController.OnInitialize(game, gameView, collectedOverlay, new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/prefabs", "ValentineCollected_Large2"), lantern.reward, acceptedMul.RoundToInt(), cost, () => {
					game.ConsumeCost(cost);
					mul = acceptedMul;
				}, () => {
					mul = (SkyNum)1.0;
				});
				
				var randomLoveLetterText = GetRandomLoveLetterText();
				var loveLetterPopUp = collectedOverlay.GetComponent<ObjectData>().GetData<TMP_Text>("LetterText");
				loveLetterPopUp.SetText(randomLoveLetterText);
			} else {
				mul = (SkyNum)1.0;
			}
			// Waits one frame at a time until a callback has set mul to a non-negative value.
			while (mul < SkyNum.Zero) {
				yield return null;
			}
			
			
			finalReward.dropCount *= mul;
			game.GrantLoot(finalReward, null, null, false, null);
			
			var flyUpLootGain = gameView.GetSubView<LootGainSubView>();
			string suffix = null;
			// Builds a "+N" suffix from the rounded granted amount for the fly-up text.
			using (var suffixSB = StringBuild.Get()) {
				suffixSB.Append("+").Append(StringUtil.ToString(finalReward.dropCount.RoundToLong(), null, false, 2.2f));
				suffix = suffixSB.ToString();
			}
			flyUpLootGain.PlayFlyUpLootGain(gameView, finalReward, 
				flyupOptions: new LootGainSubView.FlyupOptions(worldStartPos: lanternWorldPos, flyupUseOneIconOnly: isFlyUpUseOneIconOnly, useToken: false ,suffix: suffix),
				onCompleteCB: null);
			AudioTrigger.PlaySound("SFX_ItemPickUp");
			
			// Locks are released before the rise animation, so play resumes while the lantern
			// floats away.
			ai.DecPauseLock("SkyLiveEventValentineController.HandlePickedUpLantern");
			ai.tutorialAI.DecTutorialLock("SkyLiveEventValentineController.HandlePickedUpLantern");
			
			var lanternSubView = gameView.GetSubView<LiveEventLanternSubView>();
			// Pools are indexed by lanternType, so the sub-view needs a pool for each type from 0
			// to 3.
			var pool = lanternSubView.lanternPools[lantern.lanternType];
			var lanternView = pool.GetRandom<PickedUpLanternView>();
			lanternView.transform.position = lanternWorldPos;
			
			foreach (var particle in lanternView.particleList) {
				if (particle == null) {
					continue;
				}
				var emissionModule = particle.emission;
				emissionModule.enabled = true;
			}

			// The animation moves in room coordinates from the pickup spot. Vertical speed grows
			// by acceleration up to a random maxSpeed within the view's range. Horizontal speed is
			// a random walk that changes by up to 0.025 per frame. The loop stops when the lantern
			// leaves the extents, shrunk by RADIUS.
			var RADIUS = 1.0f;
			
			var yRoot = lanternRoomPos.y;
			var xRoot = lanternRoomPos.x;
			
			var XExtent = ViewUtil.GetWorldMaxExtent();
			var XYExtent = new Vector2(XExtent.x - RADIUS, XExtent.y - RADIUS);
			var maxSpeed = game.Random.Range(lanternView.minSpeed, lanternView.maxSpeed);
			var acceleration = lanternView.acceleration;
			
			var fadeInTime = 0.15f;
			var fadeOutDist = 0.75f;
			var time = 0f;
			var speedY = 0f;
			var maxVariationSpeed = 0.025f;
			var speedVariationX = 0f;
			
			while (yRoot <= XYExtent.y && xRoot >= -XYExtent.x && xRoot <= XYExtent.x) {
				
				lanternRoomPos = new Vector2(xRoot, yRoot);
				lanternView.transform.position = roomView.RoomToWorldPosition(lanternRoomPos);

				var alpha = 1f;
				var scale = 1f;
				
				// For the first 0.15 s, alpha ramps from 0 to 1 and scale from 0.5 to 1. Later,
				// within 0.75 of the top, alpha is the distance above that band divided by 0.75: 0
				// at its lower edge, 1 at the top.
				if (time <= fadeInTime) {
					alpha = time / fadeInTime;
					scale = Mathf.Lerp(0.5f, 1, alpha);
				} else if (yRoot > XYExtent.y - fadeOutDist) {
					alpha = (yRoot - (XYExtent.y - fadeOutDist)) / fadeOutDist;
				}
				
				ColorUtil.SetAlpha(lanternView.spriteRndr, alpha);
				lanternView.transform.localScale = new Vector3(scale, scale, scale);
				

				yield return null;
				
				if (speedY < maxSpeed) {
					speedY += acceleration * Time.deltaTime;
					speedY = Mathf.Min(speedY, maxSpeed);
				}

				speedVariationX += game.Random.Range(-maxVariationSpeed, maxVariationSpeed);

				xRoot += speedVariationX * Time.deltaTime;
				yRoot += speedY * Time.deltaTime;
				time += Time.deltaTime;
			}

			// Emission is switched off, and the view waits 3 seconds before going back to its
			// pool, so particles already emitted can play out.
			foreach (var particle in lanternView.particleList) {
				if (particle == null) {
					continue;
				}
				var emissionModule = particle.emission;
				emissionModule.enabled = false;
			}
			
			yield return new WaitForSeconds(3);
			lanternView.GetComponent<GameObjectPoolChild>().Release();
		}

		/// <summary>
		/// Picks one of the eight localisation keys LoveLetter0 to LoveLetter7, using
		/// UnityEngine.Random rather than the game's Random.
		/// </summary>
		private string GetRandomLoveLetterText() {
			int next = UnityEngine.Random.Range(0, 8);
			return (string) new StringParamLoc(string.Format("LiveEvent/Valentine/LoveLetter{0}", next));
		}
		
		/// <summary>
		/// For an unlocked room that still holds any spawned lantern item, returns the Valentine
		/// room alert; otherwise defers to the base controller.
		/// </summary>
		public override SkyAssetPrefab GetRoomAlertPrefab(CoreGame game, CoreGameView gameView, string toRoomId) {
			if (!game.IsRoomUnlocked(toRoomId)) {
				return base.GetRoomAlertPrefab(game, gameView, toRoomId);
			}
			
			if (lanternItemIds != null) {
				foreach (var id in lanternItemIds) {
					var lanternItem = game.itemsManager.GetItemById(id);
					if (lanternItem != null && toRoomId == lanternItem.roomTemplateId) {
						if (roomAlertPrefab == null) {
							roomAlertPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/prefabs", "Alert_RoomHasValentine");
						}
						return roomAlertPrefab;
					}
				}
			}
			
			return base.GetRoomAlertPrefab(game, gameView, toRoomId);
		}
		
		protected override SkyAssetPrefab GetNotificationViewPrefab() {
			return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/prefabs", "LiveEventButtonView_Valentine");
		}

		public override void OnNotificationClickedAIHandler(GameLogicContext context, LiveEventSeasonData seasonData) {
			OpenOverlay(context, seasonData);
		}

		/// <summary>
		/// Opens the store in last-chance mode and yields until the overlay is closed or missing.
		/// </summary>
		public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData) {
			var overlay = OpenOverlay(context, seasonData, true);
			while (overlay?.isOpen ?? false) {
				yield return null;
			}
		}

		/// <summary>
		/// Opens the Valentine store overlay. Its one-time close callback releases the pause lock
		/// named after this class and calls OnEventOverlayClose; OnEventOverlayOpen is called after
		/// Open.
		/// </summary>
		private LiveEventStaticStoreOverlay OpenOverlay(GameLogicContext context, LiveEventSeasonData seasonData, bool isLastChance = false) {
			var prefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/prefabs", "LiveEventOverlay_Valentine");
			var overlay = UIOverlayController.instance.CreateOverlay<LiveEventStaticStoreOverlay>(prefab);
			overlay.Initialize(context.game, context.view, seasonData, isLastChance);
			overlay.AppendOnCloseOneTimeCallback(() => {
				context.ai.DecPauseLock(nameof(SkyLiveEventValentineController));
				OnEventOverlayClose(context.game);
			});
			overlay.Open();

			OnEventOverlayOpen(context.game);
			return overlay;
		}
		
		/// <summary>
		/// Adds the lantern sub-view, whose pools the pickup animation uses, and registers the
		/// event's text sprite asset.
		/// </summary>
		public override void ViewOnSeasonStart(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData) {
			base.ViewOnSeasonStart(game, gameView, seasonData);
			var prefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/valentine/prefabs", "LiveEventValentineSubView");
			gameView.AddOrGetSubView<LiveEventLanternSubView>(prefab);
			ViewUtil.AddTextSpriteAsset(textSpriteAsset);

		}
		
		/// <summary>
		/// Cleanup runs before DestroySubView, because CleanUpLanterns releases views from that
		/// sub-view's pools.
		/// </summary>
		public override void ViewOnSeasonEnd(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData) {
			base.ViewOnSeasonEnd(game, gameView, seasonData);
			CleanUpLanterns(game, gameView);
			CleanUpTokens(game, gameView);
			gameView.DestroySubView<LiveEventLanternSubView>();
			ViewUtil.RemoveTextSpriteAsset(textSpriteAsset);
		}

		/// <summary>
		/// Each popup offer runs over a fraction of the season: Pet01 0–33%, Pet02 33–66%, Catchup
		/// 66–95%. An unknown id gives start and end both equal to the season start, and a missing
		/// season gives 0 and 0. Example: a 864000-second season places Pet02 at start+285120 to
		/// start+570240.
		/// </summary>
		public override void GetPopUpOffersStartAndEnd(CoreGame game, string popupOfferId, out long startAt, out long endAt) {
			startAt = 0;
			endAt = 0;
			
			var liveEvent = game.liveEventManager.liveEventSeasonData;
			var offerStart = SkyNum.Zero;
			var offerEnd = SkyNum.Zero;

			if (popupOfferId == "EventPopupValentinePet01") {
				offerStart = SkyNum.Zero;
				offerEnd = SkyNumUtil.Percent(33);
			} else if (popupOfferId == "EventPopupValentinePet02") {
				offerStart = SkyNumUtil.Percent(33);
				offerEnd = SkyNumUtil.Percent(66);
			} else if (popupOfferId == "EventPopupValentineCatchup") {
				offerStart = SkyNumUtil.Percent(66);
				offerEnd = SkyNumUtil.Percent(95);
			}

			var sd = liveEvent?.startAt ?? 0;
			var delta = (liveEvent?.endAt ?? 0) - sd;
			startAt = sd + ((SkyNum)(double)delta * offerStart).RoundToLong();
			endAt = sd + ((SkyNum)(double)delta * offerEnd).RoundToLong();
		}
	}
}
