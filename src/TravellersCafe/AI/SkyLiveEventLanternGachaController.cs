/*
 * Runs a lantern-collection live event on top of the shared gacha controller. It builds the
 * season's token store and a daily specials row, and it adds a time-limited guest to guest
 * selection while the lantern buff has charges. On request it spawns buried lantern items into one
 * random unlocked room. Each spawn records item ids in lanternItemIds and appends rolled rewards
 * to the availableLanterns queue. Picking up any tracked item pops the front of that queue and
 * starts a coroutine that may offer an ad or gem multiplier, grants tokens and floats a lantern
 * off screen. Season end removes leftover items and clears both collections and the view pools.
 */
using System;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.AI
{
	/// <summary>
	/// Controller for the lantern gacha live event. Handles lantern spawning, store offers and gacha rewards.
	/// </summary>
	public class SkyLiveEventLanternGachaController : SkyLiveEventGachaController
	{
		// This class represents the details for a lantern object.
		public class Lantern
		{
			/// <summary>
			/// Stays at its default until the lantern is picked up; OnLiveEventItemPickedUp then
			/// copies in the id of whichever tracked item was collected.
			/// </summary>
			public long instanceId;
			/// <summary>
			/// Token chest granted on pickup; HandlePickedUpLantern scales a copy of its count by
			/// the chosen multiplier.
			/// </summary>
			public LootData.Chest reward;
			/// <summary>
			/// Values 0 to 3 as rolled by GenerateLanternTypes (0 free, 1 garden, 2 ad, 3 gems);
			/// also used as the index into the subview's lanternPools.
			/// </summary>
			public System.Int16 lanternType;
		}

		// This is the list of available lanterns that can still be found with rewards
		// available.
		System.Collections.Generic.List<Lantern> availableLanterns;
		/// <summary>
		/// Instance ids of spawned lantern items not yet picked up. Used for room alerts, pickup
		/// matching and cleanup; stays null until the first spawn.
		/// </summary>
		System.Collections.Generic.HashSet<System.Int64> lanternItemIds;

		/// <summary>
		/// Bounds for the spawn count roll; HandleSpawnLanterns adds 1 to MAX_LANTERNS because the
		/// upper bound of Random.Range is exclusive there. MAX_LANTERNS also sets the roll count of
		/// the larger store offer and the queue size that blocks the guest.
		/// </summary>
		public const int MIN_LANTERNS = 7;
		public const int MAX_LANTERNS = 10;

		/// <summary>
		/// Data-store keys for the streak counters that weight ad against gem special lanterns
		/// across spawns.
		/// </summary>
		const string KEY_LAST_SPECIAL_AD_LANTERN = "LanternController.LastSpecialAdLantern";
		const string KEY_LAST_SPECIAL_GEM_LANTERN = "LanternController.LastSpecialGemLantern";

		/// <summary>
		/// Gets the event type that's been associated with this class's LiveEventType.
		/// </summary>
		public override Template.LiveEventType GetEventType() => Template.LiveEventType.GachaLantern;

		public override SpecType GetEventTokenType()
		{
			return SpecType.LiveEventTokenLantern;
		}

		/// <summary>
		/// Returns the string to be displayed in the details overlay
		/// </summary>
		public override string GetDescription()
		{
			return I2.Loc.ScriptLocalization.LiveEvent_GachaLantern.Desc;
		}

		protected override SkyAssetPrefab GetNotificationViewPrefab() => new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "LiveEventButtonView_GachaLantern");
		public override SkyAssetPrefab GetOverlayPrefab() => new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "LiveEventGachaOverlay_Lantern");
		/// <summary>
		/// Created lazily on the first room that holds a lantern, then reused for every later
		/// alert.
		/// </summary>
		SkyAssetPrefab roomAlertPrefab;

		/// <summary>
		/// Overrides the behaviour for displaying room availability alerts for rooms with an event token item in them.
		/// Returns the "alert" prefab.
		/// </summary>
		public override SkyAssetPrefab GetRoomAlertPrefab(CoreGame game, CoreGameView gameView, string toRoomId)
		{
			// Locked rooms always get the base alert, even if a tracked lantern sits in them.
			if (!game.IsRoomUnlocked(toRoomId)) return base.GetRoomAlertPrefab(game, gameView, toRoomId);
			if (lanternItemIds != null)
			{
				// Scans every tracked id on each call. Ids whose item no longer exists return null
				// and are skipped; the first match in the room returns the lantern alert.
				foreach (var lanternId in lanternItemIds)
				{
					var item = game.itemsManager.GetItemById(lanternId);
					if (item != null && toRoomId == item.roomTemplateId)
					{
						if (roomAlertPrefab == null)
							roomAlertPrefab = new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "Alert_RoomHasLantern");
						return roomAlertPrefab;
					}
				}
			}
			return base.GetRoomAlertPrefab(game, gameView, toRoomId);
		}

		public override void OnUpdateFourFPS(GameLogicContext context)
		{
			base.OnUpdateFourFPS(context);
			// Below the star unlock threshold nothing happens. Above it, every tick sets the
			// limited-time guest's expiry to the season end, adding the entry if it is missing.
			if (context.game.CountPerkValue(SpecType.Stars).RoundToInt() < GetEventUnlocksAtStars(context.game)) return;

			if (context.game.guestsManager.availableLiveEventLimitedTimeGuests.ContainsKey("TimeLimitedLanternGuestUnitData"))
				context.game.guestsManager.availableLiveEventLimitedTimeGuests["TimeLimitedLanternGuestUnitData"] = context.game.liveEventManager.liveEventSeasonData.endAt;
			else
				context.game.guestsManager.availableLiveEventLimitedTimeGuests.Add("TimeLimitedLanternGuestUnitData", context.game.liveEventManager.liveEventSeasonData.endAt);
		}

		public override SkyAssetPrefab GetChestOpenIcon() => new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "GachaLantern_ChestIcon");

		/// <summary>
		/// Unlike other gacha. This one does contain offers
		/// </summary>
		public override Template.LiveEventSeasonData Generate(CoreGame game, Template.LiveEventDefData defData)
		{
			// Both the store and the specials row are built from the definition's Unix-second
			// start and end.
			var data = new Template.LiveEventSeasonData(defData) { eventTokenType = SpecType.LiveEventTokenLantern };
			var startAt = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
			var endAt = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);
			data.eventStore = GenerateEventStore(game, startAt, endAt);
			data.eventOfferSet = GenerateEventOffer(game, startAt, endAt);
			return data;
		}

		public override void ViewOnSeasonStart(CoreGame game, CoreGameView gameView, Template.LiveEventSeasonData seasonData)
		{
			base.ViewOnSeasonStart(game, gameView, seasonData);
			var prefab = new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "LiveEventLanternSubView");
			// The subview owns the lantern pools and runs the pickup coroutine, so it has to exist
			// before any lantern is collected.
			gameView.AddOrGetSubView<Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternSubView>(prefab);
		}

		public override void ViewOnSeasonEnd(CoreGame game, CoreGameView gameView, Template.LiveEventSeasonData seasonData)
		{
			base.ViewOnSeasonEnd(game, gameView, seasonData);
			// Cleanup runs before the subview is destroyed because it releases the pools held on
			// that subview.
			CleanUpLanterns(game, gameView);
			gameView.DestroySubView<Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternSubView>();
		}

		/// <summary>
		/// Two offers with no purchase limit (-1): 1000 tokens for one roll, or 9000 for
		/// MAX_LANTERNS rolls. With MAX_LANTERNS at 10, that is 900 tokens per roll.
		/// </summary>
		SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
		{
			var eventId = GetEventId(startAt);
			var offerId_Gacha1 = $"{eventId}_GACHA_1";
			var offerId_Gacha10 = $"{eventId}_GACHA_10";
			var rowGroupId = $"{eventId}_EVENT_GACHA";
			var rowGroupTitle = (StringParamLoc)"Planes Please";
			var rowGroupStart = startAt;
			var rowGroupEnd = endAt;
			var offer_Gacha1 = new SkySpecialOffer()
			{
				id = offerId_Gacha1,
				name = "",
				desc = "",
				cost = LootData.Chest.ChestEventTokenLantern(1000),
				buy = new[] { LootData.Chest.ChestEventGacha(eventId, 1) },
				maxPurchaseCount = -1,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceOnly, "liveevent/gacha/planes/textures.hd", "LiveEvent_GachaPlanes_Offer1"),
				bgColor = new UnityEngine.Color(0.873f, 1.0f, 0.911f),
				textColor = new UnityEngine.Color(0.0f, 0.613f, 0.327f),
			};
			var offer_Gacha10 = new SkySpecialOffer()
			{
				id = offerId_Gacha10,
				name = "",
				desc = "",
				cost = LootData.Chest.ChestEventTokenLantern(9000),
				buy = new[] { LootData.Chest.ChestEventGacha(eventId, MAX_LANTERNS) },
				maxPurchaseCount = -1,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceOnly, "liveevent/gacha/planes/textures.hd", "LiveEvent_GachaPlanes_Offer2"),
				bgColor = new UnityEngine.Color(0.873f, 1.0f, 0.911f),
				textColor = new UnityEngine.Color(0.0f, 0.613f, 0.327f),
			};
			// One row with the two offers; the remaining two slots are left null.
			return new SkySpecialOfferSet(rowGroupId, rowGroupTitle, rowGroupStart, rowGroupEnd, new SkySpecialOfferRow(offer_Gacha1, offer_Gacha10, null, null), null, null, 1);
		}

		/// <summary>
		/// The window starts at ServerTimeSubManager.startOfDayInLA and lasts 24 hours, clamped to
		/// the event. For example, if the event ends 6 hours after that start of day, the row and
		/// both cooldowns end at the event end instead.
		/// </summary>
		SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
		{
			var eventId = GetEventId(startAt);
			var numStars = game.CountPerkValue(SpecType.Stars).RoundToLong();
			var rowStart = ServerTimeSubManager.startOfDayInLA;
			var rowEnd = rowStart.AddHours(24);
			if (rowStart < startAt) rowStart = startAt;
			if (rowEnd > endAt) rowEnd = endAt;
			// Acorn price is 8 times the manager's max acorn value at start. It is used only when
			// the player's stars reach STORE_ADS_STARS_THRESHOLD; below that the same offer costs
			// an ad view.
			var maxAcorn = (SkyNum)8.0 * game.liveEventManager.GetMaxAcornAtStart(game);
			var offerId_Option1 = $"{eventId}_EVENT_SPECIALS_FREE";
			var offerId_Option2 = $"{eventId}_EVENT_SPECIALS_GEMS";
			var rowGroupId = $"{eventId}_EVENT_SPECIALS";
			var rowGroupTitle = (StringParamLoc)"Planes Please";
			var rowGroupStart = rowStart;
			var rowGroupEnd = rowEnd;
			// Gives 750 tokens, up to 3 times per window. boughtCount is read from the manager, so
			// rebuilding the row keeps purchases already made.
			var offer_Option1 = new SkySpecialOffer()
			{
				id = offerId_Option1,
				name = "",
				desc = "",
				cost = numStars >= STORE_ADS_STARS_THRESHOLD ? LootData.Chest.ChestAcorn(maxAcorn.RoundToLong()) : LootData.Chest.ChestWatchAd(Ads.SkyAdsCategory.LiveEventGacha),
				buy = new[] { LootData.Chest.ChestEventTokenLantern(750) },
				boughtCount = game.liveEventManager.GetBoughtCount(offerId_Option1),
				maxPurchaseCount = 3,
				cdUntil = rowEnd.ToUnixTimeSeconds(),
				cdSec = 24 * 60 * 60,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/textures.hd", "LiveEvent_GachaLantern_Offer1"),
				bgColor = new UnityEngine.Color(0.825f, 0.94f, 1.0f),
				textColor = new UnityEngine.Color(0.048f, 0.4f, 0.59f),
			};
			// Sells 5000 tokens for 500 gems, up to 2 times per window, with the same cooldown
			// rules as the first offer.
			var offer_Option2 = new SkySpecialOffer()
			{
				id = offerId_Option2,
				name = "",
				desc = "",
				cost = LootData.Chest.ChestGems(500),
				buy = new[] { LootData.Chest.ChestEventTokenLantern(5000) },
				boughtCount = game.liveEventManager.GetBoughtCount(offerId_Option2),
				maxPurchaseCount = 2,
				cdUntil = rowEnd.ToUnixTimeSeconds(),
				cdSec = 24 * 60 * 60,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/textures.hd", "LiveEvent_GachaLantern_Offer2"),
				bgColor = new UnityEngine.Color(0.825f, 0.94f, 1.0f),
				textColor = new UnityEngine.Color(0.048f, 0.4f, 0.59f),
			};
			return new SkySpecialOfferSet(rowGroupId, rowGroupTitle, rowGroupStart, rowGroupEnd, new SkySpecialOfferRow(offer_Option1, offer_Option2, null, null), null, null, 1);
		}

		public override string[] GetEligibileSpecialUnits(CoreGame game) => null;

		/// <summary>
		/// Adds the lantern guest's index only when every gate passes. The player needs enough
		/// stars, the current event must be an active lantern event, and the guest must not already
		/// be present. The buff needs at least one charge and no running cooldown, and fewer than
		/// MAX_LANTERNS rewards can be waiting.
		/// </summary>
		public override void ModifyGuestSelectionSetInPlaceNew(CoreGame game, HashSet<int> curGuestSet)
		{
			if (game.CountPerkValue(SpecType.Stars).RoundToInt() < GetEventUnlocksAtStars(game)) return;
			var liveEventData = Template.LiveEventDefData.GetById(game.liveEventManager.liveEventId);
			if (liveEventData is null || liveEventData.eventType != GetEventType() || !liveEventData.IsActive()) return;
			var unitData = Template.UnitData.GetUnitById("TimeLimitedLanternGuestUnitData");
			// Returns if the guest is already in the game, so a second copy is never selected.
			if (game.GetUnitByTemplateId(unitData.templateId) != null) return;
			var lanternBuff = Buff.BuffLibrary.GetBuffById("BuffLanterns") as Miraren.TravellersCafe.Buff.BuffLanterns;
			// RefreshAndGetVisitCharges is called before the cooldown check, so charges are
			// refreshed even when the cooldown then blocks the guest.
			if (lanternBuff.RefreshAndGetVisitCharges(game) < 1) return;
			if (lanternBuff.GetCDUntil(game) > ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds()) return;
			int numLanternsSpawned = 0;
			if (availableLanterns != null)
				numLanternsSpawned = availableLanterns.Count;
			// Counts queued rewards not yet picked up, not items in rooms. For example, 10 waiting
			// rewards block the guest.
			if (numLanternsSpawned >= MAX_LANTERNS) return;
			curGuestSet.Add(unitData.guestIndex);
		}

		public override void ModifyGuestSelectionSetInPlaceUnlocked(CoreGame game, HashSet<int> curGuestSet)
		{
			// The unlocked path applies exactly the same gates.
			ModifyGuestSelectionSetInPlaceNew(game, curGuestSet);
		}

		protected override List<string> CreateGachaSkinIds()
		{
			return new List<string>
			{
				"BakerSpaceSkinData",
				"SailorSpaceSkinData"
			};
		}

		/// <summary>
		/// Groups decor ids by tier. Tier 1 holds Kiosk1, PierPost and Display; tier 2 holds
		/// Kiosk2, StorageRight and Boat; tier 3 holds Lighthouse and StorageLeft.
		/// </summary>
		protected override Dictionary<int, List<string>> CreateGachaDecorIdListByTier()
		{
			var dict = new Dictionary<int, List<string>>();
			var list = new Dictionary<string, int>
			{
				{ "BakeryKiosk1SpaceDecorData", 1 },
				{ "BakeryKiosk2SpaceDecorData", 2 },
				{ "BakeryPierPostSpaceDecorData", 1 },
				{ "BakeryStorageRightSpaceDecorData", 2 },
				{ "BakeryLighthouseSpaceDecorData", 3 },
				{ "BakeryDisplaySpaceDecorData", 1 },
				{ "BakeryStorageLeftSpaceDecorData", 3 },
				{ "BakeryBoatSpaceDecorData", 2 },
			};
			foreach (var itst in list)
			{
				var tier = itst.Value;
				// A tier's list is created on the first decor that uses it.
				if (!dict.ContainsKey(tier))
					dict.Add(tier, new List<string>());
				dict[tier].Add(itst.Key);
			}
			return dict;
		}

		/// <summary>
		/// The first four lifetime rolls (counts 0 to 3) return fixed decor shards, with Kiosk1
		/// given twice. From the fifth roll on this returns null.
		/// </summary>
		protected override LootData.Chest GetGachaRollOverride(CoreGame game, int lifetimeCount)
		{
			if (lifetimeCount == 0)
			{
				return LootData.Chest.ChestDecorShard("BakeryKiosk1SpaceDecorData", 5);
			}
			else if (lifetimeCount == 1)
			{
				return LootData.Chest.ChestDecorShard("BakeryPierPostSpaceDecorData", 10);
			}
			else if (lifetimeCount == 2)
			{
				return LootData.Chest.ChestDecorShard("BakeryDisplaySpaceDecorData", 5);
			}
			else if (lifetimeCount == 3)
			{
				return LootData.Chest.ChestDecorShard("BakeryKiosk1SpaceDecorData", 5);
			}
			return null;
		}

		/// <summary>
		/// First chooses how many special lanterns to add, using the index of a weighted roll. It
		/// then picks ad or gem for each special from the stored streaks, fills the rest with free
		/// or garden lanterns, and shuffles the list.
		/// </summary>
		int[] GenerateLanternTypes(GameLogicContext context, int numLanterns)
		{
			FixMath.NET.Fix64[] weightArray = null;
			// Weight tables are chosen by count: at most 7 lanterns, exactly 8, or 9 and above.
			// More lanterns shift weight from one special to two: 90/10, then 80/20, then 60/40.
			if (numLanterns <= 7)
			{
				weightArray = new[]
				{
					Fix64Util.Percent(0), //zero
					Fix64Util.Percent(90), //1 - random
					Fix64Util.Percent(10), //2 - ad
				};
			}
			else if (numLanterns <= 8)
			{
				weightArray = new[]
				{
					Fix64Util.Percent(0), //zero
					Fix64Util.Percent(80), //1 - random
					Fix64Util.Percent(20), //2 - ad
				};
			}
			else
			{
				weightArray = new[]
				{
					Fix64Util.Percent(0), //zero
					Fix64Util.Percent(60), //1 - random
					Fix64Util.Percent(40), //2 - ad
				};
			}
			FixMath.NET.Fix64 totalWeightSum = FixMath.NET.Fix64.Zero;
			foreach (FixMath.NET.Fix64 w in weightArray)
				totalWeightSum += w;
			// Roulette selection: draws a value in [0, total], then subtracts weights until the
			// value reaches zero or below. The index where that happens becomes the special count.
			FixMath.NET.Fix64 value = Fix64Util.Range(context.game.Random, FixMath.NET.Fix64.Zero, totalWeightSum);
			int specialLanternStartIndex = 0;
			for (int i = 0; i < weightArray.Length; i++)
			{
				// Index 0 has zero weight and is skipped, so the special count is 1 or 2 and never
				// 0. For example, with 7 lanterns a draw of 95 passes 90 at index 1 and ends at
				// index 2, giving two specials.
				if (weightArray[i] <= FixMath.NET.Fix64.Zero) continue;
				value -= weightArray[i];
				if (value <= FixMath.NET.Fix64.Zero)
				{
					specialLanternStartIndex = i;
					break;
				}
			}
			//Generate the special lanterns:
			var list = new List<int>();
			for (int i = 0; i < specialLanternStartIndex; i++)
			{
				// Do the rolls on the special lanterns:
				int succStreakAdCount = context.game.liveEventManager.GetDataStoreValue(KEY_LAST_SPECIAL_AD_LANTERN, 0);
				int succStreakGemCount = context.game.liveEventManager.GetDataStoreValue(KEY_LAST_SPECIAL_GEM_LANTERN, 0);
				// Ad weight grows as 2^adStreak and gem weight as 1.85^gemStreak, both divided by
				// 100. With both streaks at 0 the split is 1% to 1%, so 50/50. After a gem pick
				// the ad streak becomes 1, giving 2% to 1%, so the ad chance rises to two thirds.
				var successChancePerkAdCount = UnityEngine.Mathf.Pow(2.0f, (float)succStreakAdCount) / 100.0f;
				var successChancePerkGemCount = UnityEngine.Mathf.Pow(1.85f, (float)succStreakGemCount) / 100.0f;
				var totalChance = successChancePerkAdCount + successChancePerkGemCount;
				// Takes the ad branch when the draw falls within the ad share of the total.
				if ((context.game.Random.Range(0.0f, totalChance) - successChancePerkAdCount) <= 0.0f)
				{
					list.Add(2); // _watchAds
					// Save the response:
					context.game.liveEventManager.SetDataStoreValue(KEY_LAST_SPECIAL_AD_LANTERN, 0);
					context.game.liveEventManager.SetDataStoreValue(KEY_LAST_SPECIAL_GEM_LANTERN, succStreakGemCount + 1);
				}
				else
				{
					list.Add(3); // _gems
					// Save the response:
					context.game.liveEventManager.SetDataStoreValue(KEY_LAST_SPECIAL_AD_LANTERN, succStreakAdCount + 1);
					context.game.liveEventManager.SetDataStoreValue(KEY_LAST_SPECIAL_GEM_LANTERN, 0);
				}
			}
			//Generate the normal lanterns:
			int normalLanternCount = numLanterns - specialLanternStartIndex;
			for (int j = 0; j < normalLanternCount; j++)
			{
				value = Fix64Util.Range(context.game.Random, FixMath.NET.Fix64.Zero, FixMath.NET.Fix64.One);
				if (value <= Fix64Util.Percent(65))
					list.Add(0); // _free
				else
					list.Add(1); // _garden
			}
			//Shuffle such that ad is never sequential:
			bool successfulShuffle = false;
			// Tries up to 10 shuffles to keep two specials (2 or 3) from being adjacent. If all 10
			// attempts fail, the last shuffle is kept as it is.
			for (int j = 0; j < 10 && !successfulShuffle; j++)
			{
				int prev = -1;
				list = ArrayUtil.ShuffleList(list, context.game.Random);
				successfulShuffle = true;
				for (int k = 0; k < list.Count; k++)
				{
					var cur = list[k];
					if (cur == 2 || cur == 3)
					{
						if (prev == 2 || prev == 3)
						{
							successfulShuffle = false;
							break;
						}
					}
					prev = cur;
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Maps each rolled type to a token reward, keeping the shuffled order: gems 300, ad 250,
		/// garden 25, free 10.
		/// </summary>
		System.Collections.Generic.List<Lantern> GenerateLanternTypesAndRewards(GameLogicContext context, int numLanterns)
		{
			var lanternTypeList = GenerateLanternTypes(context, numLanterns);
			var lanternList = new List<Lantern>();
			for (int i = 0; i < lanternTypeList.Length; ++i)
			{
				var lanternType = lanternTypeList[i];
				if (lanternType == 3)
					lanternList.Add(new Lantern { lanternType = (System.Int16)lanternType, reward = LootData.Chest.ChestEventTokenLantern(300) }); // gems
				else if (lanternType == 2)
					lanternList.Add(new Lantern { lanternType = (System.Int16)lanternType, reward = LootData.Chest.ChestEventTokenLantern(250) }); // ads
				else if (lanternType == 1)
					lanternList.Add(new Lantern { lanternType = (System.Int16)lanternType, reward = LootData.Chest.ChestEventTokenLantern(25) }); // garden
				else
					lanternList.Add(new Lantern { lanternType = (System.Int16)lanternType, reward = LootData.Chest.ChestEventTokenLantern(10) }); // free
			}
			return lanternList;
		}

		/// <summary>
		/// Rolls 7 to 10 lanterns, capped so that queued rewards plus new ones do not go past 20.
		/// For example, with 15 waiting and a roll of 9, min(max(0, 5), 9) gives 5.
		/// </summary>
		public void HandleSpawnLanterns(GameLogicContext context)
		{
			int numLanternsSpawned = 0;
			if (availableLanterns != null)
				numLanternsSpawned = availableLanterns.Count;
			var nodeTemplates = new List<string>()
				{
					"BuriedLantern1ItemData",
					"BuriedLantern2ItemData",
					"BuriedLantern3ItemData",
					"BuriedLantern4ItemData",
					"BuriedLantern5ItemData",
					"BuriedLantern6ItemData",
				};
			// Item templates are shuffled once per spawn. With more than six lanterns, i % 6 wraps
			// around, so templates repeat in the shuffled order.
			nodeTemplates = ArrayUtil.ShuffleList(nodeTemplates, context.game.Random);
			int numLanterns = context.game.Random.Range(MIN_LANTERNS, MAX_LANTERNS + 1);
			numLanterns = UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(0, 20 - numLanternsSpawned), numLanterns);
			// Look for unspawned rooms:
			var unspawnedRoomTemplateIds = new List<string>();
			// Candidate rooms are every unlocked room except the cafe room. The list must be
			// non-empty for the index drawn below to be valid.
			foreach (var room in Template.RoomData.GetAll())
			{
				if (!context.game.IsRoomUnlocked(room.templateId)) continue;
				if (room.templateId == Template.CoreGameSettings.GetSettings().cafeRoomId) continue;
				unspawnedRoomTemplateIds.Add(room.templateId);
			}
			// Only one room is ever added, so the loop below runs once and puts every lantern in
			// that room.
			var spawnedRoomTemplateIds = new HashSet<string>();
			string randomTemplateId = unspawnedRoomTemplateIds[context.game.Random.Range(0, unspawnedRoomTemplateIds.Count)];
			spawnedRoomTemplateIds.Add(randomTemplateId);
			// Created here on the first spawn; later spawns add to the same set.
			if (lanternItemIds == null)
				lanternItemIds = new System.Collections.Generic.HashSet<long>();
			var listOfPositions = new List<UnityEngine.Vector2>();
			foreach (var roomTemplateId in spawnedRoomTemplateIds)
			{
				for (int i = 0; i < numLanterns; ++i)
				{
					var toRoom = context.game.GetRoomByTemplateId(roomTemplateId);
					// Earlier positions are passed in and each new one is recorded, so every drop
					// can be placed with the previous ones in view.
					var itemPos = SpecialDropSpawner.GetSpecialDropItemRoomPos(context, roomTemplateId, listOfPositions, 2.0f);
					listOfPositions.Add(itemPos);
					// Each item carries a zero-token chest; the real reward comes from the
					// availableLanterns queue at pickup.
					var item = toRoom.CreateItem(Template.ItemData.GetItemById(nodeTemplates[i % nodeTemplates.Count]), null, itemPos, LootData.Chest.ChestEventTokenLantern(0));
					lanternItemIds.Add(item.instanceId);
				}
			}

			var lanternList = GenerateLanternTypesAndRewards(context, numLanterns);
			// New rewards are appended, so rewards left unclaimed from earlier spawns stay at the
			// front of the queue.
			if (availableLanterns != null) availableLanterns.AddRange(lanternList);
			else availableLanterns = lanternList;
		}

		/// <summary>
		/// Ignores items that are not tracked lanterns. The reward popped is the front of the
		/// queue, not one tied to this item, so the type a player gets depends on pickup order. The
		/// id is then untracked, so alerts and cleanup no longer see it.
		/// </summary>
		public override void OnLiveEventItemPickedUp(GameLogicContext context, Model.Item item)
		{
			if (lanternItemIds == null) return;
			if (!lanternItemIds.Contains(item.instanceId)) return;
			// If the id is tracked but the queue is empty, this returns before the id is removed
			// from the set.
			if (availableLanterns is null || availableLanterns.Count <= 0) return;
			var lantern = availableLanterns[0];
			lantern.instanceId = item.instanceId;
			availableLanterns.RemoveAt(0);

			lanternItemIds.Remove(item.instanceId);
			context.view.GetSubView<Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternSubView>().StartCoroutine(HandlePickedUpLantern(context.game, context.ai, context.view, lantern, item));
		}

		/// <summary>
		/// Holds pause and tutorial locks while the reward is settled. mul starts at -1 as an
		/// undecided marker, and the loop at the wait step yields until an overlay callback or the
		/// normal path sets it.
		/// </summary>
		System.Collections.IEnumerator HandlePickedUpLantern(CoreGame game, CoreGameAI ai, CoreGameView gameView, Lantern lantern, Model.Item lanternItem)
		{
			ai.IncPauseLock("SkyLiveEventLanternGachaController.HandlePickedUpLantern");
			ai.tutorialAI.IncTutorialLock("SkyLiveEventLanternGachaController.HandlePickedUpLantern");
			var finalReward = new LootData.Chest(lantern.reward);
			bool isFlyUpUseOneIconOnly = false;

			var room = game.GetRoomByItem(lanternItem);
			var roomView = gameView.GetRoomViewByRoomId(room.templateId);
			var lanternRoomPos = lanternItem.GetPos(game);
			var lanternWorldPos = roomView.RoomToWorldPosition(lanternRoomPos);
			// Any negative value means no choice has been made yet; only the values 1, 3 or 4 end
			// the wait.
			Miraren.Numeric.SkyNum mul = -(SkyNum)1.0;
			Miraren.TravellersCafe.View.LootGainSubView lootGainSubView;
			string lootMulString;

			// Handle 3x overlay
			// This is the ad version (need both the overlay at this point in the code
			// and the following block of code. The first block deals with the pretty
			// overlay and the second block deals with what happens when the "View Ad" 
			// option is selected).
			if (lantern.lanternType == 2)
			{
				isFlyUpUseOneIconOnly = false;
				var prefabOverlay = new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "LanternCollectedOverlay_WatchAds");
				var overlay = UI.MetaUI.UIOverlayController.instance.CreateOrOpenOverlay<Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternCollectOverlay>(prefabOverlay);
				// Ad lanterns triple the reward only if the ad succeeds. A failed ad or a
				// rejection gives 1x, so 250 tokens becomes 750 or stays 250.
				var acceptedMul = (SkyNum)3.0;
				var cost = LootData.Chest.ChestWatchAd(Ads.SkyAdsCategory.LiveEventGacha);
				Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternCollectOverlayController.OnInitialize(game, gameView, overlay, new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "LanternCollected_Large2"), lantern.reward, acceptedMul.RoundToInt(), cost, acceptedCallback: () =>
				{
					// mul is set inside the ad result callback, so the coroutine keeps waiting
					// until the ad finishes.
					ai.WatchAd("LiveEvent_LanternCollect", Ads.SkyAdsCategory.LiveEventReward, delegate (bool result)
					{
						if (result)
							mul = acceptedMul;
						else
							mul = (SkyNum)1.0;
					});
				}
				, rejectedCallback: () =>
				{
					mul = (SkyNum)1.0;
				});
			}
			else if (lantern.lanternType == 3)
			{
				isFlyUpUseOneIconOnly = false;
				var prefabOverlay = new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "LanternCollectedOverlay_Gems");
				var overlay = UI.MetaUI.UIOverlayController.instance.CreateOrOpenOverlay<Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternCollectOverlay>(prefabOverlay);
				// Gem lanterns cost 60 gems for a 4x reward, so 300 tokens becomes 1200. The gems
				// are consumed only in the accepted callback.
				var acceptedMul = (SkyNum)4.0;
				var cost = LootData.Chest.ChestGems(60);
				Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternCollectOverlayController.OnInitialize(game, gameView, overlay, new SkyAssetPrefab(AssetLoadType.ResourceOnly, "liveevent/gacha/lantern/prefabs", "LanternCollected_Large1"), lantern.reward, acceptedMul.RoundToInt(), cost, acceptedCallback: () =>
				{
					game.ConsumeCost(cost);
					mul = acceptedMul;
				}
				, rejectedCallback: () =>
				{
					mul = (SkyNum)1.0;
				});
			}
			else
			{
				// Normal lantern:
				mul = (SkyNum)1.0;
			}
			while (mul < SkyNum.Zero) yield return null;
			// The scaled count is granted, and the same rounded count is shown in the fly-up
			// label, for example "+750".
			finalReward.dropCount *= mul;
			game.GrantLoot(finalReward, null);
			lootGainSubView = gameView.GetSubView<Miraren.TravellersCafe.View.LootGainSubView>();
			lootMulString = null;
			using (var sb = StringBuild.Get())
			{
				sb.Append("+").Append(Miraren.Util.StringUtil.ToString(finalReward.dropCount.RoundToLong()));
				lootMulString = sb.ToString();
			}

			lootGainSubView.PlayFlyUpLootGain(gameView, finalReward, null,
				new LootGainSubView.FlyupOptions(
					worldPosition: lanternWorldPos,
					optionalReceiver: null,
					useOneIconOnly: isFlyUpUseOneIconOnly,
					optLootOverrideString: lootMulString
					), null);
			// _End loot award_
			Miraren.TravellersCafe.Audio.AudioTrigger.PlaySound("SFX_ItemPickUp");
			// Locks are released once the loot is granted and the fly-up has started, so play
			// resumes while the lantern animation below runs.
			ai.DecPauseLock("SkyLiveEventLanternGachaController.HandlePickedUpLantern");
			ai.tutorialAI.DecTutorialLock("SkyLiveEventLanternGachaController.HandlePickedUpLantern");

			// The pool is picked by lanternType, so lanternPools needs an entry for each type 0 to
			// 3.
			var lanternPool = gameView.GetSubView<Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternSubView>().lanternPools[lantern.lanternType];
			var lanternView = lanternPool.GetRandom<Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.PickedUpLanternView>();
			lanternView.transform.position = lanternWorldPos;
			foreach (var particleSystem in lanternView.particleList)
			{
				if (particleSystem != null)
				{
					var emission = particleSystem.emission;
					emission.enabled = true;
				}
			}

			// The animation is tuned by these values: 1 unit of screen padding, a 0.15 s fade-in,
			// a fade band 0.75 units below the top, and a random x drift of up to 0.025 per frame.
			float clampPadding = 1;
			float fadeInTime = 0.15f;
			float fadeOutDist = 0.75f;
			float maxSpeedX = 0.025f;
			var viewExtent = Miraren.TravellersCafe.View.ViewUtil.GetWorldMaxExtent();
			var extent = new UnityEngine.Vector2(viewExtent.x - clampPadding, viewExtent.y - clampPadding); // inside screen
			float maxSpeed = game.Random.Range(lanternView.minSpeed, lanternView.maxSpeed);
			float accel = lanternView.acceleration;
			// Moves the lantern each frame until it leaves the padded bounds: above extent.y or
			// outside ±extent.x.
			for (float x = lanternRoomPos.x, y = lanternRoomPos.y, elapsedTime = 0.0f, speedX = 0, speedY = 0; (y <= extent.y && (x >= -extent.x && x <= extent.x)); x += speedX * UnityEngine.Time.deltaTime, y += speedY * UnityEngine.Time.deltaTime, elapsedTime += UnityEngine.Time.deltaTime)
			{
				lanternRoomPos = new UnityEngine.Vector2(x, y);
				lanternView.transform.position = roomView.RoomToWorldPosition(lanternRoomPos);
				float fadeAmount = 1.0f;
				float scaleAmount = 1.0f;
				// For the first 0.15 s, alpha rises from 0 to 1 and scale from 0.5 to 1. At 0.075
				// s, for example, alpha is 0.5 and scale is 0.75.
				if (elapsedTime <= fadeInTime)
				{
					// Fade in
					fadeAmount = elapsedTime / fadeInTime;
					scaleAmount = UnityEngine.Mathf.Lerp(0.5f, 1.0f, fadeAmount);
				}
				else if (y > extent.y - fadeOutDist)
				{
					// Fade out
					fadeAmount = (y - (extent.y - fadeOutDist)) / fadeOutDist;
				}
				Miraren.Util.ColorUtil.SetAlpha(lanternView.spriteRndr, fadeAmount);
				lanternView.transform.localScale = new UnityEngine.Vector3(scaleAmount, scaleAmount, scaleAmount);
				yield return null;
				// Speed is updated after the yield. speedY accelerates up to the rolled maxSpeed,
				// and speedX takes a random step each frame, so the horizontal drift wanders.
				if (speedY < maxSpeed)
				{
					speedY += accel * UnityEngine.Time.deltaTime;
					speedY = UnityEngine.Mathf.Min(speedY, maxSpeed);
				}
				speedX += game.Random.Range(-maxSpeedX, maxSpeedX);
			}
			// Emission stops, then a 3-second wait lets existing particles play out before the
			// view goes back to its pool.
			foreach (var particleSystem in lanternView.particleList)
			{
				if (particleSystem != null)
				{
					var emission = particleSystem.emission;
					emission.enabled = false;
				}
			}
			yield return new UnityEngine.WaitForSeconds(3.0f);
			lanternView.GetComponent<Miraren.GameObjectPoolChild>().Release();
		}

		/// <summary>
		/// Removes tracked items that still exist, clears the id set and the reward queue, and
		/// releases every pooled lantern view. A missing subview or missing pools are skipped.
		/// </summary>
		void CleanUpLanterns(CoreGame game, CoreGameView gameView)
		{
			if (lanternItemIds != null)
			{
				foreach (var lanternId in lanternItemIds)
				{
					var item = game.itemsManager.GetItemById(lanternId);
					if (item != null)
						game.RemoveItem(item);
				}

				lanternItemIds.Clear();
			}
			availableLanterns?.Clear();

			var lanternSubview = gameView.GetSubView<Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternSubView>();
			if (lanternSubview?.lanternPools != null)
			{
				foreach (var lanternPool in lanternSubview.lanternPools)
				{
					lanternPool.ReleaseAll();
				}
			}
		}

		public override string GetEventSpecialUnitId() => "TimeLimitedLanternGuestUnitData";
		/// <summary>
		/// Returns 0 while the lantern buff has charges. Otherwise it returns the buff's next
		/// charge time.
		/// </summary>
		public override long GetEventSpecialUnitNextShowAt(CoreGame game)
		{
			var lanternBuff = Miraren.TravellersCafe.Buff.BuffLibrary.GetBuffById("BuffLanterns") as Miraren.TravellersCafe.Buff.BuffLanterns;
			if (lanternBuff.RefreshAndGetVisitCharges(game) > 0) return 0;
			return lanternBuff.GetNextChargeAt(game);
		}
	}
}
