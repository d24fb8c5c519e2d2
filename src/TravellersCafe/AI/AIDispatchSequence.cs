namespace Miraren.TravellersCafe.AI
{
	/// <summary>
	/// A sequence selector which dispatches units to its first child, if the first child is full, is passes any new units into the second child etc.
	/// Continues passing to children until one child is accepting units or last child
	/// When units complete all dispatches for this selector it moves them onto the parent/parent's next fallback or wanders
	/// </summary>
	public class AIDispatchSequence : AIDispatchWithChildren
	{
		private AIDispatchSequence() : base(null, null, null)
		{
		}

		public AIDispatchSequence(string dispatcherId, AIDispatch nextDispatcher, params AIDispatch[] children) : base(dispatcherId, nextDispatcher, children)
		{
			// The children are chained so that each one hands off to the next. The last child
			// hands back to this sequence, and AcceptUnit then sees the returning unit as already
			// known.
			for (int i = 0; i < aiDispatcherChildren.Length; i++)
			{
				if (i == aiDispatcherChildren.Length  - 1)
				{
					aiDispatcherChildren[i].SetNext(this);
				}
				else
				{
					aiDispatcherChildren[i].SetNext(aiDispatcherChildren[i+1]);
				}
			}
		}

		public override bool IsMaxCapacity(GameLogicContext context)
		{
			return aiDispatcherChildren[0].IsMaxCapacity(context);
		}

		public override bool IsCanAccept(AIUnit aiUnit)
		{
			// Can accept unit if one dispatch can accept unit
			if (unitIds.Contains(aiUnit.unit.instanceId))
			{
				return true;
			}
			else
			{
				return aiDispatcherChildren[0].IsCanAccept(aiUnit);
			}
		}

		public override void AcceptUnit(GameLogicContext context, AIUnit aiUnit)
		{
			if (! IsCanAccept(aiUnit))
			{
				return;
			}

			if (unitIds.Contains(aiUnit.unit.instanceId))
			{
				if (! nextDispatcher.IsCanAccept(aiUnit))
				{
					SkyDebug.LogWarning("[AIDispatchAny].AcceptUnit a unit is ready for the next dispatcher but next is not ready");
					// The unit stays in unitIds, so its next return is again handed on, not restarted.
					return;
				}
				else
				{
					aiUnit.OnDispatcherDone(dispatcherId);
					nextDispatcher.AcceptUnit(context, aiUnit);
				}

				unitIds.Remove(aiUnit.unit.instanceId);
			}
			else
			{
				// Records the unit as belonging to this sequence before it enters the first child,
				// so its return from the last child can be recognised.
				base.AcceptUnit(context, aiUnit);
				aiDispatcherChildren[0].AcceptUnit(context, aiUnit);
			}
		}

		public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
		{
			foreach (AIDispatch dispatcher in aiDispatcherChildren)
			{
				dispatcher.OnUpdate10FPS(context, deltaTime);
			}
		}
	}
}
