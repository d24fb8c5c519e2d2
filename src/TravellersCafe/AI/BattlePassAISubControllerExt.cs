/*
 * Drives the battle pass lifecycle for the game logic: adopting the current season, buying the
 * premium or elite pass through the store, applying confirmed store purchases, buying tiers with a
 * resource cost, and claiming tier rewards. The per-tick update switches to a new season only when
 * the stored one is gone, or is over with nothing left to claim. Leftover rewards of an ended
 * season are shown in one loot view, granted when it closes, and then the season is dropped. Each
 * action re-reads the season from the stored id and checks server time before changing battle
 * pass, resource or store state.
 */
using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using LootData;
using Miraren;
using Miraren.BundleVersion;
using Miraren.Loot;
using Miraren.BundleVersion;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.AI
{
	[PublicAPI]
	public static class BattlePassAISubControllerExt
	{
		/// <summary>
		/// Runs on the four-per-second tick and only forwards to the season check below.
		/// </summary>
		public static void OnUpdateFourFPS(this BattlePassAISubController subController, GameLogicContext context)
		{
            OnUpdateFourFPS_CheckNew(subController, context);
		}

		/// <summary>
		/// Replaces the stored season with the active one only if the stored one is unknown, or is
		/// ended with no unclaimed rewards. A locked pass or a missing active season leaves
		/// everything as it is.
		/// </summary>
		private static void OnUpdateFourFPS_CheckNew(this BattlePassAISubController subController, GameLogicContext context)
		{
			if(!IsBattlePassUnlocked(context.game))
			{
				return;
			}
			
			var battlePassSeasonData = BattlePassSeasonData.GetById(context.game.battlePassManager.battlePassId);

			if(battlePassSeasonData != null)
			{
				// battle pass is there
				
				if(battlePassSeasonData.IsActive())
				{
					// battle pass still active, do nothing
					return;
				}

				if(IsHaveExpiredBattlePassRewardsToClaim(context.game))
				{
					// expired battle pass is not claimed, must claim first
					return;
				}
			}
			
			var activeBattlePassSeasonData = BattlePassSeasonData.GetActive();

			if(activeBattlePassSeasonData == null)
			{
				// no active season
				return;
			}
			
			// change to active battle pass
			context.game.battlePassManager.battlePassId = activeBattlePassSeasonData.id;
			// A claimed index of -1 means no tier claimed yet, so the next claim must be tier 0 in
			// ClaimTierRewards.
			context.game.battlePassManager.freeClaimed = -1;
			context.game.battlePassManager.premClaimed = -1;
			context.game.battlePassManager.premiumLvl = 0;

			// reset weekly quest to cause a refresh of quests
			context.game.questManager.UpdateQuestGeneratedAt(DateTimeOffset.FromUnixTimeSeconds(0));
			
			// deduct points from the old battle pass to reset to zero progress
			context.game.ModifyBattlePassPoints(-context.game.battlePassManager.GetBattlePassPoints(false), null);
			
			// reset elite battle pass purchase
			context.game.battlePassManager.isEliteClaimed = false;
		}

		/// <summary>
		/// Gathers every unclaimed reward of the ended season into one loot view and grants the
		/// loot when the view finishes.
		/// </summary>
		public static void ClaimExpiredBattlePassRewards(GameLogicContext context)
		{
			if(!IsHaveExpiredBattlePassRewardsToClaim(context.game))
			{
				return;
			}

			var unclaimedLoots = GetExpiredBattlePassRewardsToClaim(context.game);
			// Consolidate merges equal entries, so many tiers awarding the same item show up as
			// one stack.
			unclaimedLoots = unclaimedLoots.Consolidate(); // prevent multiple elite pass stars showing up

			// Rewards are shown in the expanded layout only when there are more than five stacks
			// after merging.
			var lootGainOverlayOptions = new LootGainSubView.LootGainOverlayOptions(
				"Previously Unclaimed Rewards",
				unclaimedLoots.Count > 5,
				null);

			context.view.GetSubView<LootGainSubView>()
				.PlayLootGain(
					context.game, 
					context.view, 
					unclaimedLoots, 
					null,
					lootGainOverlayOptions, 
					tryFlyup: false, flyupOptions: default,
					doneCallback: () =>
				{
					// Granting runs in the view's done callback, after the season id below has
					// already been cleared, so it uses the captured list rather than recomputing
					// it from the season.
					foreach(var loot in unclaimedLoots)
					{
						context.game.GrantLoot(loot, fromContext: "BattlePass");
					}
				});
			
			// forcing off battle pass once everything is claimed
			context.game.battlePassManager.battlePassId = null;
			
			// run the update for battle pass once it's done 
			OnUpdateFourFPS(context.ai.GetSubController<BattlePassAISubController>(), context);
		}

		/// <summary>
		/// Unlocked once the star perk total, rounded to a whole number, reaches the configured
		/// requirement; for example 30 stars against a requirement of 30 unlocks it.
		/// </summary>
		public static bool IsBattlePassUnlocked(CoreGame game)
		{
			var unlockStarsRequired = ConfigUtil.GetBattlePassUnlockStars();
			var totalStarCount = game.CountPerkValue(SpecType.Star).RoundToLong();
			
			return  unlockStarsRequired <= totalStarCount;
		}

		/// <summary>
		/// Uses server time with both ends inclusive: with startAt 1000 and endAt 2000, a now of
		/// 2000 still counts as active.
		/// </summary>
		private static bool IsActive(BattlePassSeasonData battlePassSeasonData)
		{
			var nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
			
			return	battlePassSeasonData.startAt <= nowUnix && nowUnix <= battlePassSeasonData.endAt;
		}
		
		/// <summary>
		/// Starts a store purchase of the premium pass, or the elite pass when isElite is set, for
		/// the current season. It throws if there is no valid active season, if a premium level is
		/// already set, or if a matching store receipt is still waiting to be applied.
		/// </summary>
		public static void Purchase(this BattlePassAISubController subController, GameLogicContext context, bool isElite)
		{
			subController.OnUpdateFourFPS();

			if(context.game.battlePassManager.battlePassId == null)
			{
				throw new UnityException("[BattlePassAISubController].Purchase null battlePassId");
			}
			
			var battlePassSeasonData = BattlePassSeasonData.GetById(context.game.battlePassManager.battlePassId);

			if(battlePassSeasonData == null)
			{
				throw new UnityException($"[BattlePassAISubController].Purchase invalid seasonData: {context.game.battlePassManager.battlePassId}");
			}

			var nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();

			if(IsActive(battlePassSeasonData) == false)
			{
				SkyDebug.Log($"[BattlePassAISubController].Purchase Season is not active: {context.game.battlePassManager.battlePassId} " +
				             $"nowUnix: {nowUnix} startAt: {battlePassSeasonData.startAt} endAt: {battlePassSeasonData.endAt}");
				
				throw new UnityException($"[BattlePassAISubController].Purchase season is not active");
			}
			
			// Any premium level above zero, whether basic or elite, blocks a second purchase.
			if(context.game.battlePassManager.GetPremiumLvl(true) > 0)
			{
				SkyDebug.Log($"[BattlePassAISubController].Purchase Already Purchased: {context.game.battlePassManager.GetPremiumLvl(true)} SeasonId: {context.game.battlePassManager.battlePassId}");

				throw new UnityException("[BattlePassAISubController].Purchase Already Purchased");
			}

			// Collects every non-empty product id of both price chests so that a pending receipt
			// for either pass can be caught.
			var eliteProductIdSet = new HashSet<string>();
			if(string.IsNullOrEmpty(battlePassSeasonData.priceLow.prop1) == false)
			{
				eliteProductIdSet.Add(battlePassSeasonData.priceLow.prop1);
			}
			if(string.IsNullOrEmpty(battlePassSeasonData.priceLow.prop2) == false)
			{
				eliteProductIdSet.Add(battlePassSeasonData.priceLow.prop2);
			}
			if(string.IsNullOrEmpty(battlePassSeasonData.priceLow.prop3) == false)
			{
				eliteProductIdSet.Add(battlePassSeasonData.priceLow.prop3);
			}
			if(string.IsNullOrEmpty(battlePassSeasonData.priceHigh.prop1) == false)
			{
				eliteProductIdSet.Add(battlePassSeasonData.priceHigh.prop1);
			}
			if(string.IsNullOrEmpty(battlePassSeasonData.priceHigh.prop2) == false)
			{
				eliteProductIdSet.Add(battlePassSeasonData.priceHigh.prop2);
			}
			if(string.IsNullOrEmpty(battlePassSeasonData.priceHigh.prop3) == false)
			{
				eliteProductIdSet.Add(battlePassSeasonData.priceHigh.prop3);
			}
			
			// A confirmed id still listed here has been paid for but not yet applied by
			// GeneralStorePurchaseComplete, so buying again would double-charge.
			foreach(var confirmedProductId in context.game.generalStoreManager.confirmedProductIds)
			{
				if(eliteProductIdSet.Contains(confirmedProductId))
				{
					throw new UnityException("[BattlePassAISubController].Purchase Already Purchased And Needs To Process");
				}
			}
			
			var chest = battlePassSeasonData.priceLow;

			if(isElite)
			{
				chest = battlePassSeasonData.priceHigh;
			}
			
			string productId = null;
			
			// Each chest holds one product id per store: prop2 on Android, prop3 on China builds,
			// otherwise prop1. Android is checked first, so it wins over the China check.
			if (Application.platform == RuntimePlatform.Android)
			{
				productId = chest.prop2;
			}
			else if (BundleVersionSubManager.IsChinaBuild())
			{
				productId = chest.prop3;
			}
			else
			{
				productId = chest.prop1;
			}
			
			MetaManager.instance.GetSubManager<SkyStoreSubManager>().Purchase(productId,
				generalStorePurchaseResult =>
				{
					// An empty or null error string means the store call succeeded; only then is
					// the server's copy of resources and store state taken over.
					var success = string.IsNullOrEmpty(generalStorePurchaseResult.error);
					
					if(success)
					{
						context.game.CopyFromResourceManager(
							generalStorePurchaseResult.postResourceManager, 
							"IAP_PURCHASE");
						context.game.CopyFromGeneralStoreManager(generalStorePurchaseResult.postGeneralStoreManager);
					}

					// OnServerPurchaseComplete runs even after a failed purchase, and what it
					// returns replaces the result's rewards before the done event is raised.
					generalStorePurchaseResult.rewards = context.ai.OnServerPurchaseComplete(false)
						.ToArray();
					
					// The purchase-done event is raised only after the ceremony closes on success,
					// or at once on failure.
					OpenUnlockCeremonyIfPurchaseIsSuccess(context, isElite, success, () =>
					{
						context.game.ModelEventGeneralStorePurchaseDone?.Invoke(
							EventDataPool.instance.GetModelEventGeneralStorePurchaseDoneData(
								context.game.battlePassManager.battlePassId,
								generalStorePurchaseResult));
						
					});
				});
		}

		/// <summary>
		/// Applies confirmed store receipts that belong to the current season's passes and returns
		/// the elite bonus chests it granted. It returns null when there is no valid active season,
		/// and an empty list when nothing elite was found.
		/// </summary>
		public static List<Chest> GeneralStorePurchaseComplete(this BattlePassAISubController subController, GameLogicContext context, bool isRestoring)
		{
			subController.OnUpdateFourFPS();
	
			if(context.game.battlePassManager.battlePassId == null)
			{
				return null;
			}
			
			var battlePassSeasonData = BattlePassSeasonData.GetById(context.game.battlePassManager.battlePassId);

			if(battlePassSeasonData == null)
			{
				return null;
			}

			if(IsActive(battlePassSeasonData) == false)
			{
				return null;
			}
			
			// lvl 1
			var productIdSet1 = new HashSet<string>
			{
				battlePassSeasonData.priceLow.prop1,
				battlePassSeasonData.priceLow.prop2,
				battlePassSeasonData.priceLow.prop3,
			};
			// lvl 2
			var productIdSet2 = new HashSet<string>
			{
				battlePassSeasonData.priceHigh.prop1,
				battlePassSeasonData.priceHigh.prop2,
				battlePassSeasonData.priceHigh.prop3,
			};

			var generalStoreManager = context.game.generalStoreManager;

			
			var eliteBonusesClaimed = new List<Chest>();
			
			// The index moves forward only when an entry is kept; a removed entry shifts the next
			// one into slot i, so no entry is skipped.
			for(int i = 0; i < generalStoreManager.confirmedProductIds.Count;)
			{
				var productId = generalStoreManager.confirmedProductIds[i];
			
				// high priority check the elite pass
				if(productIdSet2.Contains(productId))
				{
					// Elite sets level 2 outright and is checked first, so an id listed in both
					// chests counts as elite.
					context.game.battlePassManager.premiumLvl = 2;
					context.game.battlePassManager.isEliteClaimed = true;
					
					foreach(var eliteBonus in battlePassSeasonData.elitePassBonus)
					{
						// Only non-perk bonuses are granted and returned here.
						if(eliteBonus.specType.IsPerk() == false)
						{
							// A null context is passed when restoring, which changes the context
							// label the grant receives.
							context.game.GrantLoot(eliteBonus, fromContext: isRestoring ? null : "BattlePassElite");
							
							eliteBonusesClaimed.Add(eliteBonus);
						}
					}

					generalStoreManager.confirmedProductIds.RemoveAt(i);
				}
				else if(productIdSet1.Contains(productId))
				{
					// Basic purchase raises the level to at least 1 without lowering an existing
					// elite level of 2.
					context.game.battlePassManager.premiumLvl = Mathf.Max(
						context.game.battlePassManager.GetPremiumLvl(true),
						1);

					generalStoreManager.confirmedProductIds.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}

			return eliteBonusesClaimed;
		}
		/// <summary>
		/// Buys the next tier with the season's tier cost by adding just enough points to reach
		/// that tier's requirement.
		/// </summary>
		public static void UnlockTierWithGems(this BattlePassAISubController subController, 
			GameLogicContext context, 
			int tierIndex)
		{
			var battlePassSeasonData = BattlePassSeasonData.GetById(context.game.battlePassManager.battlePassId);
			if(battlePassSeasonData == null)
			{
				throw new UnityException("[BattlePassAISubControllerExt].UnlockTierWithGems Invalid battlePassId: " + context.game.battlePassManager.battlePassId);
			}
			

			if(IsActive(battlePassSeasonData) == false)
			{
				throw new UnityException("[BattlePassAISubControllerExt].UnlockTierWithGems BattlePass season not active: " + context.game.battlePassManager.battlePassId);
			}
			
			var currentUnlockedTierIndex = 
				battlePassSeasonData.GetRewardIndexByPoints(context.game.battlePassManager.GetBattlePassPoints(true));
			
			if(tierIndex >= battlePassSeasonData.rewardTiers.Length)
			{
				throw new UnityException($"[BattlePassAISubControllerExt].UnlockTierWithGems Already at Max Tier: {currentUnlockedTierIndex} vs {battlePassSeasonData.rewardTiers.Length}");
			}

			// Only the tier right after the current one may be bought; with the current index at
			// 2, only tierIndex 3 passes.
			if(tierIndex != currentUnlockedTierIndex + 1)
			{
				throw new UnityException($"[BattlePassAISubControllerExt].UnlockTierWithGems Should always be unlocking next tier: {currentUnlockedTierIndex} vs {tierIndex}");
			}

			// is able to use resources to purchase

			if(context.game.IsHaveEnough(battlePassSeasonData.tierUnlockCost) == false)
			{
				throw new UnityException($"[BattlePassAISubControllerExt].UnlockTierWithGems insufficient Resources: {battlePassSeasonData.tierUnlockCost}");
			}

			context.game.ConsumeCost(battlePassSeasonData.tierUnlockCost);

			// For example, tier 3 requiring 300 points with 240 held adds 60 points, landing
			// exactly on the threshold.
			var pointsGap = battlePassSeasonData.rewardTiers[tierIndex].req - context.game.battlePassManager.GetBattlePassPoints(true);

			context.game.ModifyBattlePassPoints(pointsGap, "BattlePassUnlockTier");
		}
		
		/// <summary>
		/// Claims one tier's free or premium reward in strict order. The claim counter advances
		/// right away, while the loot itself is granted when its animation finishes.
		/// </summary>
		public static void ClaimTierRewards(this BattlePassAISubController subController, 
			GameLogicContext context, 
			int tierIndex,
			bool isPremium)
		{
			var battlePassSeasonData = BattlePassSeasonData.GetById(context.game.battlePassManager.battlePassId);
			if(battlePassSeasonData == null)
			{
				throw new UnityException("[BattlePassAISubControllerExt].ClaimTierRewards Invalid battlePassId: " + context.game.battlePassManager.battlePassId);
			}
			

			if(IsActive(battlePassSeasonData) == false)
			{
				throw new UnityException("[BattlePassAISubControllerExt].ClaimTierRewards BattlePass season not active: " + context.game.battlePassManager.battlePassId);
			}

			var battlePassIndex =
				battlePassSeasonData.GetRewardIndexByPoints(context.game.battlePassManager.GetBattlePassPoints(true));

			// The tier must already be reached by points, so tiers above the current index are
			// refused.
			if(battlePassIndex < tierIndex)
			{
				throw new UnityException($"[BattlePassAISubControllerExt].ClaimTierRewards Insufficient BattlePassPoints: {context.game.battlePassManager.GetBattlePassPoints(true)} for Tier: {tierIndex}");
			}
			
			var claimIndex = context.game.battlePassManager.GetFreeClaimed(true);

			if(isPremium)
			{
				claimIndex = context.game.battlePassManager.GetPremClaimed(true);
			}

			// Claims go one by one per track: a claimed index of 1 allows only tier 2 next.
			if(tierIndex != claimIndex + 1)
			{
				throw new UnityException("[BattlePassAISubControllerExt].ClaimTierRewards must claim the previous " +
				                         "tier first: " + claimIndex + " vs " + tierIndex);
			}

			if(tierIndex >= battlePassSeasonData.rewardTiers.Length)
			{
				throw new UnityException("[BattlePassAISubControllerExt].ClaimTierRewards tierIndex > rewardTiers: " + tierIndex);
			}

			var reward = battlePassSeasonData.rewardTiers[tierIndex].freeItem;

			if(isPremium)
			{
				reward = battlePassSeasonData.rewardTiers[tierIndex].premItem;
			}
			
			var lootGainSubView = context.view.GetSubView<LootGainSubView>();

			// Items that support fly-up use that animation, and other items use the standard loot
			// view; both grant in their completion callback.
			if(lootGainSubView.IsSupportFlyUpLootGain(reward))
			{
				// grant the loots after the lootGainFlyup's done			
				lootGainSubView.PlayFlyUpLootGain(context.view,
					reward,
					flyupOptions: new LootGainSubView.FlyupOptions(
						initialFlyDirection: null,
						customInitialPosition: null,
						onTargetReachedCallback: null,
						lootGainHandledByView: false,
						isLaterGrant: false,
						overlayText: null),
					onCompleteCB: () =>
					{
						context.game.GrantLoot(reward, fromContext: "BattlePass");
					});
			}
			else
			{
				lootGainSubView.PlayLootGain(
					context.game, 
					context.view, 
					reward, null, default, true, default,
					onDone: () =>
					{
						context.game.GrantLoot(reward, fromContext: "BattlePass");

					});
			}
			
			// The counter is advanced before the deferred grant runs, so a second call in the
			// meantime already expects the following tier.
			if(isPremium)
			{
				context.game.battlePassManager.premClaimed = context.game.battlePassManager.GetPremClaimed(true) + 1;
			}
			else
			{
				context.game.battlePassManager.freeClaimed = context.game.battlePassManager.GetFreeClaimed(true) + 1;
			}
			
			context.game.ModelEventBattlePassTierRewardsClaimed?.Invoke(
				EventDataPool.instance.GetModelEventBattlePassTierRewardsClaimedData(tierIndex, isPremium));
		}

		/// <summary>
		/// True only for a known, ended season where the free track, or the premium track when a
		/// premium level is held, has claimed fewer tiers than the points reached.
		/// </summary>
		public static bool IsHaveExpiredBattlePassRewardsToClaim(CoreGame game)
		{
			var battlePassSeasonData = BattlePassSeasonData.GetById(game.battlePassManager.battlePassId);
			
			if(battlePassSeasonData == null)
			{
				return false;
			}
			
			if(battlePassSeasonData.IsActive())
			{
				return false;
			}

			var battlePassPoints = game.battlePassManager.GetBattlePassPoints(false);
			var rewardIndex = battlePassSeasonData.GetRewardIndexByPoints(battlePassPoints);
			
			// check free rewards
			if(game.battlePassManager.GetFreeClaimed(false) < rewardIndex)
			{
				return true;
			}
			
			// check premium rewards
			if(game.battlePassManager.GetPremiumLvl(false) > 0 && 
				game.battlePassManager.GetPremClaimed(false) < rewardIndex)
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Lists every unclaimed reward of the ended season from the tier after each track's
		/// claimed index up to the reached index. For example, with reward index 4, free claimed 1,
		/// and premium held with nothing claimed (-1), it returns free tiers 2 to 4 and premium
		/// tiers 0 to 4.
		/// </summary>
		public static List<Chest> GetExpiredBattlePassRewardsToClaim(CoreGame game)
		{
			if(IsHaveExpiredBattlePassRewardsToClaim(game) == false)
			{
				return null;
			}
			
			var chests = new List<Chest>();
			
			var battlePassSeasonData = BattlePassSeasonData.GetById(game.battlePassManager.battlePassId);
			
			var battlePassPoints = game.battlePassManager.GetBattlePassPoints(false);
			var rewardIndex = battlePassSeasonData.GetRewardIndexByPoints(battlePassPoints);


			// add non-claimed free rewards onto the list
			for(int i = game.battlePassManager.GetFreeClaimed(false) + 1; i <= rewardIndex; i++)
			{
				chests.Add(battlePassSeasonData.rewardTiers[i].freeItem);
			}

			if(game.battlePassManager.GetPremiumLvl(false) > 0)
			{
				// add non-claimed premium rewards onto the list
				for(int i = game.battlePassManager.GetPremClaimed(false) + 1; i <= rewardIndex; i++)
				{
					chests.Add(battlePassSeasonData.rewardTiers[i].premItem);
				}
			}

			return chests;
		}

		
		/// <summary>
		/// On success, opens the unlock ceremony overlay and runs doneCallback once it closes.
		/// Otherwise it runs doneCallback at once.
		/// </summary>
		private static void OpenUnlockCeremonyIfPurchaseIsSuccess(GameLogicContext context, bool isElite, bool isSuccess, Action doneCallback)  
		{
			if(isSuccess)
			{
				var prefab = new SkyAssetPrefab(AssetLoadType.WebEncrypted, 
					"shared/ceremonies/prefabs", 
					"UnlockCeremony_BattlePass");
			
				// The overlay must be initialized and given its close callback before Open so the
				// callback fires when the player closes it.
				var unlockCeremonyOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<BattlePassUnlockCeremony>(prefab);
			
				unlockCeremonyOverlay.Initialize(context.game, context.view, isElite);
				
				unlockCeremonyOverlay.AppendOnCloseOneTimeCallback(doneCallback);
			
				unlockCeremonyOverlay.Open();
			}
			else
			{
				doneCallback?.Invoke();
			}
		}
	}
}
