/*
 * Counts the duration down by each frame's time and completes once it reaches zero or below; a
 * negative starting duration never completes.
 */
using UnityEngine;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;


namespace Miraren.AdorableGarden.AI
{
	public class AIActionWait : AIAction
	{
		public float duration { get; private set; }

		public AIActionWait(float duration, long instanceId) : base(instanceId)
		{
			this.duration = duration;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			if (duration < 0f)
			{
				return;
			}

			// A frame that overshoots still completes, leaving the duration below zero.
			duration -= deltaTime;
			if (duration <= 0f)
			{
				isCompleted = true;
			}
		}
	}
}
