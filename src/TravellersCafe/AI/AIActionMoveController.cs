/*
 * Moves a unit from one room position to another in three stages. It requests a path from the
 * Seeker asynchronously. It blends from the unit's position onto the path's start. It follows the
 * path with the interpolator, then blends onto the exact target. Progress lives in runtime
 * variables on the action, because the controller is shared. The unit's position is kept in room
 * coordinates, while pathfinding and the first blend work in world coordinates.
 */
using System;
using Pathfinding;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionMoveController : AIActionController
	{
		/// <summary>
		/// Keys for per-action runtime variables. They hold values across updates on the action
		/// itself.
		/// </summary>
		private const string KEY_IS_INIT = "AIActionMove_isInit";
		private const string KEY_IS_PATH_REQUESTED = "AIActionMove_isPathRequested";
		private const string KEY_PATH = "AIActionMove_path";

		private const string KEY_INITIAL_START = "AIActionMove_initialStart";
		private const string KEY_INITIAL_SMOOTH_SEC = "AIActionMove_initialSmoothSec";
		private const string KEY_INITIAL_SMOOTH_SEC_TAKEN = "AIActionMove_initialSmoothSecTaken";

		private const string KEY_FINAL_SMOOTH_START = "AIActionMove_finalSmoothStart";
		private const string KEY_FINAL_SMOOTH_SEC = "AIActionMove_finalSmoothSec";
		private const string KEY_FINAL_SMOOTH_SEC_TAKEN = "AIActionMove_finalSmoothSecTaken";

		/// <summary>
		/// Safe to call every update: after the first call, the init flag makes it return at once.
		/// Smooth durations start at -1, meaning not yet computed.
		/// </summary>
		public void Init(GameLogicContext context, AIAction action)
		{
			if (action.GetRuntimeVar(KEY_IS_INIT, false))
			{
				return;
			}

			var myAction = action as AIActionMove;
			action.SetRuntimeVar(KEY_IS_PATH_REQUESTED, false);
			action.SetRuntimeVar<Path>(KEY_PATH, null);

			action.SetRuntimeVar(KEY_INITIAL_START, myAction.from);
			action.SetRuntimeVar(KEY_INITIAL_SMOOTH_SEC, -1f);
			action.SetRuntimeVar(KEY_INITIAL_SMOOTH_SEC_TAKEN, 0f);

			action.SetRuntimeVar(KEY_FINAL_SMOOTH_START, Vector2.zero);
			action.SetRuntimeVar(KEY_FINAL_SMOOTH_SEC, -1f);
			action.SetRuntimeVar(KEY_FINAL_SMOOTH_SEC_TAKEN, 0f);

			action.SetRuntimeVar(KEY_IS_INIT, true);
		}

         override public void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			Init(context, action);

			var myAction = action as AIActionMove;
			var pathInterpolator = context.ai.GetAIUnit(unit.instanceId).pathfindingInterpolator;
			var roomView = context.view.GetSubView<RoomsSubView>()?.GetRoomViewByUnit(unit);

			float initialSec;
			float initialSecTaken;
			float finalSec;
			float finalSecTaken;

			//close enough
			if ((unit.pos - myAction.from).sqrMagnitude <= 0.01f)
			{
				// Ends at once only when the unit is within 0.1 units (squared 0.01) of both from
				// and to, so a move whose from and to coincide needs no path.
				if ((unit.pos - myAction.to).sqrMagnitude <= 0.01f)
				{
					unit.UpdatePos(myAction.to);
					myAction.status = AIActionStatus.Done;

					return;
				}
			}

			// The path is requested only once per action. The Seeker callback fills KEY_PATH on a
			// later frame, and the interpolator is cleared so the branch below waits for it.
			if (!action.GetRuntimeVar(KEY_IS_PATH_REQUESTED, false))
			{
				var seeker = context.view.GetCafeObjectViewByInstanceId<UnitView>(unit.GetInstanceId()).GetComponent<Seeker>();

				Vector2 worldFrom = roomView.RoomToWorldPosition(unit.pos);
				Vector2 worldTo = roomView.RoomToWorldPosition(myAction.to);

				seeker.StartPath(
					worldFrom,
					worldTo,
					p => { action.SetRuntimeVar(KEY_PATH, p); });

				pathInterpolator.SetPath(null);
				action.SetRuntimeVar(KEY_IS_PATH_REQUESTED, true);
			}

			if (!pathInterpolator.valid)
			{
				var path = action.GetRuntimeVar<Path>(KEY_PATH, null);

				if (path != null)
				{
					// A failed path or one with fewer than two points ends the action where the
					// unit stands.
					if (path.error || path.vectorPath.Count < 2)
					{
						if (path.vectorPath.Count < 2)
						{
							SkyDebug.LogWarning("[AIActionMove].OnUpdate path vectorPath has less than 2");
						}else{
							SkyDebug.LogWarning("[AIActionMove].OnUpdate path has error: " + path.errorLog);
						}

						myAction.status = AIActionStatus.Done;
						return;
					}

					pathInterpolator.SetPath(path.vectorPath);

					Vector2 start = roomView.RoomToWorldPosition(unit.pos);
					Vector2 dist = (Vector2)pathInterpolator.position - start;
					// Time to blend onto the path equals the gap divided by speed. Example: a 0.5
					// world-unit gap at speed 2 takes 0.25 s.
					initialSec = dist.magnitude / myAction.speed;

					action.SetRuntimeVar(KEY_INITIAL_START, start);
					action.SetRuntimeVar(KEY_INITIAL_SMOOTH_SEC, initialSec);
					action.SetRuntimeVar(KEY_INITIAL_SMOOTH_SEC_TAKEN, 0f);
				}
				else
				{
					//waiting for path
					return;
				}
			}

			initialSec = action.GetRuntimeVar(KEY_INITIAL_SMOOTH_SEC, 0f);
			initialSecTaken = action.GetRuntimeVar(KEY_INITIAL_SMOOTH_SEC_TAKEN, 0f);
			// Skipped when initialSec is 0, so the division below only runs with initialSec above
			// 0.
			if (initialSec >= 0 && initialSecTaken < initialSec)
			{
				// Time left over after the blend is passed on to path following. Example:
				// initialSec 0.25, taken 0.2, deltaTime 0.1 leaves 0.05 s for the path.
				if (initialSecTaken + deltaTime >= initialSec)
				{
					deltaTime -= (initialSec - initialSecTaken);
					initialSecTaken = initialSec;
				}
				else
				{
					initialSecTaken += deltaTime;
					deltaTime = 0;
				}
				
				action.SetRuntimeVar(KEY_INITIAL_SMOOTH_SEC_TAKEN, initialSecTaken);

				float t = Mathf.Clamp(initialSecTaken / initialSec, 0f, 1f);
				var newPos = Vector2.Lerp(action.GetRuntimeVar(KEY_INITIAL_START, Vector2.zero) , pathInterpolator.position, t);
				unit.UpdatePos(roomView.WorldToRoomPosition(newPos));
			}

			// If the whole tick was spent blending, nothing advances along the path this update.
			if (deltaTime <= 0)
			{
				return;
			}

			if (pathInterpolator.remainingDistance >= 0.0001f)
			{
				// Moves the interpolator forward by speed times time, then converts its world
				// position back to room coordinates.
				pathInterpolator.distance += deltaTime * myAction.speed;
				unit.UpdatePos(roomView.WorldToRoomPosition(pathInterpolator.position));

				return;
			}
			else
			{
				finalSec = action.GetRuntimeVar(KEY_FINAL_SMOOTH_SEC, 0f);
				// -1 marks that the final blend has not started. Its duration is the room-space
				// gap to the target divided by speed, computed once.
				if (finalSec < 0)
				{
					Vector2 input = (unit.pos - myAction.to);
					finalSec = input.magnitude / myAction.speed;
					action.SetRuntimeVar(KEY_FINAL_SMOOTH_SEC, finalSec);
					action.SetRuntimeVar(KEY_FINAL_SMOOTH_START, unit.pos);

					// A final blend of one second or longer is not animated. The unit jumps to the
					// target only if no AIWander collider covers the target point, and the action
					// ends either way.
					if (finalSec >= 1.0f)
					{
						ContactFilter2D filter = new ContactFilter2D()
						{
							layerMask = LayerMask.GetMask("AIWander"),
							useLayerMask = true
						};

						Vector2 target = roomView.RoomToWorldPosition(myAction.to);
						var hits = new System.Collections.Generic.List<Collider2D>();
						int hitCount = Physics2D.OverlapPoint(target, filter, hits);

						if (hitCount <= 0)
						{
							unit.UpdatePos(myAction.to);
						}

						myAction.status = AIActionStatus.Done;

						return;
					}
				}

				finalSecTaken = action.GetRuntimeVar(KEY_FINAL_SMOOTH_SEC_TAKEN, 0f);

				Vector2 unitDiff = (unit.pos - myAction.to);
				// A lerp reaching t = 1 lands exactly on the target, so the update after that
				// finishes here.
				if (unitDiff.magnitude <= 0.01f || finalSec == 0)
				{
					unit.UpdatePos(myAction.to);
					myAction.status = AIActionStatus.Done;

					return;
				}

				finalSecTaken += deltaTime;
				action.SetRuntimeVar(KEY_FINAL_SMOOTH_SEC_TAKEN, finalSecTaken);

				float _t = Mathf.Clamp(finalSecTaken / finalSec, 0f, 1f);
				var _newPos = Vector2.Lerp(action.GetRuntimeVar(KEY_FINAL_SMOOTH_START, Vector2.zero), myAction.to, _t);
				unit.UpdatePos(_newPos);
			}
		}
	}
}
