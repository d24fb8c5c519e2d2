using System;
using System.Collections.Generic;
using UnityEngine;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using static ServerTimeSubManager;

namespace Miraren.TravellersCafe.AI
{
	public static class GuestManagerAIController
	{
		/// <summary>
		/// Reused scratch set shared by every call; contents are only valid right after a fill.
		/// </summary>
		static HashSet<int> availableGuestSet = new HashSet<int>();

		static void GetReadyToUnlockGuests_InPlace(GameLogicContext context, HashSet<int> targetSet, bool isAllowLimitedTimeGuests)
		{
			GuestsManager guestsManager = context.game.guestsManager;
			// Copy all unlocked units in
			targetSet.Clear();
			targetSet.UnionWith(guestsManager.readyToUnlockGuests);

			// Add unlocked but not summoned limited time guest to the set
			if (isAllowLimitedTimeGuests)
			{
				long currentTimestamp = serverTimeUtc.ToUnixTimeSeconds();
				foreach (KeyValuePair<string, long> pair in guestsManager.availableLimitedTimeGuests)
				{
					// Limited-time entries map template id to an expiry in Unix seconds; the
					// expiry second itself still counts.
					if (pair.Value >= currentTimestamp)
					{
						var unit = UnitData.GetUnitById(pair.Key);
						// Only adds limited-time guests that are not yet unlocked and not
						// currently in the café.
						if (!guestsManager.unlockedLimitedTimeGuests.Contains(unit.guestIndex) && context.game.GetUnitByTemplateId(unit.templateId) == null)
						{
							targetSet.Add(unit.guestIndex);
						}
					}
				}

				// Process bonus Live Event guest count
				if (context.game.liveEventManager.liveEventSeasonData != null &&
				    context.game.liveEventManager.liveEventSeasonData.IsActive())
				{
					SkyLiveEventController.GetControllerByEventType(context.game.liveEventManager.liveEventSeasonData.eventType)?.ModifyGuestSelectionSetInPlaceNew(context.game, targetSet);
				}
			}
		}

		static void GetUnlockedGuests_InPlace(GameLogicContext context, HashSet<int> targetSet, bool isAllowLimitedTimeGuests)
		{
			GuestsManager guestsManager = context.game.guestsManager;
			// Copy all unlocked units in
			targetSet.Clear();
			targetSet.UnionWith(guestsManager.unlockedGuests);

			// Add unlocked but not summoned limited time guest to the set
			if (isAllowLimitedTimeGuests)
			{
				long currentTimestamp = serverTimeUtc.ToUnixTimeSeconds();
				foreach (KeyValuePair<string, long> pair in guestsManager.availableLimitedTimeGuests)
				{
					if (pair.Value >= currentTimestamp)
					{
						UnitData unit = UnitData.GetUnitById(pair.Key);
						// Unlike the ready list, unlocked limited-time guests are added too, as
						// long as none is in the café.
						if (context.game.GetUnitByTemplateId(unit.templateId) == null)
						{
							targetSet.Add(unit.guestIndex);
						}
					}
				}

				// Process bonus Live Event guest count
				if (context.game.liveEventManager.liveEventSeasonData != null)
				{
					SkyLiveEventController.GetControllerByEventType(context.game.liveEventManager.liveEventSeasonData.eventType)?.ModifyGuestSelectionSetInPlaceUnlocked(context.game, targetSet);
				}
			}
		}

		public static string PickNextGuest(GameLogicContext context, bool isAllowLimitedTimeGuests)
		{

			GuestsManager guestsManager = context.game.guestsManager;

			GetReadyToUnlockGuests_InPlace(context, availableGuestSet, isAllowLimitedTimeGuests);
			string selectedGuestTemplateId = null;

			// Always introduce tutorial guests first
			if (guestsManager.numGuestsSummoned < CoreGameSettings.GetSettings().initialGuestList.Length)
			{
				// Tutorial guests are taken in list order by summon count; the modulo never wraps
				// because of the check above.
				selectedGuestTemplateId = CoreGameSettings.GetSettings().initialGuestList[guestsManager.numGuestsSummoned % CoreGameSettings.GetSettings().initialGuestList.Length];
			}
			else if (availableGuestSet.Count > 0)
			{
				// pick guests that unlocked but never been picked
				guestsManager.numToNextNewGuest--;
				if (guestsManager.numToNextNewGuest <= 0)
				{
					// Another ready-to-unlock guest is offered only every 4 to 6 summons, when
					// this counter runs out.
					guestsManager.numToNextNewGuest = context.game.Random.Range(4, 7);
					selectedGuestTemplateId = PickFromGuestsSet(guestsManager, availableGuestSet, context.game.Random);
				}
			}

			// If not selected, expand our search to all guests.
			if (selectedGuestTemplateId == null)
			{
				GetUnlockedGuests_InPlace(context, availableGuestSet, isAllowLimitedTimeGuests);
				// Falls back to every unlocked guest when no ready guest was chosen.
				selectedGuestTemplateId = PickFromGuestsSet(guestsManager, availableGuestSet, context.game.Random);
			}

			guestsManager.numGuestsSummoned++;

			return selectedGuestTemplateId;
		}

		static string PickFromGuestsSet(GuestsManager guestsManager, HashSet<int> guestsSet, RandomUtil.Generator random)
		{
			//Calculate weights for the guests in us.
			Dictionary<int, int> lastPickedDict = guestsManager.guestLastPicked;
			Dictionary<int, float> weights = new Dictionary<int, float>();

			// Example: 4 guests gives n = 1.25; a guest skipped 3 times weighs 0.1 + 1.25^3 - 1 ≈
			// 1.05, a just-picked one 0.1.
			int numGuests = (guestsSet.Count == 0) ? 1 : guestsSet.Count;
			float n = 1f + 1f / numGuests;
			float weightSum = 0;
			foreach (int index in guestsSet)
			{
				int lastPicked = 0; //n = 0 -- a value of 0 means unit hasn't been picked
				if (lastPickedDict.ContainsKey(index))
				{
					lastPicked = lastPickedDict[index];
				}

				//Subtract 1 so the growth term is 0 when lastPicked = 0
				float weight = 0.1f + (Mathf.Min(3.4028235e+37f, Mathf.Pow(n, lastPicked)) - 1);

				//If the guest is a Limited Time Guest
				UnitData unitData = UnitData.GetByGuestIndex(index);
				if (unitData is LimitedTimeGuestUnitData)
				{
					// Limited-time guests are three times as likely to be picked as a regular
					// guest with the same streak.
					weight *= 3.0f;
				}

				if (!weights.ContainsKey(index))
				{
					weights.Add(index, weight);
					weightSum += weight;
				}
			}

			//RNG and pick a guest
			float randomF = random.Range(0, weightSum);
			int pickedGuest = -1;
			foreach (KeyValuePair<int, float> pair in weights)
			{
				if (pair.Value <= 0) {
					continue;
				}

				randomF -= pair.Value;
				if (randomF <= 0)
				{
					pickedGuest = pair.Key;
					break;
				}
			}

			//Update lastPickedDict
			foreach (int i in guestsSet)
			{
				// Every guest in the set gets an entry; the pick resets to 0, others grow their
				// weight next time.
				if (!lastPickedDict.ContainsKey(i))
				{
					lastPickedDict.Add(i, 0);
				}
				if (i == pickedGuest)
				{
					lastPickedDict[i] = 0;
				}
				else
				{
					//Increment the value if we didn't pick this one
					lastPickedDict[i]++;
				}
			}

			// If the set is empty no guest is picked and this is called with -1.
			return UnitData.GetByGuestIndex(pickedGuest).templateId;
		}

		public static void OnUpdate1FPS(GameLogicContext context)
		{
			//OnceEverySecond tasks
			UpdateReadyGuestList(context);
			UpdateExpiredLimitedTimeList(context); // General logic for limited time guests that are not yet summoned.
		}

		static void UpdateReadyGuestList(GameLogicContext context)
		{
			GuestsManager gm = context.game.guestsManager;

			//Fetch guests and remove guests
			List<UnitData> unitsList = UnitData.GetAllUnitDatas();
			// The ready list is rebuilt from scratch each second from the current requirements.
			gm.ResetReadyToUnlockGuests();

			for (int i = 0; i < unitsList.Count; i++)
			{
				if (unitsList[i] is GuestUnitData)
				{
					var guestData = unitsList[i] as GuestUnitData;
					if (gm.IsUnlocked(guestData.guestIndex))
					{
						continue;
					}

					LootData.Chest[] requirements = guestData.unlockRequirements;
					bool isHaveEnough = true;
					if (requirements != null)
					{
						for (int j = 0; j < requirements.Length && isHaveEnough; j++)
						{
							LootData.Chest requirement = requirements[j];
							if (requirement.specType == SpecType.RECIPE)
							{ //Recipe doesn't get deducted and user doesn't need to have one.
								if (!context.game.IsRecipeUnlocked(requirement.dropType))
								{
									string req = null;
									if (!context.game.IsRecipeUnlockRequirementsMet(requirement.dropType, out req))
									{
										isHaveEnough = false;
									}
								}

								continue;
							}

							if (requirement.specType == SpecType.DECOR)
							{ //Decor doesn't get deducted and user doesn't need to have one.
								if (!context.game.IsDecorUnlocked(requirement.dropType))
								{
									isHaveEnough = false;
								}

								continue;
							}

							if (!context.game.IsHaveEnough(requirement))
							{
								isHaveEnough = false;
								break;
							}
						}
					}

					if (isHaveEnough)
					{
						gm.AddReadyToUnlockGuest(guestData.guestIndex);
					}
				}
			}
		}

		// Go through list and remove expired limited time guests.
		static void UpdateExpiredLimitedTimeList(GameLogicContext context)
		{
			// Only the first expired entry is removed per call, since the dictionary cannot change
			// while enumerated; more expired guests go on later seconds.
			long currentTimestamp = serverTimeUtc.ToUnixTimeSeconds();
			string guestToBeRemove = null;
			foreach (KeyValuePair<string, long> pair in context.game.guestsManager.availableLimitedTimeGuests)
			{
				if (pair.Value < currentTimestamp)
				{
					guestToBeRemove = pair.Key;
					break;
				}
			}

			if (string.IsNullOrEmpty(guestToBeRemove))
			{
				return;
			}

			// Now we find a expired limited time guest, remove it from undiscovered list.
			context.game.guestsManager.availableLimitedTimeGuests.Remove(guestToBeRemove);
			UnitData data = UnitData.GetUnitById(guestToBeRemove);
			if (data != null)
			{
				context.game.guestsManager.unlockedLimitedTimeGuests.Remove(data.guestIndex);
			}
		}
	}
}
