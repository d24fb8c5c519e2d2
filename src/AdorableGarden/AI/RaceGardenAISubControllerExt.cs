/*
 * Runs the client side of a race live event. A four-times-per-second update first resets local
 * event state when the active event id changes. Then, when the race is unlocked, race data exists
 * and no server call is pending, it issues at most one server call: start the race when none is
 * recorded, push pending race-point journal entries when the recorded event is still active, or
 * claim the recorded event once it has ended. All three calls are counted on the sub controller
 * while in flight, and their replies go through one shared handler. Other methods turn equipped
 * featured set pieces into perk bonuses, turn stat increments into race points, track
 * guaranteed-reward box progress and run the reward-claim sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FullSerializer;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;
using Miraren.UI;
using UnityEngine;

using Miraren.Account;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	/// Stateless helpers for RaceGardenAISubController. Per-controller state such as the pending
	/// API-call counter and lastSyncAt lives on the sub controller passed in.
	/// </summary>
	public static class RaceGardenAISubControllerExt
	{
		/// <summary>
		/// The race counts as unlocked as soon as the farmer level stat is above zero.
		/// </summary>
		public static bool IsRaceUnlocked(BaseGame game)
		{
			int playerLv = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.FarmerLevel);
			int stage = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Stage);

			return playerLv > 0;
		}

		/// <summary>
		/// Asks auxRaceManager to predict scores that include the points not yet synced. It then
		/// ranks its leaderboardEntries by aiScore. The result is zero-based, or -1 when the
		/// leaderboard is null.
		/// </summary>
		public static int GetPlayerRank(BaseGame game, string pid)
		{
			int racePtsDelta = game.liveEventManager.GetRacePtsDelta();
			game.auxRaceManager.ClientPredictLeaderboardScores(pid, racePtsDelta);

			dbLeaderboardEntry<Avatar>[] clientPredictedLeaderboard = game.auxRaceManager.leaderboardEntries;

			return GetRankFromAiScores(pid, clientPredictedLeaderboard);
		}

		// --------------------------------------------------------------
		// Sub Controller Main Update Functions
		// --------------------------------------------------------------
		public static void OnUpdateFourFPS(RaceGardenAISubController subController, LogicContext context, float deltaTime)
		{
			// Callers must pass a GardenLogicContext.
			GardenLogicContext gContext = context as GardenLogicContext;
			// Runs before the unlock and aux-data checks, so the local event id follows the active
			// event even while the race is locked or server data is missing.
			LocalInitializeToCurEvent(gContext);

			if (!IsRaceUnlocked(gContext.Game)) return;
			if (gContext.Game.auxRaceManager == null) return;

			// Only flags the aux data as ready. It does not stop the rest of this tick.
			OnUpdateFourFPS_UpdateAux(subController, context, deltaTime);

			LiveEventDef eventDef = LiveEventDef.GetActive();

			// While any start, update or claim request counted by IncApiCalls is still waiting for
			// its reply, no new request is sent.
			if (subController.IsHasApiCalls()) return;

			// An empty liveEventId means no race is recorded for this player. The server is asked
			// to start the active event, and nothing happens while no event is active.
			if (string.IsNullOrEmpty(gContext.Game.auxRaceManager.liveEventId))
			{
				if (eventDef == null) return;

				ServerTransitionToActive(subController, gContext, eventDef.id, (isSuccess) =>
				{
					SkyDebug.Log("[RaceGardenAISubController].OnUpdateFourFPS Transition to active success!");
				});
				return;
			}

			// The recorded event is still the active one, so pending race points are synced at a
			// throttled rate.
			if (eventDef != null && eventDef.id == gContext.Game.auxRaceManager.liveEventId)
			{
				OnUpdateFourFPS_ActiveEvent(subController, gContext, deltaTime);
				return;
			}

			// The recorded event is no longer active because it ended or another event replaced
			// it. The server is asked to settle that old event.
			ServerClaimExpired(subController, gContext, gContext.Game.auxRaceManager.liveEventId, (isSuccess) =>
			{
				SkyDebug.Log("[RaceGardenAISubController].OnUpdateFourFPS ClaimExpired Success!");
			});
		}

		/// <summary>
		/// GetActive returns null when no event runs, so curId can be null. A change to null also
		/// triggers the reset.
		/// </summary>
		private static void LocalInitializeToCurEvent(GardenLogicContext context)
		{
			string curId = LiveEventDef.GetActive()?.id;

			if (context.Game.liveEventManager.eventId != curId)
			{
				string oldEventId = context.Game.liveEventManager.eventId;

				// Clear the tutorial at the transition
				if (context.Game.guideManager.completedGuideIds.Contains("ShortRaceTutorial"))
				{
					context.Game.guideManager.completedGuideIds.Remove("ShortRaceTutorial");
				}

				// The reset runs before the id-changed event fires, so listeners already see the
				// new event's state. The event passes the old and new ids.
				context.Game.liveEventManager.ResetToNewEvent(curId);
				context.Game.ModelEventLiveEventIdChanged?.Invoke(EventDataPool.instance.GetModelEventLiveEventIdChangedData(oldEventId, curId));
			}
		}

		/// <summary>
		/// Does nothing until the aux sub manager is initialized and idle. isReady then flips to
		/// true, and listeners get one aux-race-updated event for that flip.
		/// </summary>
		public static void OnUpdateFourFPS_UpdateAux(RaceGardenAISubController subController, LogicContext context, float deltaTime)
		{
			PlayerAuxSubManager playerAuxSubManager = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
			if (!playerAuxSubManager.IsInit()) return;
			if (playerAuxSubManager.HasOngoingApi()) return;

			GardenLogicContext gContext = context as GardenLogicContext;

			if (gContext.Game.auxRaceManager != null && !gContext.Game.auxRaceManager.isReady)
			{
				gContext.Game.auxRaceManager.isReady = true;
				gContext.Game.ModelEventAuxRaceUpdated?.Invoke(EventDataPool.instance.GetModelEventAuxRaceUpdatedData());
			}
		}

		/// <summary>
		/// Picks the minimum number of seconds between syncs from the count of unsynced points: 10
		/// or more waits 10 s, 5–9 waits 20 s, 1–4 waits 60 s and 0 waits 300 s. For example, a
		/// delta of 7 gives 20 s.
		/// </summary>
		private static void OnUpdateFourFPS_ActiveEvent(RaceGardenAISubController subController, GardenLogicContext gContext, float deltaTime)
		{
			int racePtsDelta = gContext.Game.liveEventManager.GetRacePtsDelta();
			int threshPts = 360;
			if (racePtsDelta >= 10)
			{
				threshPts = 10;
			}
			else if (racePtsDelta >= 5)
			{
				threshPts = 20;
			}
			else if (racePtsDelta >= 1)
			{
				threshPts = 60;
			}
			else
			{
				threshPts = 300;
			}

			// GetActive is not null here, because this method is only called when the active
			// event's id matches the recorded one. endAt and server time are both in Unix seconds.
			long secondsToEnd = LiveEventDef.GetActive().endAt - ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
			// Near the end the interval is capped. With 250 s left every delta waits at most 10 s.
			// With 500 s left, a delta of 0 drops from 300 s to 30 s.
			if (secondsToEnd <= 300)
			{
				threshPts = Math.Min(threshPts, 10);
			}
			else if (secondsToEnd <= 600)
			{
				threshPts = Math.Min(threshPts, 30);
			}

			dbLeaderboardEntry<Avatar> playerEntry = gContext.Game.auxRaceManager.GetLeaderboardEntry(gContext.Game.GetPlayerId());
			// Points are pending but the player has no leaderboard entry, so clients show rank -1.
			// A threshold of 0 makes the sync go out on this tick.
			if (gContext.Game.auxRaceManager != null && racePtsDelta > 0 && playerEntry == null)
			{
				threshPts = 0; // Urgent, if out of date, rank is currently at -1 on clients
			}

			// Example: lastSyncAt 1000, now 1015 and threshold 20 give 15 < 20, so the tick is
			// skipped; at 1020 it syncs.
			if (ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() - subController.lastSyncAt < threshPts) return;

			// ToArray sends a snapshot of the journal. Entries added while the request is in
			// flight stay in the journal. Only ids the server reports as consumed are removed
			// afterward, so entries it did not consume are sent again on the next sync.
			ServerUpdateRacePts(subController, gContext, gContext.Game.liveEventManager.eventId, gContext.Game.liveEventManager.raceJournal.ToArray(), (clearedJournalIds) =>
			{
				string log = "[RaceGardenAISubController].OnUpdateFourFPS_ActiveEvent The following entries have been removed: ";
				foreach (ulong uid in clearedJournalIds)
				{
					log += uid + ", ";
				}

				SkyDebug.LogWarning(log);
				// Removes only the acknowledged entries. The two logs around this call list the
				// removed ids and the ids that remain.
				gContext.Game.RemoveJournalEntries(clearedJournalIds);

				log = "[RaceGardenAISubController].OnUpdateFourFPS_ActiveEvent The following entries remain: ";
				foreach (RacePointEntry liveEntry in gContext.Game.liveEventManager.raceJournal)
				{
					log += liveEntry.uid + ", ";
				}

				SkyDebug.LogWarning(log);

				log = "[RaceGardenAISubController].OnUpdateFourFPS_ActiveEvent Entries";
				if (gContext.game.auxRaceManager?.leaderboardEntries != null)
				{
					foreach (dbLeaderboardEntry<Avatar> entry in gContext.Game.auxRaceManager.leaderboardEntries)
					{
						log      += entry.pid + " - " + entry.score + "\n";
					}
				}

				SkyDebug.LogWarning(log);

				// lastSyncAt is set only when the reply arrives, so the next interval is measured
				// from the reply, not from the request.
				subController.lastSyncAt = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
			});
		}

		/// <summary>
		/// Coroutine steps in order: score prediction, rank and reward tier, analytics, leaderboard
		/// overlay, a short pause, loot grant, claim dialog, chest opening, then a wait until the
		/// leaderboard closes. leaderboardEntries must not be null, because its Length is read. An
		/// unknown eventId ends the coroutine at once.
		/// </summary>
		public static IEnumerator ClaimRaceRewards(GardenLogicContext gContext, HouseLogicContext hContext, string eventId, dbLeaderboardEntry<Avatar>[] leaderboardEntries, int rank)
		{
			LiveEventDef raceLiveEventDef = LiveEventDef.GetById(eventId);
			if (raceLiveEventDef == null) yield break;

			string pid = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer().pid;
			// Uses a delta of 0 on the passed-in entries. Only what the server already holds
			// counts toward the final placement.
			RaceAuxManager.ClientPredictLeaderboardScores(pid, 0, eventId, leaderboardEntries);

			RaceRewardDef raceRewardDef = RaceRewardDef.GetByType(raceLiveEventDef.rewardType);
			// myRank is zero-based, so analytics report it as place myRank + 1.
			int myRank = GetRankFromAiScores(pid, leaderboardEntries);
			RaceRewardTier rewardTier = raceRewardDef.GetRewardTierByRank(myRank);

			long myScore = 0;

			// myScore stays 0 if the player is not on the leaderboard.
			for (int i = 0; i < leaderboardEntries.Length; ++i)
			{
				if (leaderboardEntries[i].pid == pid)
				{
					myScore = (long)leaderboardEntries[i].score;
					break;
				}
			}

			SkyAnalyticsSubManager.LogCustomEvent("RaceCompleted", 
				new KeyValuePair<string, object>("eventId", AnalyticsEventIdUtil.Normalize(eventId, false)),
				new KeyValuePair<string, object>("place", myRank + 1 ), 
				new KeyValuePair<string, object>("score", myScore), 
				new KeyValuePair<string, object>("playerCount", leaderboardEntries.Length), 
				new KeyValuePair<string, object>("rewardTier", rewardTier.minRank),
				new KeyValuePair<string, object>("setBonusPieces", GetSetBonusCount(gContext.Game))
				);

			OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

			UIRaceLeaderboardView leaderboardView       = null;
			// Only building the leaderboard overlay is guarded. If it fails, rewards are still
			// granted and the claim dialog still opens. A null leaderboardView makes the last wait
			// loop end at once.
			try
			{
				SkyAssetPrefab leaderboardViewRes = new SkyAssetPrefab(AssetLoadType.RESOURCE, new string[]
				{
					"event/race/shared/prefabs",
					"UIRaceLeaderboardView"
				});
				leaderboardView = overlaySubView.Create<UIRaceLeaderboardView>(leaderboardViewRes);
				leaderboardView.Initialize(gContext.Game, gContext.View, eventId, leaderboardEntries);
				overlaySubView.Open(leaderboardView);

				leaderboardView.StartCoroutine(UIRaceLeaderboardScrollerExt.ScrollToSelf(gContext.Game, gContext.View, leaderboardView.leaderboardScroller, 1f));
			}
			catch
			{
				SkyDebug.LogError("[RaceGardenAISubControllerExt].ClaimRaceRewards Error showing leaderboard");
			}

			// Gives the leaderboard time to appear before the claim dialog opens over it.
			yield return new WaitForSeconds(0.75f);

			IEnumerable<LootChest> lootChests = rewardTier.GetRewards();
			// Loot is granted before the claim dialog is shown. The results are kept for the
			// chest-opening animation after the dialog closes.
			List<LootResult> lootResults = LootUtil.GrantLootAndBoxes(gContext, lootChests, AnalyticsSource.RaceLeaderboard);

			SkyAssetPrefab claimDialogRes = new SkyAssetPrefab(AssetLoadType.RESOURCE, new string[]
			{
				"event/race/shared/prefabs",
				"UIRaceRewardClaimDialog"
			});
			UIRaceRewardClaimDialog claimDialog = overlaySubView.Create<UIRaceRewardClaimDialog>(claimDialogRes);
			claimDialog.Initialize(gContext.Game, gContext.View, eventId, myRank, lootChests);
			overlaySubView.Open(claimDialog);

			// The null-conditional with ?? false ends the wait if the dialog reference is null.
			while (claimDialog?.IsOpen ?? false)
			{
				yield return null;
			}

			yield return UIChestOpeningViewExt.PlayChestOpening(gContext.Game, gContext.View, lootResults);
			// Keeps the coroutine alive until the player closes the leaderboard overlay.
			while (leaderboardView?.IsOpen ?? false)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Gives a dense rank by walking the array in order, adding 1 whenever aiScore differs from
		/// the previous entry, so ties share a rank. Example: aiScores [50, 50, 40] with the player
		/// at index 2 give ranks 0, 0, 1, so it returns 1. An empty array returns -1. If pid is
		/// missing, it returns the last rank reached.
		/// </summary>
		private static int GetRankFromAiScores(string pid, dbLeaderboardEntry<Avatar>[] leaderboardEntries)
		{
			int resultRank = -1;
			double score = -1;

			if (leaderboardEntries == null) return -1;

			for (int i = 0; i < leaderboardEntries.Length; ++i)
			{
				if (leaderboardEntries[i].aiScore != score)
				{
					++resultRank;
					score = leaderboardEntries[i].aiScore;
				}

				if (pid == leaderboardEntries[i].pid)
				{
					return resultRank;
				}
			}

			return resultRank;
		}

		/// <summary>
		/// Advances guaranteed-reward progress by one. This happens only when the recorded event is
		/// a race, the opened lootbox is its featured box and the guaranteed-box config is on.
		/// Listeners get the values from before and after the increment.
		/// </summary>
		public static void OnModelEventLootBoxOpenedOnly(GardenLogicContext gContext, string lootboxId)
		{
			LiveEventDef eventDef = LiveEventDef.GetById(gContext.Game.liveEventManager.eventId);
			if (eventDef == null) return;

			LiveEventController curLiveEventController = LiveEventController.GetLiveEventController(eventDef.eventType);
			if (curLiveEventController == null) return;
			if (!(curLiveEventController is RaceLiveEventController)) return;

			RaceLiveEventController raceController = curLiveEventController as RaceLiveEventController;

			if (raceController.GetFeaturedLootboxId() != lootboxId) return;

			if (!ConfigUtilExt.IsRetention1_GuaranteedRaceBox()) return;

			int prevOpenedProgress = gContext.Game.lootboxManager.featuredBoxOpened;
			++gContext.Game.lootboxManager.featuredBoxOpened;
			int curOpenedProgress = gContext.Game.lootboxManager.featuredBoxOpened;

			gContext.Game.ModelEventFeaturedLootBoxOpenedGuaranteedProgress?.Invoke(EventDataPool.instance.GetModelEventFeaturedLootBoxOpenedGuaranteedProgressData(prevOpenedProgress, curOpenedProgress));
		}

		// returns -1 if the event is not available
		public static int GetTotalBoxesNeededToClaimGuaranteedReward(BaseGame game)
		{
			// Callers read any negative result as guaranteed rewards being disabled. Besides a
			// missing event, -1 also covers a null game, a non-race controller or the config being
			// off.
			if (game == null) return -1;

			LiveEventDef eventDef = LiveEventDef.GetById(game.liveEventManager.eventId);
			if (eventDef == null) return -1;

			LiveEventController curLiveEventController = LiveEventController.GetLiveEventController(eventDef.eventType);
			if (curLiveEventController == null) return -1;
			if (!(curLiveEventController is RaceLiveEventController)) return -1;

			if (!ConfigUtilExt.IsRetention1_GuaranteedRaceBox()) return -1;

			return ((RaceLiveEventController)curLiveEventController).GetFeaturedGuaranteedRewardsReqBoxes(game);
		}

		/// <summary>
		/// Returns the raw opened count, with 0 for a null game. It is not capped at the required
		/// total.
		/// </summary>
		public static int GetCurProgressToClaimGuaranteedReward(BaseGame game)
		{
			if (game == null) return 0;

			return game.lootboxManager.featuredBoxOpened;
		}

		/// <summary>
		/// Throws when guaranteed rewards are disabled or too few boxes are opened. Otherwise it
		/// grants the reward, spends the required count and plays the claim animation.
		/// </summary>
		public static void ClaimFeaturedLootboxOpenGuaranteedRewards(GardenLogicContext gContext)
		{
			int totalBoxesNeeded = GetTotalBoxesNeededToClaimGuaranteedReward(gContext.Game);
			if (totalBoxesNeeded < 0)
			{
				throw new UnityEngine.UnityException("[RaceGardenAISubControllerExt].ClaimFeaturedLootboxOpenGuaranteedRewards Guaranteed Loot disabled");
			}

			if (gContext.Game.lootboxManager.featuredBoxOpened < totalBoxesNeeded)
			{
				throw new UnityEngine.UnityException("[RaceGardenAISubControllerExt].ClaimFeaturedLootboxOpenGuaranteedRewards More boxes Needed");
			}


			LootChest guaranteedReward = (RaceLiveEventController.GetLiveEventController(LiveEventDef.GetById(gContext.Game.liveEventManager.eventId).eventType) as RaceLiveEventController).GetFeaturedGuaranteedReward(gContext.Game);
			gContext.Game.GrantLoot(guaranteedReward, AnalyticsSource.RaceKeyReward);

			int prevOpenedProgress = gContext.Game.lootboxManager.featuredBoxOpened;
			// Extra opens carry over. For example, 12 opened with 10 needed leaves 2. The clamp
			// keeps the count from going below 0.
			gContext.Game.lootboxManager.featuredBoxOpened -= totalBoxesNeeded;
			gContext.Game.lootboxManager.featuredBoxOpened = Mathf.Max(0, gContext.Game.lootboxManager.featuredBoxOpened);
			int curOpenedProgress = gContext.Game.lootboxManager.featuredBoxOpened;

			gContext.Game.ModelEventFeaturedLootBoxOpenedGuaranteedProgress?.Invoke(EventDataPool.instance.GetModelEventFeaturedLootBoxOpenedGuaranteedProgressData(prevOpenedProgress, curOpenedProgress));

			// The animation starts on the view after the model state has already changed. It finds
			// the reward again through the active event controller.
			gContext.View.StartCoroutine(HandleKeysClaiming(gContext.Game, gContext.View));
		}

		/// <summary>
		/// Plays a chest opening for the same guaranteed reward. It waits until the animation
		/// finishes playing and then until the view closes. If the loot-gain view supports it, the
		/// featured-lootbox ticket then flies up from the horizontal centre at 0.8 of the screen
		/// height.
		/// </summary>
		private static IEnumerator HandleKeysClaiming(GardenGame game, BaseGameView gameView)
		{
			RaceLiveEventController raceLiveEventController = LiveEventController.GetActiveLiveEventController() as RaceLiveEventController;
			if (raceLiveEventController == null) yield break;

			LootChest lootChest = raceLiveEventController.GetFeaturedGuaranteedReward(game);

			List<LootChest> tempList = new List<LootChest>() { lootChest };

			UIChestOpeningView chestOpeningView = UIChestOpeningViewExt.PlayChestOpening(game, gameView, tempList, null, null, false, true);

			while (chestOpeningView.IsPlaying)
			{
				yield return null;
			}

			while (chestOpeningView?.IsOpen ?? false)
			{
				yield return null;
			}

			LootGainSubView lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
			if (lootGainSubView.IsSupportFlyUp(SpecType.TICKET_FOR_FEATURED_EVENT_DIAMOND_LOOTBOX))
			{
				// Screen.width / 2 is integer division, so a width of 1081 gives 540.
				Vector2 startPos = new Vector2(Screen.width / 2, Screen.height * 0.8f);
				lootGainSubView.FlyUpLoot(game, gameView, lootChest, startPos);
			}
		}

		/// <summary>
		/// Turns stat increments into race points while an event is active and the race is
		/// unlocked. Example: LootboxOpen going from 5 to 7 with 3 points per box gives 6 points.
		/// Other stats give nothing.
		/// </summary>
		public static void OnModelEventPlayerStatUpdated(RaceGardenAISubController subController, LogicContext context, ModelEventPlayerStatUpdatedData eventData)
		{
			GardenLogicContext gContext = context as GardenLogicContext;            

			if (LiveEventDef.GetActive() == null) return;
			if (!IsRaceUnlocked(gContext.Game)) return;

			int newRacePts = 0;

			if (eventData.playerStat == PlayerStat.LootboxOpen)
			{
				int additionalOpensNum = ((int)eventData.newValue - (int)eventData.oldValue);
				int racePtsPerLootboxOpened = GetRacePointsPerLootboxOpened(gContext.Game);
				newRacePts = additionalOpensNum * racePtsPerLootboxOpened;
			}
			else if (eventData.playerStat == PlayerStat.QuestCompleted)
			{
				int additionalOpensNum = (int)eventData.newValue - (int)eventData.oldValue;
				int racePtsPerQuestCompleted = GetRacePointsPerQuest(gContext.Game);
				newRacePts = additionalOpensNum * racePtsPerQuestCompleted;
			}

			// Only positive totals are recorded. Decreases, other stats or a per-unit bonus of 0
			// add no entry. The entry stores the points, farmer level, stage, -1 and the stat id.
			if (newRacePts > 0)
			{
				gContext.Game.AddNewRaceEntry(newRacePts, gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.FarmerLevel), gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Stage), -1, (int)eventData.playerStat);
				LootGainSubView lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
				LootChest lc = LootChest.ChestRacePoints(newRacePts);
				lootGainSubView.FlyUpLoot(gContext.Game, gContext.View, lc, new Vector2(Screen.width / 2f, Screen.height / 2f));
			}
		}

		// --------------------------------------------------------------
		// Game Controller Notification Functions
		// --------------------------------------------------------------
		public static int GetSetBonusCount(BaseGame game)
		{
			if (!IsRaceUnlocked(game)) return 0;

			AvatarManager avatarManager = game.avatarManager;
			LiveEventDef eventDef = LiveEventDef.GetActive();

			if (eventDef == null) return 0;

			RaceLiveEventController raceEvento = LiveEventController.GetLiveEventController(eventDef.eventType) as RaceLiveEventController;

			if (raceEvento == null) throw new UnityEngine.UnityException("[RaceGardenAISubControllerExt].GetSetBonusCount no live event controller for: " + eventDef.eventType);

			LootboxTemplate lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(raceEvento.GetFeaturedLootboxId());

			string[] oFeaturedIds = lootboxTemplate.featuredIds;

			if (oFeaturedIds == null) return 0;

			int setBonusCount = 0;

			if (System.Linq.Enumerable.Contains(oFeaturedIds, avatarManager.you.oHandId)) setBonusCount++;
			if (System.Linq.Enumerable.Contains(oFeaturedIds, avatarManager.you.oHeadId)) setBonusCount++;
			if (System.Linq.Enumerable.Contains(oFeaturedIds, avatarManager.you.oBodyId)) setBonusCount++;
			if (System.Linq.Enumerable.Contains(oFeaturedIds, avatarManager.partner.oHandId)) setBonusCount++;
			if (System.Linq.Enumerable.Contains(oFeaturedIds, avatarManager.partner.oHeadId)) setBonusCount++;
			if (System.Linq.Enumerable.Contains(oFeaturedIds, avatarManager.partner.oBodyId)) setBonusCount++;

			return setBonusCount;
		}

		/// <summary>
		/// Points per star-up are a base of 1 plus the cumulative bonus for the tier of the
		/// unlocked PlayerXPPerk, if there is one.
		/// </summary>
		public static int GetRacePointsOnStarUp(BaseGame game)
		{
			if (!IsRaceUnlocked(game)) return 0;

			LiveEventDef eventDef = LiveEventDef.GetActive();

			if (eventDef == null) return 0;

			int setBonusCount = GetSetBonusCount(game);
			RacePerkDef racePerkLvl = GetHighestRacePerkDefByType(RacePerkType.PlayerXPPerk, eventDef, setBonusCount);

			int racePts = 1;

			if (racePerkLvl != null)
			{
				racePts += RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkRacePtsByLvl, racePerkLvl.tier);
			}
			return racePts;
		}

		/// <summary>
		/// Avatars get the full cumulative move-speed bonus. Staff get half, and only when their
		/// category matches the perk's category. Other unit types get zero. If the bonus were 0.2,
		/// a matching staff unit would get 0.1.
		/// </summary>
		public static IdleNum GetRaceMoveSpeedAdditiveMul(BaseGame game, UnitTemplate unitTemplate)
		{
			if (!IsRaceUnlocked(game)) return IdleNum.zero;

			LiveEventDef eventDef = LiveEventDef.GetActive();

			if (eventDef == null) return IdleNum.zero;

			int setBonusCount = GetSetBonusCount(game);
			RacePerkDef racePerkLvl = GetHighestRacePerkDefByType(RacePerkType.MoveSpeedPerk, eventDef, setBonusCount);
			IdleNum result = IdleNum.zero;

			if (racePerkLvl != null)
			{
				if (unitTemplate is AvatarUnitTemplate)
				{
					result = new IdleNum(RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkMvSpdByLvl, racePerkLvl.tier));
				}
				else if (unitTemplate is StaffUnitTemplate)
				{
					if ((unitTemplate as StaffUnitTemplate).category == racePerkLvl.category)
					{
						result = new IdleNum(RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkMvSpdByLvl, racePerkLvl.tier) * .5f);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same rule as move speed: full bonus for avatars, half for staff of the perk's category,
		/// zero otherwise.
		/// </summary>
		public static IdleNum GetRacePerfectTipChance(BaseGame game, UnitTemplate unitTemplate)
		{
			if (!IsRaceUnlocked(game)) return IdleNum.zero;

			LiveEventDef eventDef = LiveEventDef.GetActive();

			if (eventDef == null) return IdleNum.zero;

			int setBonusCount = GetSetBonusCount(game);
			RacePerkDef racePerkLvl = GetHighestRacePerkDefByType(RacePerkType.PerfectTipPerk, eventDef, setBonusCount);
			IdleNum result = IdleNum.zero;

			if (racePerkLvl != null)
			{
				if (unitTemplate is AvatarUnitTemplate)
				{
					result = new IdleNum(RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkPerfectTipByLvl, racePerkLvl.tier));
				}
				else if (unitTemplate is StaffUnitTemplate)
				{
					if ((unitTemplate as StaffUnitTemplate).category == racePerkLvl.category)
					{
						result = new IdleNum(RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkPerfectTipByLvl, racePerkLvl.tier) * .5f);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same rule as move speed, using the instant-harvest bonus table.
		/// </summary>
		public static IdleNum GetRaceInstantHarvestChance(BaseGame game, UnitTemplate unitTemplate)
		{
			if (!IsRaceUnlocked(game)) return IdleNum.zero;

			LiveEventDef eventDef = LiveEventDef.GetActive();

			if (eventDef == null) return IdleNum.zero;

			int setBonusCount = GetSetBonusCount(game);
			RacePerkDef racePerkLvl = GetHighestRacePerkDefByType(RacePerkType.AutoInstaHarvestPerk, eventDef, setBonusCount);
			IdleNum result = IdleNum.zero;

			if (racePerkLvl != null)
			{
				if (unitTemplate is AvatarUnitTemplate)
				{
					result = new IdleNum(RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkInstantHarvestByLvl, racePerkLvl.tier));
				}
				else if (unitTemplate is StaffUnitTemplate)
				{
					if ((unitTemplate as StaffUnitTemplate).category == racePerkLvl.category)
					{
						result = new IdleNum(RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkInstantHarvestByLvl, racePerkLvl.tier) * .5f);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Only the first setPiecesEquipped perks of the event are unlocked. Among them, the last
		/// one of the requested type wins. Example: perks [MoveSpeed, PerfectTip, MoveSpeed] with 2
		/// pieces return the first, with 3 the third, and with 0 pieces null.
		/// </summary>
		static RacePerkDef GetHighestRacePerkDefByType(RacePerkType perkType, LiveEventDef liveEventDef, int setPiecesEquipped)
		{
			if (liveEventDef == null) return null;

			RacePerkDef result = null;
			for (int i = 0; i < liveEventDef.GetRacePerkCount(); i++)
			{
				if (i >= setPiecesEquipped) break;
				if (liveEventDef.racePerkDefs[i].racePerkType == perkType)
				{
					result = liveEventDef.racePerkDefs[i];
				}
			}

			return result;
		}

		/// <summary>
		/// Returns only the perk bonus. Without an unlocked PlayerLootPerk it returns 0, so lootbox
		/// opens earn no race points.
		/// </summary>
		public static int GetRacePointsPerLootboxOpened(BaseGame game)
		{
			if (!IsRaceUnlocked(game)) return 0;

			LiveEventDef eventDef = LiveEventDef.GetActive();

			if (eventDef == null) return 0;

			int setBonusCount = GetSetBonusCount(game);
			RacePerkDef racePerkLvl = GetHighestRacePerkDefByType(RacePerkType.PlayerLootPerk, eventDef, setBonusCount);

			int additionalRacePts = 0;
			if (racePerkLvl != null)
			{
				additionalRacePts += RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkRacePtsPerBox, racePerkLvl.tier);
			}
			return additionalRacePts;
		}

		/// <summary>
		/// Gems per star come only from an unlocked RacePerkBoostPerk, and are 0 otherwise.
		/// </summary>
		public static int GetRaceBonusGemsPerStar(BaseGame game)
		{
			if (!IsRaceUnlocked(game)) return 0;

			LiveEventDef eventDef = LiveEventDef.GetActive();

			if (eventDef == null) return 0;

			int setBonusCount = GetSetBonusCount(game);
			RacePerkDef racePerkLvl = GetHighestRacePerkDefByType(RacePerkType.RacePerkBoostPerk, eventDef, setBonusCount);

			int gemsPerStar = 0;
			if (racePerkLvl != null)
			{
				gemsPerStar += RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkBonusGemsPerStar, racePerkLvl.tier);
			}
			return gemsPerStar;
		}

		/// <summary>
		/// Like the lootbox rate, quest completions earn race points only once a QuestsLootPerk is
		/// unlocked.
		/// </summary>
		public static int GetRacePointsPerQuest(BaseGame game)
		{
			if (!IsRaceUnlocked(game)) return 0;

			LiveEventDef eventDef = LiveEventDef.GetActive();

			if (eventDef == null) return 0;

			int setBonusCount = GetSetBonusCount(game);
			RacePerkDef racePerkLvl = GetHighestRacePerkDefByType(RacePerkType.QuestsLootPerk, eventDef, setBonusCount);

			int additionalRacePts = 0;
			if (racePerkLvl != null)
			{
				additionalRacePts += RacePerkDefExt.GetCumulativeBonus(RacePerkDefExt.perkRacePtsPerQuest, racePerkLvl.tier);
			}
			return additionalRacePts;
		}

		// --------------------------------------------------------------
		// Aux Manager Update Functions
		// --------------------------------------------------------------		
		public static void ServerTransitionToActive(RaceGardenAISubController subController, GardenLogicContext context, string eventId, Action<bool> doneCallback)
		{
			// The counter is raised before sending and lowered first in the reply callback. This
			// blocks new four-FPS requests for exactly as long as this one is in flight.
			subController.IncApiCalls("TransitionToActive");
			MetaManager.instance.GetSubManager<PlayerAuxSubManager>().ServerGeneric("race-start", (results) =>
			{
				subController.DecApiCalls("TransitionToActive");
				ProcessServerResultGeneric(subController, context, results);

				// Reports true, then logs RaceStarted. The event type is taken from the definition
				// for eventId, or is empty when that definition is missing.
				doneCallback.Invoke(true);
				SkyAnalyticsSubManager.LogCustomEvent("RaceStarted", 
				new KeyValuePair<string, object>("eventId", AnalyticsEventIdUtil.Normalize(eventId, false )), 
				new KeyValuePair<string, object>("liveEventType", LiveEventDef.GetById(eventId)?.eventType.ToString() ?? ""));
			}, true, new KeyValuePair<string, object>("eventId", eventId));
		}

		/// <summary>
		/// Sends the event id and the journal snapshot. The callback receives the journal ids the
		/// server consumed, or an empty array when the reply has no consumedRaceEntries.
		/// </summary>
		public static void ServerUpdateRacePts(RaceGardenAISubController subController, GardenLogicContext context, string eventId, RacePointEntry[] racePtsJournal, Action<ulong[]> doneCallback)
		{
			subController.IncApiCalls("UpdateRacePts");
			MetaManager.instance.GetSubManager<PlayerAuxSubManager>().ServerGeneric("race-update-points", (results) =>
			{
				subController.DecApiCalls("UpdateRacePts");
				ProcessServerResultGeneric(subController, context, results);

				ulong[] clearedJournalIds = new ulong[] { };
				if (results.ContainsKey("consumedRaceEntries") && results["consumedRaceEntries"] != null)
				{
					clearedJournalIds = FullSerializerUtil.Deserialize<ulong[]>(results["consumedRaceEntries"].ToString());
				}
				doneCallback.Invoke(clearedJournalIds);
			}, true, new KeyValuePair<string, object>("eventId", eventId), new KeyValuePair<string, object>("racePointsJournal", racePtsJournal));
		}

		/// <summary>
		/// Settles a race event that is no longer active. The reply passes through the shared
		/// handler like the other calls.
		/// </summary>
		public static void ServerClaimExpired(RaceGardenAISubController subController, GardenLogicContext context, string eventId, Action<bool> doneCallback)
		{
			subController.IncApiCalls("ClaimExpired");
			MetaManager.instance.GetSubManager<PlayerAuxSubManager>().ServerGeneric("race-claim-expired", (results) =>
			{
				subController.DecApiCalls("ClaimExpired");
				ProcessServerResultGeneric(subController, context, results);

				doneCallback.Invoke(true);
			}, true, new KeyValuePair<string, object>("eventId", eventId));
		}

		/// <summary>
		/// Shared reply handler. A raceAuxManager value replaces the whole aux race object. A
		/// leaderboardEntries value then overwrites the entries of whichever object is current.
		/// Either one fires a single aux-race-updated event.
		/// </summary>
		static void ProcessServerResultGeneric(RaceGardenAISubController subController, GardenLogicContext gContext, IDictionary<string, object> results)
		{
			bool dataUpdated = false;
			if (results.ContainsKey("raceAuxManager") && results["raceAuxManager"] != null)
			{
				string raceAuxManagerStr = results["raceAuxManager"].ToString();
				gContext.Game.auxRaceManager = FullSerializerUtil.Deserialize<RaceAuxManager>(raceAuxManagerStr);
				dataUpdated = true;
			}
			if (results.ContainsKey("leaderboardEntries") && results["leaderboardEntries"] != null)
			{
				gContext.Game.auxRaceManager.leaderboardEntries = FullSerializerUtil.Deserialize<dbLeaderboardEntry<Avatar>[]>(results["leaderboardEntries"].ToString());
				dataUpdated = true;
			}

			if (dataUpdated)
			{
				gContext.Game.ModelEventAuxRaceUpdated?.Invoke(EventDataPool.instance.GetModelEventAuxRaceUpdatedData());
			}

			if (results.ContainsKey("mailboxManager") && results["mailboxManager"] != null)
			{
				MailboxManager mailboxMan = FullSerializerUtil.Deserialize<MailboxManager>(results["mailboxManager"].ToString());
				// Mailbox data is copied into the existing manager rather than replacing it, so
				// other holders of the reference see the update.
				gContext.Game.mailboxManager.CopyFrom(mailboxMan);
			}
		}
	}
}
