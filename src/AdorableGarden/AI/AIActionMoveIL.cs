/*
 * Walks a unit along a precomputed path in three phases, advancing one phase or more per update
 * with the frame's time. It first blends from the unit's current spot onto the path start, then
 * moves a cursor along the path at the game's move speed, then blends or snaps to the exact
 * target. The path and cursor are in world space while the unit's own position is in room space,
 * so the room view converts between them at each step. The blend timers persist across updates on
 * the action and use -1 to mean not yet started.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Pathfinding.Util;
using Pathfinding;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.AI
{

	public class AIActionMoveIL : AIAction
	{
		public Vector2 roomFrom;
		public Vector2 roomTo;
		private bool isPathRequested;

		/// <summary>
		/// World-space point where the opening blend starts; initialSmoothSec stays at -1 until the
		/// path is set up.
		/// </summary>
		private Vector2 initialStart = Vector2.zero;
		private float initialSmoothSec = -1f;
		private float initialSmoothSecTaken;

		/// <summary>
		/// Room-space point where the closing blend starts; finalSmoothSec is -1 until the path end
		/// is first reached.
		/// </summary>
		private Vector2 finalSmoothStart = Vector2.zero;
		private float finalSmoothSec = -1f;
		private float finalSmoothSecTaken;

		private Path path;

		public AIActionMoveIL(Vector2 roomFrom, Vector2 roomTo, Path path, long instanceId)
			: base(instanceId)
		{
			this.roomFrom = roomFrom;
			this.roomTo = roomTo;
			this.path = path;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			PathInterpolator m_pathInterpolator = unit.ai.pathfindingInterpolator;

			BaseRoomView roomView = context.view.GetSubView<RoomSubView>().GetRoomView();

			// && binds tighter than ||, so this warps when there is no path, or when the unit
			// already sits within 0.1 units of both roomFrom and roomTo.
			if (null == path
				|| (unit.pos - roomFrom).sqrMagnitude <= 0.01f
				&& (unit.pos - roomTo).sqrMagnitude <= 0.01f)
			{
				// No path to follow, so just warp to the target
				unit.MoveTo(roomTo);
				this.isCompleted = true;
				return;
			}

			float unitMoveSpeed = 0;
			// The speed divides both world-space and room-space distances below, and it is read
			// through the concrete game type when it is a GardenGame or YardGame.
			if (context.game is GardenGame)
			{
				unitMoveSpeed = (context.game as GardenGame).GetMoveSpeed(unit);
			}
			else if(context.game is YardGame)
			{
				unitMoveSpeed = (context.game as YardGame).GetMoveSpeed(unit);
			}
			else
			{
				unitMoveSpeed = context.game.GetMoveSpeed(unit);
			}

			// An invalid interpolator or cursor marks the first update for this path, so the path
			// is loaded and the opening blend is timed here.
			if (!m_pathInterpolator.valid || !unit.ai.pathfindingCursor.valid)
			{
				if (path != null)
				{
					if (path.error || path.vectorPath.Count < 2)
					{
						if (path.vectorPath.Count < 2)
						{
							SkyDebug.LogWarning("[AIActionMove].OnUpdate path vectorPath has less than 2");
						}
						else
						{
							SkyDebug.LogWarning("[AIActionMove].OnUpdate path has error: " + path.errorLog);
						}
						this.isCompleted = true;
						return;
					}
					m_pathInterpolator.SetPath(path.vectorPath);
					unit.ai.pathfindingCursor = m_pathInterpolator.start;

					Vector2 roomPos = roomView.RoomToWorldPosition(unit.pos);
					// Blend time is distance over speed; for example, 2 units from the path start
					// at speed 4 gives 0.5 seconds.
					initialSmoothSec = ((Vector2)unit.ai.pathfindingCursor.position - roomPos).magnitude / unitMoveSpeed;
					initialStart = roomPos;
					initialSmoothSecTaken = 0f;
				}
				else
				{
					return;
				}
			}

			// Leftover frame time after the blend carries into path following; with 0.5 s total,
			// 0.4 s taken and a 0.3 s frame, 0.2 s remains.
			if (initialSmoothSec >= 0f && initialSmoothSecTaken < initialSmoothSec)
			{
				if (initialSmoothSecTaken + deltaTime >= initialSmoothSec)
				{
					deltaTime -= initialSmoothSec - initialSmoothSecTaken;
					initialSmoothSecTaken = initialSmoothSec;
				}
				else
				{
					initialSmoothSecTaken += deltaTime;
					deltaTime = 0f;
				}

				float t = Mathf.Clamp(initialSmoothSecTaken / initialSmoothSec, 0f, 1f);
				Vector2 v = Vector2.Lerp(initialStart, unit.ai.pathfindingCursor.position, t);
				unit.MoveTo(roomView.WorldToRoomPosition(v));
			}

			// The whole frame went to the opening blend.
			if (deltaTime <= 0f)
			{
				return;
			}

			if (unit.ai.pathfindingCursor.remainingDistance >= 0.0001f)
			{
				// The cursor advances by speed times time along the world-space path.
				unit.ai.pathfindingCursor.distance += deltaTime * unitMoveSpeed;

				unit.MoveTo(roomView.WorldToRoomPosition(unit.ai.pathfindingCursor.position));
			}
			else
			{
				// Reached the path end; the closing blend is timed only once.
				if (finalSmoothSec < 0f)
				{
					finalSmoothSec = (unit.pos - roomTo).magnitude / unitMoveSpeed;
					finalSmoothStart = unit.pos;

					// A closing leg of 1 second or more is not blended: the unit snaps to roomTo
					// only if no AIWander-layer collider covers it, otherwise it stays at the path
					// end, and the action completes either way.
					if (finalSmoothSec >= 1f)
					{
						if (Physics2D.OverlapPoint(roomView.RoomToWorldPosition(roomTo),
							new ContactFilter2D() { useLayerMask = true, layerMask = LayerMask.GetMask("AIWander") },
							new List<Collider2D>()) <= 0)
						{
							unit.MoveTo(roomTo);
						}

						isCompleted = true;
						return;
					}
				}

				// The zero check also keeps the division below from running with a zero duration.
				if ((unit.pos - roomTo).magnitude <= 0.01f || finalSmoothSec == 0f)
				{
					unit.MoveTo(roomTo);
					this.isCompleted = true;
				}
				else
				{
					finalSmoothSecTaken += deltaTime;
					float t = Mathf.Clamp(finalSmoothSecTaken / finalSmoothSec, 0f, 1f);
					Vector2 v = Vector2.Lerp(finalSmoothStart, roomTo, t);
					unit.MoveTo(v);
				}
			}
		}
	}
}
