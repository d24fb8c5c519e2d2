using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	/// Pets follow the owner found through the avatars, wander near them, and are sent to exit
	/// whenever no owner unit can be found.
	/// </summary>
	public class AIDispatchPets : AIDispatchGarden
	{
		public const string MY_DISPATCHER_ID = "AIDispatchPets";

		List<GridNodeBase> eligibleNodes = null;

		private HashSet<long> pathingUnits = new HashSet<long>();

		private const string KEY_OWNER_POS = "PET_OWNER_POS";

		private bool isInit;
		
		public AIDispatchPets(AIDispatch next) : base(MY_DISPATCHER_ID, next) { }

		public override bool IsCanAccept(LogicContext context, Unit unit)
		{
			if (unit == null)
			{
				return false;
			}

			// A null unit is rejected, so acceptance depends only on the unit's template being a
			// pet template.
			return UnitTemplate.GetUnitById(unit.templateId) is PetUnitTemplate;
		}

		public override bool IsMaxCapacity(LogicContext context)
		{
			// Never full, so every pet unit is accepted.
			return false;
		}

		public override void AcceptUnit(LogicContext context, Unit unit)
		{
			if (IsMaxCapacity(context) || !IsCanAccept(context, unit))
			{
				return;
			}

			// A unit coming back to this dispatcher no longer counts as pathing.
			if (pathingUnits.Contains(unit.instanceId))
			{
				pathingUnits.Remove(unit.instanceId);
			}

			base.AcceptUnit(context, unit);
		}

		private void Init(LogicContext context)
		{
			if (this.isInit)
			{
				return;
			}

			this.isInit = true;
			GardenLogicContext gardenLogicContext = context as GardenLogicContext;
			this.InitEligibleNodes(gardenLogicContext.View);
		}

		private void InitEligibleNodes(GardenGameView gardenGameView)
		{
			if (this.eligibleNodes != null)
			{
				return;
			}
			
			this.eligibleNodes = new List<GridNodeBase>();
			// Built once and never rebuilt, so later walkability changes are not picked up;
			// GetClosestNode falls back to this list.
			foreach (GridNodeBase node in PathfindingUtil.GetGraphByName(gardenGameView.astarPathGraphName).nodes)
			{
				if (node.Walkable)
				{
					this.eligibleNodes.Add(node);
				}
			}
		}

		private Unit GetPetOwner(Unit petUnit, LogicContext context)
		{
			
			// NOTE: It's possible that we're "hidden", so we need to check avatars
			int avatarIndex = -1;
			
			// Only avatar slots 0 and 1 are checked, and the first whose pet matches this template
			// wins; with no match the pet has no owner.
			for (int i = 0; i < 2; ++i)
			{
				Avatar avatar = context.game.avatarManager.GetByIndex(i);
				string avatarPetId = avatar.GetPet();
				if (avatarPetId == petUnit.templateId)
				{
					avatarIndex = i;
					break;
				}
			}

			if (avatarIndex < 0)
			{
				return null;
			}

			Avatar petOwnerAvatar = context.game.avatarManager.GetByIndex(avatarIndex);
			long petOwnerUnitId = context.game.GetUnitIdByTemplateId(petOwnerAvatar.templateId);

			// The owner is found by the avatar's template, not by any link stored on the pet, so
			// this works even if the owner is hidden.
			Unit petOwnerUnit = context.game.GetUnit(petOwnerUnitId);

			return petOwnerUnit;
		}

		public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
		{

		}

		public override void OnUpdate(LogicContext context, float deltaTime10FPS)
		{
			GardenLogicContext gardenLogicContext = context as GardenLogicContext;
			this.Init(context);
			
			// Update all units
			int updateUnitIndex = 0;
			// The index advances only when the unit stays in the list; after RemoveAt the same
			// index already holds the next unit.
			while (updateUnitIndex < this.unitIds.Count)
			{
				long unitId = this.unitIds[updateUnitIndex];

				Unit unit = context.game.GetUnit(unitId); // Unit Id is not 100% consistent - should be same as instance Id

				if (unit == null)
				{
					this.unitIds.RemoveAt(updateUnitIndex);
					continue;
				}
				
				// 1. find pet owner
				Unit petOwnerUnit = GetPetOwner(unit, context);

				// If owner unit is no longer available, then we should exit
				if (petOwnerUnit == null)
				{
					// This repeats on every update while the owner is missing, so the queue is
					// reset to a single exit action each time.
					unit.ai.ClearAIActions();
					unit.ai.aiActions.Add(new AIActionExit(unit.instanceId));
					updateUnitIndex++;
					continue;
				}

				// check if pet owner move
				float distSqrToOwnerTgt = (unit.ai.GetDataStoreValue(KEY_OWNER_POS, Vector2.zero) - petOwnerUnit.pos).sqrMagnitude;

				// 2. if no actions, then immediately snap to pos
				if (unit.ai.aiActions.Count <= 0)
				{
					// An empty queue, as on the first update after acceptance, places the pet on
					// the owner at once.
					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionSnapTo(petOwnerUnit.pos));
					updateUnitIndex++;
					continue;
				}
				
				// Get last action of pet
				AIActionBase lastAIAction = unit.ai.aiActions[unit.ai.aiActions.Count-1];

				// 3. if not complete
				if (!lastAIAction.isCompleted)
				{
					// 3.1. if owner moves, and this unit is tracking (and can still track) - do nothing
					if (!(lastAIAction is AIActionTrackUnit) && distSqrToOwnerTgt > 0.01f)
					{
						// 3.2. Else, if owner moves, and this unit is not tracking - then track!
						unit.ai.ClearAIActions();
						Vector2 offsetPos = GetRandomNearbyWalkablePos(gardenLogicContext, petOwnerUnit.pos, true);
						unit.ai.aiActions.Add(AIActionFactory.CreateAIActionTrackUnit(petOwnerUnit.instanceId, petOwnerUnit.pos, offsetPos));
					}
					
					updateUnitIndex++;
					continue; // never move on, we need to keep watching	
				}
				
				// 4. if complete
				// 4.1. if last complete was snap
				if (lastAIAction is AIActionSnapTo) 
				{
					// assign them to track
					Vector2 followerOffsetPos = GetRandomNearbyWalkablePos(gardenLogicContext, petOwnerUnit.pos, true);
					// The completed snap stays in the queue and the track is appended after it.
					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionTrackUnit(petOwnerUnit.instanceId, petOwnerUnit.pos, followerOffsetPos));
				}
				// 4.2. if complete and owner is exiting -> continue
				else if (lastAIAction is AIActionExit)
				{
					// do nothing
				}
				// 4.3. else if track unit, then recaculate new path
				else if (lastAIAction is AIActionTrackUnit)
				{
					// Clear all old actions
					unit.ai.ClearAIActions();
					
					// A finished track is followed by a fresh wander target near the owner.
					AssignPetToWanderNearOwner(gardenLogicContext, unit, petOwnerUnit);
				}
				
				// 4.4. else if not tracking, owner not exiting, and not moving.
				else
				{
					if (distSqrToOwnerTgt >= 0.01f)
					{
						// assign pet to wander near owner
						Vector2 offsetPos = GetRandomNearbyWalkablePos(gardenLogicContext, petOwnerUnit.pos, true);
						unit.ai.aiActions.Add(AIActionFactory.CreateAIActionTrackUnit(petOwnerUnit.instanceId, petOwnerUnit.pos, offsetPos));
					}
					else
					{
						// A finished path search is offered to the connector dispatch first; if
						// refused, the pet walks it here and then waits.
						if (lastAIAction is AIActionFindPath findPath)
						{
							bool wasAcceptByCoreDispatch = this.AssignToConnectorDispatch(gardenLogicContext, findPath, unit);
							if (!wasAcceptByCoreDispatch)
							{ 
								unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(findPath.roomFrom, findPath.roomTo, findPath.path));

								//Compute a random number
								float waitTimeRng = context.game.rng.Range(0f, 1f);
								float waitTimeSec = 1f;
								//Get the actual waiting time based on the rng number
								if (waitTimeRng <= 0.6f)
								{
									waitTimeSec = context.game.rng.Range(2f, 3f);
								}
								else
								{
									waitTimeSec = context.game.rng.Range(4f, 6f);
								}
								unit.ai.aiActions.Add(AIActionFactory.CreateAIActionPetWait(waitTimeSec, petOwnerUnit.instanceId, petOwnerUnit.pos));
							}
						}
						else
						{
							// Wander near owner
							
							// Clear all old actions
							unit.ai.ClearAIActions();
							
							AssignPetToWanderNearOwner(gardenLogicContext, unit, petOwnerUnit);
						}
					}
				}
				
				// continue
				updateUnitIndex++;
			}
		}

		public static bool IsUnitFaceRight(GardenLogicContext context, Unit unit)
		{
			// Without a face-direction action the unit counts as facing left.
			AIActionFaceDirection aiFaceDirection = unit.ai.GetAIActionOfType(typeof(AIActionFaceDirection).Name) as AIActionFaceDirection;
			if (aiFaceDirection == null)
			{
				return false;
			}
			return !aiFaceDirection.isLeft;
		}

		public static Vector2 GetPetOwnerTgtPos(Unit petOwnerUnit)
		{
			// The first queued path search means the owner is heading elsewhere, so its
			// destination is used rather than its current position.
			AIActionFindPath startingMover = petOwnerUnit.ai.aiActions.FirstOrDefault(aiAction => aiAction is AIActionFindPath) as AIActionFindPath;
			
			Vector2 petOwnerTgtPos;
			if (startingMover != null)
			{ // owner is in new room
				petOwnerTgtPos = startingMover.roomTo;   // base position on the owner's target destination in the new room
			}
			else
			{ // owner is still in this room as a mover
				petOwnerTgtPos = petOwnerUnit.pos;
			}

			return petOwnerTgtPos;
		}
		
		public Vector2 GetRandomNearbyWalkablePos(GardenLogicContext context, Vector2 startPos, bool isFaceLeft)
		{
			Vector2 offsetPos = startPos + new Vector2(-0.5f, 0f);
			Vector2 offsetPosFloor = startPos;
			// There is no early exit: all five samples are drawn, and only the last one, snapped
			// to a node, is returned. With isFaceLeft true the offset is 0.6 to 0.8 to the right,
			// and 0.4 down to 0.2 up.
			for (int i = 0; i < 5; i++) // do random off from pet, and find if the position is walkable
			{
				// Random offset within door dimesions.
				float offsetXPos = context.game.rng.Range(0.6f, 0.8f);
				if (!isFaceLeft)
				{
					offsetXPos *= -1f;
				}
				float offsetYPos = context.game.rng.Range(-0.4f, 0.2f);

				offsetPos = startPos + new Vector2(offsetXPos, offsetYPos);
				
				// GetClosestNode may need the fallback list, and this method is public, so the
				// list is built here as well.
				this.InitEligibleNodes(context.View);
				// check if pos is walkable
				GardenView gardenView = context.View.GetSubView<GardenSubView>().GardenView;
				
				Vector3 worldPos = gardenView.RoomToWorldPosition(offsetPos);
				GridNodeBase nodeBase = GetClosestNode(worldPos);
				offsetPosFloor = gardenView.WorldToRoomPosition((Vector3)nodeBase.position);
			}
			return offsetPosFloor;
		}
		
		// This tries to assign to the pet to somewhere near the owner.
		private void AssignPetToWanderNearOwner(GardenLogicContext context, Unit petUnit, Unit petOwnerUnit)
		{
			// base position on the owner's target destination in the new room
			InitEligibleNodes(context.View);
			GardenView gardenView = context.View.GetSubView<GardenSubView>().GardenView;
			
			// A right-facing owner gets the pet placed on its left, 0.33 to 1.5 units away;
			// vertically it is 0 to 0.5 units, below the owner when the draw is 0.75 or less.
			bool isOwnerFacingRight = IsUnitFaceRight(context, petOwnerUnit);
			Vector2 petOwnerTgtPos = GetPetOwnerTgtPos(petOwnerUnit);

			Vector2 offsetPos = petOwnerTgtPos + new Vector2(-0.5f, 0f);

			for (int i = 0; i < 5; i++) // do random off from pet, and find if the position is walkable
			{
				// Random offset within door dimesions.
				float offsetXPos = context.game.rng.Range(0.33f, 1.5f);
				if (isOwnerFacingRight)
				{
					offsetXPos *= -1f;
				}
				float offsetYPos = context.game.rng.Range(0f, 0.5f);
				if (context.game.rng.Range(0f, 1f) <= 0.75f)
				{
					offsetYPos *= -1f;
				}

				offsetPos = petOwnerTgtPos + new Vector2(offsetXPos, offsetYPos);
				
				// check if pos is walkable
				GridNodeBase nodeBase = GetClosestNode(gardenView.RoomToWorldPosition(offsetPos));
				Vector2 posCheck = gardenView.WorldToRoomPosition((Vector3)nodeBase.position);
				// A snapped node is kept only within about 1.41 units (squared 2.0) of the owner's
				// current position. If all five tries fail, the last unsnapped offset is used.
				if ((posCheck - petOwnerUnit.pos).sqrMagnitude < 2.0f)
				{
					offsetPos = posCheck;
					break;
				}
			}
			
			petUnit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(petUnit.pos, offsetPos));
			// Stores the target that later updates measure owner movement against.
			petUnit.ai.SetDataStoreValue(KEY_OWNER_POS, petOwnerTgtPos);
		}

		/// <summary>
		/// Picks the nearest walkable node of the active grid graph within a 0.2-unit box, that is
		/// within 0.1 of the point, ignoring z. Otherwise it scans every eligible node. Equal
		/// distances go to the later node. InitEligibleNodes must have run before the fallback.
		/// </summary>
		public GridNodeBase GetClosestNode(Vector2 worldPos)
		{
			GridGraph graph = AstarPath.active.data.gridGraph;
			
			Bounds validRegion = new Bounds(new Vector3(worldPos.x, worldPos.y, 0), Vector3.one * 0.2f);
			List<GraphNode> nodesInRegion = graph.GetNodesInRegion(validRegion);
			
			float closestDistance = float.MaxValue;
			GridNodeBase result = null;
			foreach (GraphNode graphNode in nodesInRegion)
			{
				if (graphNode.Walkable)
				{
					Vector3 nodePos = (Vector3)graphNode.position;
					float dist = (nodePos - new Vector3(worldPos.x, worldPos.y, nodePos.z)).sqrMagnitude;
					if (dist <= closestDistance)
					{
						closestDistance = dist;
						result = graphNode as GridNodeBase;
					}
				}
			}

			if(result != null)
				return result;

			closestDistance = float.MaxValue;
			result = null;
			foreach (GridNodeBase graphNode in eligibleNodes)
			{	
				Vector3 nodePos = (Vector3)graphNode.position;
				float dist = (nodePos - new Vector3(worldPos.x, worldPos.y, nodePos.z)).sqrMagnitude;
				if (dist <= closestDistance)
				{
					closestDistance = dist;
					result = graphNode;
				}
			}

			return result;
		}
	}
}
