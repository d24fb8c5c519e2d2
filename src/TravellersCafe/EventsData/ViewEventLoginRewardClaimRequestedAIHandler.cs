/*
 * Grants the next login reward in sequence when the view asks to claim one. The request must name
 * the current login reward set and exactly the index after the last claimed one. The item at that
 * index is then granted as loot and recorded as claimed. Each failed check logs details and then
 * an error, and returns without granting anything.
 */
using System;



using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

using Miraren.UI;

using I2.Loc;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventLoginRewardClaimRequestedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var eventData = (ViewEventLoginRewardClaimRequestedData)myEventData;
			global::SkyDebug.Log($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} Claim Login Reward [{eventData.loginRewardId}] index {eventData.rewardIndex}");

			string curLoginRewardId = context.game.GetLoginRewardId();
			var curLoginRewardData = LoginRewardData.GetById(curLoginRewardId);
			if (curLoginRewardData == null)
			{
				global::SkyDebug.Log($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} data not found " + curLoginRewardId);
				global::SkyDebug.LogError($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} Invalid LoginRewardId");
				return;
			}

			// A claim for any login reward set other than the current one is rejected.
			if (curLoginRewardId != eventData.loginRewardId)
			{
				global::SkyDebug.Log($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} curLoginRewardId: {curLoginRewardId} passedIn: {eventData.loginRewardId}");
				global::SkyDebug.LogError($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} LoginRewardId Mismatch");
				return;
			}

			LoginReward curLoginRewardSave = context.game.GetLoginReward(curLoginRewardId);
			// With no save entry the claimed index stays at -1, so the first claimable index is 0.
			int curLoginRewardSaveIndex = -1;
			if (curLoginRewardSave != null)
			{
				curLoginRewardSaveIndex = curLoginRewardSave.claimedIndex;
			}

			// Example: a claimedIndex of 2 means indexes 0 to 2 are taken, so only a request for 3
			// passes; a repeat of 2 or a skip to 4 is rejected.
			if (eventData.rewardIndex != curLoginRewardSaveIndex + 1)
			{
				global::SkyDebug.Log($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} passedInRewardIndex: {eventData.rewardIndex} expected: {curLoginRewardSaveIndex + 1}");
				global::SkyDebug.LogError($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} LoginRewardIndex Mismatch");
				return;
			}

			int actualRewardIndex = curLoginRewardSaveIndex + 1;
			// The index is also bounded by the items array, so a claim past the last entry, or on
			// a set with null items, returns here instead of throwing.
			if (curLoginRewardData.items == null || actualRewardIndex < 0 || actualRewardIndex >= curLoginRewardData.items.Length)
			{
				global::SkyDebug.Log($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} Items: {curLoginRewardData.items} RewardIndex: {actualRewardIndex}");
				global::SkyDebug.LogError($"[{nameof(ViewEventLoginRewardClaimRequestedAIHandler)}].{nameof(ExecuteInternal)} Login Reward Index Out Of Range");
				return;
			}

			var reward = curLoginRewardData.items[actualRewardIndex].reward;
			// Loot is granted before the claim is saved, and both happen only after every check
			// has passed.
			context.game.GrantLoot(reward, null, null, false, "LoginReward");
			context.game.SetClaimLoginReward(curLoginRewardId, actualRewardIndex);
		}
	}
}
