/*
 * Defines the winter variant of a live event, giving its unlock threshold, token type and event
 * type, and building a season's data from an event definition. Generate turns the definition's
 * Unix start and end into two offer sets. The first is a one-purchase store of skins and decor
 * priced in winter tokens. The second is a daily row of three token bundles, paid for with acorns
 * or an ad, with gems, or with an in-app purchase. The store's still-available token prices feed a
 * check that decides whether the winter special unit can appear, and that unit's weight grows with
 * the visit charges of a winter buff. View hooks open the store overlay, and for the season's span
 * they swap the cafe and sanctuary backgrounds and register a text sprite asset, undoing both at
 * season end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.BattlePop;
using UnityEngine;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.AI
{
	public class SkyLiveEventWinterController : SkyLiveEventController
	{
		/// <summary>
		/// Shared by all instances; ViewOnSeasonStart registers it and ViewOnSeasonEnd removes the
		/// same object.
		/// </summary>
		private static AssetData textSpriteAsset = new AssetData("liveevent/staticstore/winter/prefabs", "SpriteAsset_LiveEventWinter");

		public override int GetEventUnlocksAtStars(CoreGame game)
		{
			// GetEligibileSpecialUnits compares the player's rounded PP_STARS perk value against
			// this threshold.
			return 200;
		}

		public override SpecType GetEventTokenType()
		{
			return SpecType.PROGRESS_EVENT_DECOY_WINTER_TOKEN;
		}

		public override LiveEventType GetEventType()
		{
			return LiveEventType.Decoy;
		}

		public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData)
		{
			// The store and the offer set both get the definition's start and end, converted from
			// Unix seconds. Their ids are built from GetEventId(startAt), so the ids stay the same
			// for the season.
			LiveEventSeasonData liveEventSeasonData = new LiveEventSeasonData(defData);
			liveEventSeasonData.eventTokenType = SpecType.PROGRESS_EVENT_DECOY_WINTER_TOKEN;
			DateTimeOffset startAt = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
			DateTimeOffset endAt = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);
			liveEventSeasonData.eventStore = GenerateEventStore(game, startAt, endAt);
			liveEventSeasonData.eventOfferSet = GenerateEventOffer(game, startAt, endAt);
			return liveEventSeasonData;
		}

		private SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
		{
			// This order becomes the order of the store cells. An entry not found as decor is
			// treated as a skin and must match a case of the switch below, or generation throws.
			string[] array = new string[43]
			{
				"CampLanternWinterDecorData", "CampTent1WinterDecorData", "CampBenchWinterDecorData", "IcebreakerWinterSkinData", "CampVendingMachineWinterDecorData", "CampTent2WinterDecorData", "CampOuthouseWinterDecorData", "SeerWinterSkinData", "CampTent3WinterDecorData", "CampStatueWinterDecorData",
				"CampBathWinterDecorData", "TreasureHunterWinterSkinData", "CampLodgeWinterDecorData", "SanctuaryPot1WinterDecorData", "SanctuaryHatchery1WinterDecorData", "SanctuaryPot2WinterDecorData", "ChocolatierWinterSkinData", "SanctuaryMaker1WinterDecorData", "SanctuaryPot3WinterDecorData", "SanctuaryFenceWinterDecorData",
				"SanctuaryHatchery2WinterDecorData", "SanctuaryPot4WinterDecorData", "ConfectionerWinterSkinData", "SanctuaryHedgeWinterDecorData", "SanctuaryMaker2WinterDecorData", "GardenerWinterSkinData", "SanctuaryBarnWinterDecorData", "CafeTable1WinterDecorData", "CafeTable2WinterDecorData", "CafeHangingLightsWinterDecorData",
				"CafeDessertWinterDecorData", "CafeTable3WinterDecorData", "CafeMenuWinterDecorData", "WaiterSnowmanSkinData", "CafeTable4WinterDecorData", "CafeMatWinterDecorData", "CafeTable5WinterDecorData", "ChefSantaSkinData", "CafeCampfireWinterDecorData", "CafeTable6WinterDecorData",
				"CafeBeverageWinterDecorData", "PromoterRedNoseSkinData", "CafeTruckWinterDecorData"
			};
			string eventId = GetEventId(startAt);
			// Token prices are multiplied by 1 plus the MISC_BUFFING perk value keyed by the token
			// type's name. For example, a perk of 0.25 turns a 10000 token price into 12500.
			SkyNum skyNum = SkyNum.One + game.CountPerkValue(SpecType.MISC_BUFFING, SpecType.PROGRESS_EVENT_DECOY_WINTER_TOKEN.ToString());
			List<SkySpecialOffer> list = new List<SkySpecialOffer>();
			foreach (string text in array)
			{
				// Prefixing with the event id keeps ownership-based counts separate from other
				// seasons' offers of the same item.
				string offerId = eventId + "_" + text;
				DecorData decorById = DecorData.GetDecorById(text);
				LootData.Chest cost = null;
				string desc = null;
				int boughtCount = 0;
				LootData.Chest chest = null;
				// A failed decor lookup is taken to mean the id names a skin, and its name is used
				// as the description.
				if (decorById == null)
				{
					desc = (string)SkinData.GetSkinDataById(text).name;
					switch (text)
					{
					case "ChocolatierWinterSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(1e4);
						break;
					case "ConfectionerWinterSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(40000.0);
						break;
					case "GardenerWinterSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(90000.0);
						break;
					case "ChefSantaSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(50000.0);
						break;
					case "WaiterSnowmanSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(35000.0);
						break;
					case "PromoterRedNoseSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(70000.0);
						break;
					case "IcebreakerWinterSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(1e4);
						break;
					case "TreasureHunterWinterSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(90000.0);
						break;
					case "SeerWinterSkinData":
						cost = LootData.Chest.ChestEventTokenWinter(40000.0);
						break;
					default:
						throw new UnityException("[SkyLiveEventWinterController].GenerateEventStore does not support skin: " + text);
					}
					// An already owned skin counts as bought. With maxPurchaseCount 1, it shows as
					// sold out.
					boughtCount = ((game.skinsManager.GetSkin(text) != null) ? 1 : 0);
					chest = LootData.Chest.ChestSkin(text);
				}
				else
				{
					// The price comes from the decor's own cost list. A result of 0 means either
					// no costs or no winter token cost, and both cases abort generation.
					int decorEventCoinCost = GetDecorEventCoinCost(text);
					if (decorEventCoinCost <= 0)
					{
						throw new UnityException("[SkyLiveEventWinterController].GenerateEventStore Expected EventCoinCost to be > 0: " + text);
					}
					cost = LootData.Chest.ChestEventTokenWinter(decorEventCoinCost);
					desc = (string)DecorSlotData.GetDecorSlotByTemplateId(DecorSlotData.GetDecorSlotIdByDecorId(text)).name;
					boughtCount = (game.IsDecorUnlocked(text) ? 1 : 0);
					chest = LootData.Chest.ChestDecor(text);
				}
				// Only winter token costs are scaled by the perk multiplier.
				if (cost.specType == SpecType.PROGRESS_EVENT_DECOY_WINTER_TOKEN)
				{
					cost.dropCount *= skyNum;
				}
				list.Add(new SkySpecialOffer
				{
					id = offerId,
					name = (StringParamLoc)string.Empty,
					desc = (StringParamLoc)desc,
					cost = cost,
					buy = new LootData.Chest[1] { chest },
					boughtCount = boughtCount,
					maxPurchaseCount = 1,
					offerPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "liveevent/staticstore/shared/prefabs", "LiveEventStaticStoreItemCellView")
				});
			}
			// All store offers sit in a single row that spans the whole event.
			return new SkySpecialOfferSet(eventId + "_Store", (StringParamLoc)"", startAt, endAt, new SkySpecialOfferRow(list));
		}

		private SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
		{
			string eventId = GetEventId(startAt);
			// The player's star count, rounded, decides below whether the free offer costs acorns
			// or an ad.
			long dropCount = game.CountPerkValue(SpecType.PP_STARS).RoundToLong();
			// The offers run from the start of the current Los Angeles day for 24 hours, clamped
			// to the event bounds. The end is computed before the start is clamped, so moving the
			// start to startAt does not push the end later. For example, if the event ends 6 hours
			// into the day, the window closes at the event's end.
			DateTimeOffset startOfDayInLA = ServerTimeSubManager.startOfDayInLA;
			DateTimeOffset dateTimeOffset = startOfDayInLA.AddHours(24.0);
			if (startOfDayInLA < startAt)
			{
				startOfDayInLA = startAt;
			}
			if (dateTimeOffset > endAt)
			{
				dateTimeOffset = endAt;
			}
			// The acorn price is 8 times the maximum acorns at start. It is used only once stars
			// reach STORE_ADS_STARS_THRESHOLD; below that, the offer costs an ad view.
			SkyNum skyNum = (SkyNum)8.0 * game.liveEventManager.GetMaxAcornAtStart(game);
			IapProduct iapLiveEvent = SkyStoreData.GetData().iapLiveEvent5;
			string id = eventId + "_EVENT_SPECIALS_FREE";
			string id2 = eventId + "_EVENT_SPECIALS_GEMS";
			string id3 = eventId + "_EVENT_SPECIALS_IAP5";
			// The three offers give 600 tokens up to 6 times, 3300 tokens for 250 gems up to 3
			// times, and 7000 tokens plus 3 harvest super forks for the IAP up to 2 times. Each
			// offer's cooldown ends at the window end, with a one-day period, and bought counts
			// are read back from the live event manager by offer id.
			return new SkySpecialOfferSet(eventId + "_EVENT_SPECIALS", (StringParamLoc)"Papers Please", startOfDayInLA, dateTimeOffset, new SkySpecialOfferRow(new SkySpecialOffer
			{
				id = id,
				name = (StringParamLoc)"",
				desc = (StringParamLoc)"",
				cost = ((dropCount >= STORE_ADS_STARS_THRESHOLD) ? LootData.Chest.ChestAcorn(skyNum.RoundToLong()) : LootData.Chest.ChestWatchAd(SkyAdsCategory.EventSpecial)),
				buy = new LootData.Chest[1] { LootData.Chest.ChestEventTokenWinter(600.0) },
				boughtCount = game.liveEventManager.GetBoughtCount(id),
				maxPurchaseCount = 6,
				cdUntil = dateTimeOffset.ToUnixTimeSeconds(),
				cdSec = 86400,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Bundle, "liveevent/staticstore/winter/textures.hd", "WinterStore", "Winter_Offer1"),
				bgColor = new Color(0.184f, 0.329f, 0.306f),
				textColor = new Color(0.025f, 0.406f, 0.386f)
			}, new SkySpecialOffer
			{
				id = id2,
				name = (StringParamLoc)"",
				desc = (StringParamLoc)"",
				cost = LootData.Chest.ChestGems(250L),
				buy = new LootData.Chest[1] { LootData.Chest.ChestEventTokenWinter(3300.0) },
				boughtCount = game.liveEventManager.GetBoughtCount(id2),
				maxPurchaseCount = 3,
				cdUntil = dateTimeOffset.ToUnixTimeSeconds(),
				cdSec = 86400,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Bundle, "liveevent/staticstore/winter/textures.hd", "WinterStore", "Winter_Offer2"),
				bgColor = new Color(0.184f, 0.329f, 0.306f),
				textColor = new Color(0.025f, 0.406f, 0.386f)
			}, new SkySpecialOffer
			{
				id = id3,
				name = (StringParamLoc)"",
				desc = (StringParamLoc)"",
				cost = LootData.Chest.ChestIAPProduct(iapLiveEvent.idIos, iapLiveEvent.idAndroid, iapLiveEvent.idIosChina),
				buy = new LootData.Chest[2]
				{
					LootData.Chest.ChestEventTokenWinter(7000.0),
					LootData.Chest.ChestEventConsumableHarvestSuperFork(3L)
				},
				boughtCount = game.liveEventManager.GetBoughtCount(id3),
				maxPurchaseCount = 2,
				cdUntil = dateTimeOffset.ToUnixTimeSeconds(),
				cdSec = 86400,
				offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Bundle, "liveevent/staticstore/winter/textures.hd", "WinterStore", "Winter_Offer3"),
				bgColor = new Color(0.184f, 0.329f, 0.306f),
				textColor = new Color(0.025f, 0.406f, 0.386f)
			}));
		}

		/// <summary>
		/// Only called for ids that resolved to decor. It returns the rounded amount of the first
		/// winter token cost, or 0 when there are no costs or none in winter tokens.
		/// </summary>
		private int GetDecorEventCoinCost(string decorId)
		{
			DecorData decorById = DecorData.GetDecorById(decorId);
			if (decorById.costs == null)
			{
				return 0;
			}
			LootData.Chest[] costs = decorById.costs;
			foreach (LootData.Chest chest in costs)
			{
				if (chest.specType == SpecType.PROGRESS_EVENT_DECOY_WINTER_TOKEN)
				{
					return chest.dropCount.RoundToInt();
				}
			}
			return 0;
		}

		/// <summary>
		/// Adds no winter-specific per-tick logic beyond the base controller.
		/// </summary>
		public override void OnUpdateFourFPS(GameLogicContext context)
		{
			base.OnUpdateFourFPS(context);
		}

		/// <summary>
		/// Sums the winter token prices of store offers that can still be bought, meaning those
		/// with a negative max, which is treated as unlimited, or with fewer purchases than the
		/// max. For example, three 10000 token offers with one bought give 20000. Returns 0 when
		/// there is no season or the season belongs to another event type.
		/// </summary>
		private int GetTotalTokenCostRemaining(CoreGame game)
		{
			LiveEventSeasonData liveEventSeasonData = game.liveEventManager.liveEventSeasonData;
			if (liveEventSeasonData == null)
			{
				return 0;
			}
			if (liveEventSeasonData.eventType != GetEventType())
			{
				return 0;
			}
			int totalCost = 0;
			foreach (SkySpecialOfferRow offerRow in liveEventSeasonData.eventStore.offerRows)
			{
				foreach (SkySpecialOffer offer in offerRow.offers)
				{
					if (offer.maxPurchaseCount < 0 || offer.boughtCount < offer.maxPurchaseCount)
					{
						if (offer.cost.specType == GetEventTokenType())
						{
							totalCost += offer.cost.dropCount.RoundToInt();
						}
					}
				}
			}
			return totalCost;
		}

		public override string[] GetEligibileSpecialUnits(CoreGame game)
		{
			// Players below the unlock threshold never get the special unit.
			if (game.CountPerkValue(SpecType.PP_STARS).RoundToInt() < GetEventUnlocksAtStars(game))
			{
				return null;
			}
			int totalTokenCostRemaining = GetTotalTokenCostRemaining(game);
			// The unit is offered only while the player's tokens fall short of what the remaining
			// store items cost. Once the tokens cover everything left, nothing is returned.
			if (game.liveEventManager.tokenCount < (SkyNum)(double)totalTokenCostRemaining)
			{
				return new string[1] { "WinterSpecialUnitData" };
			}
			return null;
		}

		public override float GetChooseSpecialUnitMultiplier(CoreGame game, string unitId)
		{
			// Other units keep their normal weight.
			if (unitId != "WinterSpecialUnitData")
			{
				return 1f;
			}
			LiveEventDefData byId = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
			// The winter unit is weighted 0 unless the current event definition exists, is of this
			// type and is active.
			if (byId == null || byId.eventType != GetEventType())
			{
				return 0f;
			}
			if (!byId.IsActive())
			{
				return 0f;
			}
			int visitCharges = (Miraren.TravellersCafe.Buff.BuffLibrary.GetBuffById("BuffWinter") as Miraren.TravellersCafe.Buff.BuffWinter).RefreshAndGetVisitCharges(game);
			// The weight comes from interpolating visit charges over the points (0,0), (1,2),
			// (2,4) and (3,20). For example, 2 charges give a weight of 4 and 0 charges give 0.
			return MathUtil.GetInterpolationValue(new Vector2(0f, 0f), new Vector2(1f, 2f), new Vector2(2f, 4f), new Vector2(3f, 20f), visitCharges);
		}

		protected override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Bundle, "liveevent/staticstore/winter/prefabs", "LiveEventButtonView_Winter");
		}

		public override void OnNotificationClickedAIHandler(GameLogicContext context, LiveEventSeasonData seasonData)
		{
			// A notification click opens the same overlay as the last chance flow, only without
			// the last chance flag.
			OpenOverlay(context, seasonData, isLastChance: false);
		}

		public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData)
		{
			LiveEventStaticStoreOverlay overlay = OpenOverlay(context, seasonData, isLastChance: true);
			// Yields one frame at a time until the overlay closes. A null overlay ends the wait at
			// once.
			while (overlay?.isOpen ?? false)
			{
				yield return null;
			}
		}

		private LiveEventStaticStoreOverlay OpenOverlay(GameLogicContext context, LiveEventSeasonData seasonData, bool isLastChance)
		{
			SkyAssetPrefab overlayViewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "liveevent/staticstore/winter/prefabs", "LiveEventOverlay_Winter");
			LiveEventStaticStoreOverlay liveEventStaticStoreOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<LiveEventStaticStoreOverlay>(overlayViewPrefab);
			liveEventStaticStoreOverlay.Initialize(context.game, context.view, seasonData, isLastChance);
			// When the overlay closes, this callback releases the AI pause lock under this class
			// name and then runs the base close hook.
			liveEventStaticStoreOverlay.AppendOnCloseOneTimeCallback(delegate
			{
				context.ai.DecPauseLock("SkyLiveEventWinterController");
				OnEventOverlayClose(context.game);
			});
			liveEventStaticStoreOverlay.Open();
			// The base open hook runs after the overlay is opened.
			OnEventOverlayOpen(context.game);
			return liveEventStaticStoreOverlay;
		}

		public override void ViewOnSeasonStart(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
		{
			base.ViewOnSeasonStart(game, gameView, seasonData);
			// Replaces the cafe and sanctuary room backgrounds with winter prefabs and registers
			// the winter text sprite asset for the season.
			RoomViewController.SetOverrideBackground(gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().cafeRoomId), GetOverrideCafeBackground());
			RoomViewController.SetOverrideBackground(gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().sanctuaryRoomId), GetOverrideSanctuaryBackground());
			ViewUtil.AddTextSpriteAsset(textSpriteAsset);
		}

		public override void ViewOnSeasonEnd(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
		{
			base.ViewOnSeasonEnd(game, gameView, seasonData);
			// Removes the same background overrides and sprite asset that ViewOnSeasonStart added.
			RoomViewController.RemoveOverrideBackground(gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().cafeRoomId), GetOverrideCafeBackground());
			RoomViewController.RemoveOverrideBackground(gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().sanctuaryRoomId), GetOverrideSanctuaryBackground());
			ViewUtil.RemoveTextSpriteAsset(textSpriteAsset);
		}

		private SkyAssetPrefab GetOverrideCafeBackground()
		{
			return new SkyAssetPrefab(AssetLoadType.Bundle, "liveevent/staticstore/winter/prefabs", "RoomBackground_Cafe_Winter");
		}

		private SkyAssetPrefab GetOverrideSanctuaryBackground()
		{
			return new SkyAssetPrefab(AssetLoadType.Bundle, "liveevent/staticstore/winter/prefabs", "RoomBackground_Sanctuary_Winter");
		}

		public override string GetEventSpecialUnitId()
		{
			return "WinterSpecialUnitData";
		}

		public override long GetEventSpecialUnitNextShowAt(CoreGame game)
		{
			// Returning 0 sets no delayed time for the special unit to show next.
			return 0L;
		}

		/// <summary>
		/// Each popup gets a window defined as a fraction of the season's length: Pet01 covers 0 to
		/// 33%, Pet02 covers 33 to 66%, and Catchup covers 66 to 95%.
		/// </summary>
		public override void GetPopUpOffersStartAndEnd(CoreGame game, string popupOfferId, out long startAt, out long endAt)
		{
			startAt = 0L;
			endAt = 0L;
			LiveEventSeasonData liveEventSeasonData = game.liveEventManager.liveEventSeasonData;
			SkyNum skyNum = SkyNum.Zero;
			SkyNum skyNum2 = SkyNum.Zero;
			// For example, a season from 0 to 100000 seconds gives Pet02 a window from 33000 to
			// 66000.
			if (popupOfferId == "EventPopupWinterPet01")
			{
				skyNum = SkyNum.Zero;
				skyNum2 = SkyNumUtil.Percent(33);
			}
			else if (popupOfferId == "EventPopupWinterPet02")
			{
				skyNum = SkyNumUtil.Percent(33);
				skyNum2 = SkyNumUtil.Percent(66);
			}
			else if (popupOfferId == "EventPopupWinterCatchup")
			{
				skyNum = SkyNumUtil.Percent(66);
				skyNum2 = SkyNumUtil.Percent(95);
			}
			// An unknown popup id leaves both fractions at zero, so start and end both equal the
			// season start. Without season data, both are 0.
			long num = liveEventSeasonData?.startAt ?? 0;
			long num2 = (liveEventSeasonData?.endAt ?? 0) - num;
			startAt = num + ((SkyNum)(double)num2 * skyNum).RoundToLong();
			endAt = num + ((SkyNum)(double)num2 * skyNum2).RoundToLong();
		}
	}
}
