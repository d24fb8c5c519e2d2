/*
 * Game-logic routines called from the AI layer: a 10 FPS tick that advances room time, refreshes
 * the acorn and flour tip caches and, about once a second, pushes the star count to the asset
 * bundle manager; guided task upkeep; bread baking; and pet creation. A tip total is kept in two
 * places, the decor slot's data store and the game's tips cache, and grows by whole minutes
 * elapsed since the slot's lastActivateAt. Baking pays with one bake ad or with flour scaled by
 * the bake count, and each bread raises the lifetime bake stat that sets heart caps for the first
 * three breads.
 */
using System.Collections.Generic;

using Miraren.AssetBundle;
using Miraren.BattlePop.GameStateManagement;
using Miraren.Numeric;
using Miraren.Loot;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;

using Pathfinding;
using Chest = LootData.Chest;

using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.AI
{
	public static class CoreGameAIExtension
	{
		/// <summary>
		/// Shared countdown in seconds; each reset picks a random 0.8 to 1.2 s, so the slower work
		/// runs roughly once per second.
		/// </summary>
		static float next1FPSUpdateAt;
		public static void Update10FPS(GameLogicContext context, float deltaTime)
		{
			// If the scene has been fully loaded then update game time
			if (GameStateManager.instance != null && !GameStateManager.instance.isLoading)
			{
				context.game.atCurRoomSec += deltaTime;
			}

			UpdateTipsCache(context.game, SpecType.ACORNS);
			UpdateTipsCache(context.game, SpecType.FLOUR);

			next1FPSUpdateAt -= deltaTime;
			if (next1FPSUpdateAt <= 0)
			{
				next1FPSUpdateAt = UnityEngine.Random.Range(0.8f, 1.2f);

				// Update Asset Bundle stars
				MetaManager.instance.GetSubManager<SkyAssetBundleDownloadSubManager>().cachedStars = context.game.CountPerkValue(SpecType.STARS).RoundToInt();
			}
		}

		/// <summary>
		/// Zeroes both copies of a tip total, the decor slot's stored value and the game's cached
		/// chest; lastActivateAt is left as is, so accumulation resumes from the same minute
		/// boundary.
		/// </summary>
		public static void ClearTipsCache(CoreGame game, SpecType specType)
		{
			string decorSlotId = specType.GetTipsDecorSlotIdBySpecType();
			DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
			string dataKey = specType.GetDataKeyTipsCache();
			decorSlot.SetDataStoreValue(dataKey, 0L);
			game.SetTipsCache(decorSlotId, new Chest(specType, 0));
		}


		public static void UpdateTipsCache(CoreGame game, SpecType specType)
		{
			// Tip system is unlocked by tutorial, meaning later in the game, tips should be caught up to where we are
			if (!game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId))
			{
				return;
			}

			string decorSlotId = specType.GetTipsDecorSlotIdBySpecType();
			long incrementAmount = 0;
			long maxAmount = 0;
			string dataKey = specType.GetDataKeyTipsCache();
			// The increment per whole elapsed minute and the cap both come from perk values
			// rounded to whole numbers.
			if (specType == SpecType.ACORNS)
			{
				incrementAmount = game.CountPerkValue(SpecType.INCREASE_ACORNS_PER_SEC).RoundToLong();
				maxAmount = game.CountPerkValue(SpecType.INCREASE_ACORNS_MAX_REDEEM).RoundToLong();
			}
			else if (specType == SpecType.FLOUR)
			{
				incrementAmount = game.CountPerkValue(SpecType.INCREASE_FLOUR_PER_SEC).RoundToLong();
				maxAmount = game.CountPerkValue(SpecType.INCREASE_FLOUR_MAX_REDEEM).RoundToLong();
			}
			else
			{
				throw new UnityException("[CoreGameAIExtension].UpdateTipsCache expected either acorn or flour: " + specType);
			}

			DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
			long accumulatedAmount = decorSlot.GetDataStoreValue(dataKey, 0L);
			TimeSpan diff = ServerTimeSubManager.serverTimeUtc - decorSlot.lastActivateAt;
			// Only whole minutes count: e.g. 150 seconds since lastActivateAt gives 2.5, floored
			// to 2, so with an increment of 5 the total grows by 10.
			SkyNum numMinutes = diff.TotalSeconds / (SkyNum)60d;
			int numMinutes_int = numMinutes.FloorToInt();
			long accumulationTick = numMinutes_int * incrementAmount;
			accumulatedAmount += accumulationTick;
			// Clamped to the cap, e.g. stored 95 plus a tick of 10 with a cap of 100 gives 100.
			if (accumulatedAmount >= maxAmount)
			{
				accumulatedAmount = maxAmount;
			}

			// With no unlocked decor in the slot the total is forced to zero, but the value and
			// timestamp are still written below, so nothing builds up while nothing is built.
			if (decorSlot.CountNumPlayerDecorsUnlocked() <= 0)
			{
				// Don't give anything if there are no decors built: should be default situation for new players
				accumulatedAmount = 0;
			}

			decorSlot.SetDataStoreValue(dataKey, accumulatedAmount);
			// Advances the timestamp by exactly the minutes credited, so the spare 30 seconds in
			// the 150-second example carry into the next tick rather than being dropped.
			decorSlot.lastActivateAt = decorSlot.lastActivateAt.AddMinutes((double)numMinutes_int);
			game.SetTipsCache(decorSlotId, new Chest(specType, accumulatedAmount));
		}

		public static void Update10FPSGuidedTask(GameLogicContext context)
		{
			// Update the current guided task if there is one, otherwise generate a new one
			if (context.game.questManager.guidedTask != null)
			{
				GuidedTaskController.GetGuidedTaskController(
					context.game.questManager.guidedTask).OnUpdate10FPS(context.game.questManager.guidedTask, context);
				return;
			}

			GenerateAndSetNewGuidedTask(context);
		}

		public static void GenerateAndSetNewGuidedTask(GameLogicContext context)
		{
			GuidedTaskGenerator guidedTaskGenerator = new GuidedTaskGenerator(context.game);
			((CoreGameAISubController)context.ai.GetSubController<StoryBeatAISubController>()).OnUpdateFourFPS();
			GuidedTask guidedTask = guidedTaskGenerator.GenerateGuidedTask();

			context.game.SetGuidedTask(guidedTask);
		}

		public static GuidedTask GetRecommendedDecorBuild(GameLogicContext context)
		{
			GuidedTaskGenerator generator = new GuidedTaskGenerator(context.game);
			generator.GenerateGuidedTaskBuildDecor(out GuidedTask task, out int _);
			return task;
		}

		public static AIDispatchWander GetAIDispatchWanderByRoomTemplateId(AIDispatchCoreGame aiDispatchCoreGame, string roomTemplateId)
		{
			foreach (AIDispatchWander aiDispatchWander in aiDispatchCoreGame.aiDispatchWander.GetAllDispatcherChildren())
			{
				if (aiDispatchWander.roomTemplateId == roomTemplateId)
				{
					return aiDispatchWander;
				}
			}

			return null;
		}

		public static long GetMaxBakeTimes(CoreGame game)
		{
			// One bake is always allowed, and the unlock perk adds more, e.g. a perk value of 2
			// allows 3 bakes at once.
			return 1 + game.CountPerkValue(SpecType.PERK_BAKE_MULTIPLE_TIMES_UNLOCK).RoundToLong();
		}

		public static int CalcNumTimesToBake(CoreGame game)
		{
			long flourCost = (game.GetBakeCost()).dropCount.RoundToLong();
			long totalFlourResources = game.GetResourceCount(SpecType.FLOUR);
			long numAffordToBake = totalFlourResources / flourCost;
			long maxNumToBakeAtOnce = GetMaxBakeTimes(game);
			// Integer division floors what flour affords, and the smaller of that and the perk cap
			// wins: 250 flour at a cost of 100 affords 2, so with a cap of 3 the result is 2.
			long numToBake = maxNumToBakeAtOnce < numAffordToBake ? maxNumToBakeAtOnce : numAffordToBake;

			return (int)numToBake;
		}

		public static Bread[] BakeBread(GameLogicContext context, bool isWatchAd)
		{
			int numTimes = CalcNumTimesToBake(context.game);

			// consume resource
			if (isWatchAd)
			{
				if (context.game.GetNumWatchAdsToBake() <= 0)
				{
					throw new UnityException("[CoreGame].Bake Watch Ad to bake has no bake ads");
				}

				context.game.ConsumeAdToBake();
				numTimes = 1; // force 1, no multiple bakes on ads;
			}
			else
			{
				if (!context.game.IsCanBake())
				{
					throw new UnityException("[CoreGame].Bake but cannot bake!");
				}

				Chest bakeCost = context.game.GetBakeCost();
				// A new Chest is built from the bake cost before its count is multiplied, so the
				// scaling acts on that new object; e.g. a cost of 100 with 2 bakes consumes 200.
				bakeCost = new Chest(bakeCost);
				bakeCost.dropCount = bakeCost.dropCount * numTimes;

				context.game.ConsumeCost(bakeCost);
			}

			// cal breads
			SkyNum flourBonus = context.game.CountPerkValue(SpecType.FLOUR_BONUS);
			List<Bread> breadList = new List<Bread>();
			for (int i = 0; i < numTimes; i++)
			{
				// Tutorial star check hack
				Bread bread = null;
				int maxHeart = -1;
				// The first three breads ever baked get fixed heart caps of 3, 2 and 6, chosen by
				// the lifetime bake count. Any later count leaves maxHeart at -1, so the bread
				// comes from BreadGenerator.
				switch (context.game.playerStatsManager.GetStats(PlayStats.TOTAL_BREADS_BAKED))
				{
					case 0:
						maxHeart = 3;
						break;
					case 1:
						maxHeart = 2;
						break;
					case 2:
						maxHeart = 6;
						break;
				}

				if (maxHeart > 0)
				{
					List<BreadData> sortedBreadList = BreadData.GetAllBreadSortedByHearts();
					// Walks the heart-sorted list from its end and takes the first bread whose
					// hearts fit the cap; if none fits, bread stays null and the generator is
					// used.
					for (int j = sortedBreadList.Count - 1; j >= 0; j--)
					{
						BreadData breadData = sortedBreadList[j];
						if (breadData.numHearts <= maxHeart)
						{
							bread = new Bread() { breadId = breadData.templateId, bonus = 0 };
							break;
						}
					}
				}

				if (bread == null)
				{
					bread = BreadGenerator.Generate(context, flourBonus);
				}
				// End of Tutorial star check

				context.game.AddBread(bread);
				// The stat rises per bread, so within one multi-bake the next loop pass already
				// sees the new count.
				context.game.ModifyPlayStats(PlayStats.TOTAL_BREADS_BAKED, 1L);
				breadList.Add(bread);
			}

			return breadList.ToArray();
		}

		public static long CreatePet(GameLogicContext context, string petId)
		{
			PetUnitData petData = PetUnitData.GetById(petId);
			if (petData == null)
			{
				throw new UnityException("[CoreGameAI].CreateNewPet Not petUnitData: " + petId);
			}

			string roomTemplateId = petData.roomId;
			// The pet's room comes from its data. The unit enters that room, then is placed at a
			// random eligible node of that room's wander dispatcher, converted from world to room
			// space.
			Room room = context.game.GetRoomByTemplateId(roomTemplateId);
			Unit newUnit = context.game.unitsManager.Create(petData.templateId);
			room.UnitEnterRoom(newUnit);

			// random node
			GridNode aiDispatchGridNode = CoreGameAIExtension.GetAIDispatchWanderByRoomTemplateId(context.ai.aiCoreGame, roomTemplateId)
			.GetRandomEligibleNode(context.view, context.game);
			RoomView roomView = context.view.GetRoomViewByRoomId(roomTemplateId);
			newUnit.UpdatePos(roomView.WorldToRoomPosition((Vector2)(Vector3)aiDispatchGridNode.position));

			AIUnit mainAiUnit = new AIUnit(newUnit);
			// The new AI unit is indexed by instance id before the pet dispatcher accepts it; the
			// returned id lets callers find it again.
			context.ai.unitInstanceToAiUnit.Add(newUnit.instanceId, mainAiUnit);
			context.ai.aiPets.AcceptUnit(context, mainAiUnit);

			return newUnit.instanceId;
		}
	}
}
