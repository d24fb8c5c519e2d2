using UnityEngine;


using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;

using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
	public static class BearAISubControllerExt
	{
		private const string MAMA_SEC_TILL_NEXT_HONEY_KEY = "MamaSecTillHoney";

		/// <summary>
		/// Seats Mama Bear at the first seat of the lounge's Mama Bear table, then runs the spawn
		/// check once.
		/// </summary>
		public static void FirstUpdate(BearAISubController subController, LogicContext context)
		{
			GardenLogicContext logicContext = context as GardenLogicContext;

			GardenView gardenView = logicContext.view.GetSubView<GardenSubView>().GardenView;
			PlacementTable table = gardenView.GetPlacementPoint("LoungeFloorDef", LoungeFloorDef.GetMamaBearTablePlacementId()) as PlacementTable;
			logicContext.Ai.CreateNewGuest("LoungeFloorDef", "MamaBear001GuestUnitTemplate", table.GetAllTableIds()[0].seatPlacementId, -1f, "AIDispatchMamaBear");

			//Run spawn at first.
			EnsureBearSpawn(subController, logicContext, true);
		}

		public static void OnUpdateFourFPS(BearAISubController subController, LogicContext context, float deltaTime)
		{
			OnUpdateFourFPS_GrantMamaBearHoney(context as GardenLogicContext, deltaTime);
			EnsureBearSpawn(subController, context as GardenLogicContext, false);
		}

		/// <summary>
		/// Grant Mama Bear Honey at each 4FPS update.
		/// </summary>
		private static void OnUpdateFourFPS_GrantMamaBearHoney(GardenLogicContext context, float deltaTime)
		{
			// The countdown is persisted, so it survives reloads; a missing value reads as 0, so
			// the first tick grants at once.
			float secondsUntilHoney = context.Game.persistVarsManager.GetVar<float>(MAMA_SEC_TILL_NEXT_HONEY_KEY, 0);
			secondsUntilHoney -= deltaTime;
			if (secondsUntilHoney > 0)
			{
				context.Game.persistVarsManager.SetVar(MAMA_SEC_TILL_NEXT_HONEY_KEY, secondsUntilHoney);
				//If the wait time didn't run out, then early quit
				return;
			}

			//Determine the max amount that will be allowed, cap at 5 minutes of honey
			IdleNum honeyPerMin = CalcHoneyPerMin(context.Game);
			// Stock is capped at 5 minutes of honey. With 60/min the cap is 300 and each grant
			// adds at most 10.
			IdleNum maxPossessionHoney = honeyPerMin * 5;
			//1min/6 -> allow adding 10 sec's honey.
			IdleNum minimumAddHoney = honeyPerMin / 6;
			IdleNum currentHoney = context.Game.GetResourceCount(SpecType.RawHoney);
			// Tops stock up by at most the 10-second amount without passing the cap. For example,
			// 295 of a 300 cap grants 5. If stock is already above the cap, the result is negative
			// and stock drops to the cap.
			IdleNum actualHoneyToGrant = (IdleNumUtil.Min(maxPossessionHoney, currentHoney + minimumAddHoney)) - currentHoney;
			context.Game.ModifyResourceCount(
				SpecType.RawHoney,
				actualHoneyToGrant,
				Miraren.Analytics.AnalyticsSource.MamaBearHoneyGrant);


			//Reset for next round
			context.Game.persistVarsManager.SetVar(MAMA_SEC_TILL_NEXT_HONEY_KEY, 10f);
		}


		/// <summary>
		/// Minimum honey per harvest: a tenth of a minute's honey, split over the unlocked floors.
		/// </summary>
		public static IdleNum CalcMinHoneyPerHarvest(GardenLogicContext context)
		{
			GardenGame game = context.Game;
			// Counts one less than the unlocked floors, never below 1. For example, 3 unlocked
			// floors gives a divisor of 2.
			int unlockedFloorNum = Mathf.Max(1, game.CalcNumFloorsUnlocked() - 1);
			// For example, 120 honey/min over 2 floors gives a minimum of 6 per harvest.
			return CalcHoneyPerMin(context.Game) / 10.0f / unlockedFloorNum;
		}

		/// <summary>
		/// Process the actual harvest value and return it, also update the cost.
		/// </summary>
		/// <returns></returns>
		public static IdleNum HarvestRawHoney(BearAISubController subController, LogicContext context)
		{
			//Assumption: Dialoged happened. Then collect honey.
			GardenLogicContext logicContext = context as GardenLogicContext;

			IdleNum honeyCount = logicContext.Game.GetResourceCount(SpecType.RawHoney);
			int unlockedFloorNum = Mathf.Max(1, logicContext.Game.CalcNumFloorsUnlocked() - 1);
			// Splits the whole stock evenly over the floors.
			IdleNum honeyPerHarvest = honeyCount / unlockedFloorNum;

			IdleNum minHoneyPerHarvest = CalcMinHoneyPerHarvest(logicContext);

			IdleNum actualHarvest = IdleNum.zero;
			// A small share is raised to the minimum, but never above what the player holds.
			if (honeyPerHarvest < minHoneyPerHarvest)
			{
				//If the amount harvest per floor is too small
				//Allow min of what player have or the min per harvest
				actualHarvest = IdleNumUtil.Min(honeyCount, minHoneyPerHarvest);
			}
			else
			{
				//Else (if the current strategy way more than min, use that amount)
				actualHarvest = honeyPerHarvest;
			}

			//And lastly anti rounding up, and minus cost.
			actualHarvest = IdleNumUtil.Min(honeyCount, IdleNumUtil.RoundBelow1K(actualHarvest));
			// The harvested amount is removed from stock, so the next harvest works from what is
			// left.
			logicContext.Game.ModifyResourceCount(
				SpecType.RawHoney,
				IdleNum.zero - actualHarvest,
				Miraren.Analytics.AnalyticsSource.CookHoney);

			return actualHarvest;
		}

		/// <summary>
		/// Calculate lounge floor "honey/min" assure and return it.
		/// </summary>
		public static IdleNum CalcHoneyPerMin(GardenGame game)
		{
			//60 * 1.15^(level)
			IdleNum baseBearRate = new IdleNum(60) * IdleNumUtil.Pow(new IdleNum(1.15), game.gardenLvl);
			//Bonus for chapter.
			int tutorialChapterIndex = game.playerStatsManager.GetPlayerStat(PlayerStat.ChapterCleared, 0);
			// The sub-chapter count comes from the current chapter, while the step multiplier is
			// the cleared-chapter stat.
			ChapterTemplate tutorialChapter = ChapterTemplate.GetChapterByIndex(game.playerStatsManager.GetPlayerStat(PlayerStat.CurrentChapter, 0));
			IdleNum chapterBonus = IdleNum.one;
			float bonusInterplotDelta = 1.0f;
			float bonusInterplotInterval = 0;
			if (tutorialChapterIndex == 0)
			{
				chapterBonus = new IdleNum(0.75);
			}
			else
			{
				// For example, 5 sub-chapters gives a step of 0.0625, and a cleared index of 2
				// gives a bonus of 0.875.
				bonusInterplotDelta = 0.25f / (tutorialChapter.GetNumSubChaps() - 1);
				bonusInterplotInterval = 0.75f - bonusInterplotDelta * 0;
				chapterBonus = new IdleNum(bonusInterplotDelta) * new IdleNum(tutorialChapterIndex) + new IdleNum(bonusInterplotInterval);
			}

			//.75-1 bonus linear interpolate from floor 1 to last.
			GardenTemplate temp = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
			// For example, 5 floors gives a step of 0.0625 and an offset of 0.6875, so 1 unlocked
			// floor gives 0.75 and 5 give 1.0.
			bonusInterplotDelta = 0.25f / (temp.GetNumFloors() - 1);
			bonusInterplotInterval = 0.75f - bonusInterplotDelta * 1;
			int floorUnlockedCount = game.CalcNumFloorsUnlocked();
			IdleNum floorBonus = new IdleNum(bonusInterplotDelta * floorUnlockedCount + bonusInterplotInterval);

			return baseBearRate * chapterBonus * floorBonus;
		}

		/// <summary>
		/// Brings the lounge's little bears until as many as it holds are in the garden or out in the
		/// yard: at the start on the lounge's sleep spots, later through the exit.
		/// </summary>
		public static void EnsureBearSpawn(BearAISubController subController, GardenLogicContext context, bool isSpawnInLounge)
		{
			LoungeFloorDef loungeFloorDef = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId).loungeFloorDef;
			for (int numBears = CoreGameExt.CountGuests(context.Game) + CoreGameExt.CountGuests(context.Ai.yardContext.Game); numBears < loungeFloorDef.maxLittleBears; numBears++)
			{
				string spawnPlacementId = isSpawnInLounge ? LoungeFloorDef.GetHibernatePlacementId(numBears) : LoungeFloorDef.GetExitPlacementId();
				context.Ai.CreateNewGuest("LoungeFloorDef", loungeFloorDef.littleBearId, spawnPlacementId, -1f, null);
			}
		}
	}
}
