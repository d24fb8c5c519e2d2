/*
 * Runs story-template units, one at a time, through a fixed sequence on the 10 FPS tick. A unit
 * with no actions waits until no overlay is open and tutorial input is unlocked for a continuous
 * second. It then gets a queue to fly in: start flying, move along a fake two-point world path to
 * a crop floor spot, stop flying, then the story action. When that story action is the completed
 * last action, the unit is given a queue to fly up and away and exit, and it is dropped from this
 * dispatcher at once. The closest-walkable-node lookup is borrowed from the pets dispatcher held
 * by the next dispatcher.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
	public class AIDispatchStoryUnit : AIDispatchGarden
	{
		/// <summary>
		/// Shared across units, which works because capacity is one; counts seconds of
		/// uninterrupted clear input.
		/// </summary>
		private float clearTimeSec = 0.0f;
		private const float CLEAR_DELAY_SEC = 1f;

		public const string DISPATCHER_ID = "AIDispatchStoryUnit";

		Func<UnityEngine.Vector2,GridNodeBase> GetClosestNode;

		public AIDispatchStoryUnit(AIDispatch next) : base(DISPATCHER_ID, next)
		{
			if (!(next is AIDispatchGarden))
				throw new UnityEngine.UnityException($"[{nameof(AIDispatchStoryUnit)}].Constructor expected next {nameof(AIDispatch)} to be {nameof(AIDispatchGarden)}");

			// The next dispatcher must be an AIDispatchCoreGarden; binding its pets dispatcher's
			// GetClosestNode reuses that dispatcher's walkable-node search and fallback list.
			AIDispatchPets dispatcher = (next as AIDispatchCoreGarden).aiDispatchPets;
			GetClosestNode = dispatcher.GetClosestNode;
		}
		
		private HashSet<long> pathingUnits = new HashSet<long>();
		
		public override bool IsCanAccept(LogicContext context, Unit unit)
		{
			return UnitTemplate.GetUnitById(unit.templateId) is StoryUnitTemplate;
		}

		public override bool IsMaxCapacity(LogicContext context)
		{
			// Capacity is one: full as soon as a single unit is held.
			return unitIds.Count > 0;
		}
		
		public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
		{
			if (!(context is GardenLogicContext))
				throw new UnityEngine.UnityException("[AIDispatchExit].OnUpdate10FPS currently only supports Garden Logic Context");

			GardenLogicContext locGarden = context as GardenLogicContext;
			// Update all units
			int updateUnitIndex = 0;
			while(updateUnitIndex < unitIds.Count)
			{
				long unitId = unitIds[updateUnitIndex];
				
				Unit unit = locGarden.Game.GetUnit(unitId); // Unit Id is not 100% consistent - should be same as instance Id

				if(unit == null)
				{
					unitIds.RemoveAt(updateUnitIndex);
					continue;
				}

				if (unit.ai.aiActions.Count <= 0)
				{
					// Story logic execution
					// Queue
					// Wait for untils some conditions completing
					// Play

					// NOTE: NFT Tutorial day doesn't click the elf directly atm. 
					// So wait input unlock before asking him to fly out. Otherwise it looks bad.

					TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
					// Any open overlay or locked tutorial input resets the timer, so the full
					// delay must pass with no interruption.
					if (ViewUIUtil.IsHaveOverlayOpen() || tutorialView.IsInputLocked())
					{
						clearTimeSec = 0f;
						updateUnitIndex++;
						continue;
					}
					
					// With deltaTime10FPS of 0.1, about ten clear ticks pass before the arrival
					// actions are queued.
					clearTimeSec += deltaTime10FPS;					
					if (clearTimeSec < CLEAR_DELAY_SEC)
					{
						updateUnitIndex++;
						continue;
					}

					GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;
					
					UnityEngine.Vector2 cropFloorPos = GetCropFloorPos(context);

					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStartFlying(-1, -1));

					// Create Fake Path/Move Action
					// NOTE: This needs to be a world path, since we need fake start points in the zoo world
					ABPath fakePath = ABPath.FakePath(
						new List<UnityEngine.Vector3>()
						{
							gardenView.RoomToWorldPosition(unit.pos), 
							gardenView.RoomToWorldPosition(cropFloorPos)
						});
					// Both endpoints are converted to world space for the fake path, while the
					// move action itself takes room positions.
					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(unit.pos, cropFloorPos, fakePath));

					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStopFlying(-1, 1));

					// Queued last, so the branch below can spot it as the final action once it
					// completes.
					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStory());
				}
				// if the last action is a completed story action
				else if(unit.ai.aiActions[unit.ai.aiActions.Count-1].isCompleted && 
						unit.ai.aiActions[unit.ai.aiActions.Count-1] is AIActionStory)
				{
					// Drops the finished arrival queue so the exit sequence starts fresh.
					unit.ai.ClearAIActions();
					
					GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;
					
					GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(locGarden.Game.gardenTemplateId);

					// Exiting
					CropFloorDef cropFloorDef = gardenTemplate.cropFloorDefs[gardenTemplate.cropFloorDefs.Length - 1];
					gardenView.GetPlacementPoint(cropFloorDef.GetStaffPlacementId(0));
					// Exit target is the first staff placement of the last crop floor def in room
					// space, shifted randomly by -1.5 to 1.5 in x and raised 5 in y, so the unit
					// flies up out of view.
					UnityEngine.Vector3 exitToPos = gardenView.GetPlacementPoint(cropFloorDef.defId, cropFloorDef.GetStaffPlacementId(0)).GetPositionInRoomSpace() + new UnityEngine.Vector3(locGarden.Game.rng.Range(-1.5f, 1.5f), 5f, 0f);

					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStartFlying(-1, -1));

					// Create Fake Path/Move Action
					// NOTE: This needs to be a world path, since we need fake start points in the zoo world
					ABPath fakePath2 = ABPath.FakePath(
						new List<UnityEngine.Vector3>()
						{
							gardenView.RoomToWorldPosition(unit.pos), 
							gardenView.RoomToWorldPosition(exitToPos)
						});
					// Clears the interpolator's current path before the new fake-path move is
					// queued.
					unit.ai.pathfindingInterpolator.SetPath(null);
					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(unit.pos, exitToPos, fakePath2));

					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStopFlying(-1, 0));

					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionExit());
					
					// RemoveAt shifts the next unit into this index, so the loop continues without
					// incrementing.
					this.unitIds.RemoveAt(updateUnitIndex);
					continue; // POSSIBLE ISSUE: If exit fails, just remove this
				}

				updateUnitIndex++;
			}
		}

		/// <summary>
		/// Uses the floor at template index 1 and returns whichever of the offset fly point or
		/// offset ladder point lies farther from the crop tip; on a tie the fly point wins.
		/// </summary>
		private UnityEngine.Vector2 GetCropFloorPos(LogicContext context)
		{
			GardenGame gardenGame = context.game as GardenGame;
			GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId);
			FloorDef cropFloorDef = gardenTemplate.GetFloorByIndex(1);
			Floor floor = gardenGame.floorManager.GetFloor(cropFloorDef.defId);
			
			GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;
			BaseRoomView targetFloorView = gardenView.GetFloorView(floor.floorId);

			UnityEngine.Vector3 pInit = targetFloorView.GetPlacementPoint("PlacementFly").ToPlacementSettings().roomPos + new UnityEngine.Vector3(-0.4f, 0.2f, 0f);
			UnityEngine.Vector3 p2 = targetFloorView.GetPlacementPoint("PlacementLadder").ToPlacementSettings().roomPos + new UnityEngine.Vector3(0.9f, 0.2f, 0f);
			UnityEngine.Vector3 p3 = targetFloorView.GetPlacementPoint(CropFloorDef.GetCropTipPlacementId()).ToPlacementSettings().roomPos;

			float dist3 = UnityEngine.Vector3.Distance(pInit, p3);
			float dist2 = UnityEngine.Vector3.Distance(p2, p3);
			return dist2 > dist3 ? p2 : pInit;
		}

		private UnityEngine.Vector2 GetRandomWaitPosInRoom(LogicContext context, UnityEngine.Vector2 startingRoomPos)
		{
			// X offset is 0.6 to 1.0 with an even chance of either side; y is a fixed 0.5
			// downward.
			float rngXPos = context.game.rng.Range(0.6f, 1.0f);
			if(context.game.rng.Range(0f,1f) <= 0.5f)
			{
				rngXPos *= -1f;
			}

			float rngYPos = -0.5f;
			UnityEngine.Vector2 offsetPos = startingRoomPos + new UnityEngine.Vector2(rngXPos, rngYPos);
			
			GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;
			UnityEngine.Vector3 worldSpaceWaitPos = gardenView.RoomToWorldPosition(offsetPos);

			// The spot is snapped to the nearest walkable grid node; any exception from the lookup
			// drops to the catch return.
			try
			{
				GridNodeBase waitGridNode = GetClosestNode(worldSpaceWaitPos);
				return gardenView.WorldToRoomPosition((UnityEngine.Vector3)waitGridNode.position);
			}
			catch // bad spot fails
			{
				return gardenView.WorldToRoomPosition(startingRoomPos);
			}
		}
	}
}
