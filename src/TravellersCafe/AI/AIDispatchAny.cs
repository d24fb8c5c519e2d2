/*
 * Dispatcher that gives each arriving unit to one of its children at random, from those able to
 * take it. Every child's next is set to this dispatcher, so a unit a child finishes with comes
 * back here. It is then passed to nextDispatcher. unitIds marks units that entered here and have
 * not yet moved on.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIDispatchAny : AIDispatchWithChildren
	{
		private AIDispatchAny() : base(null, null, null)
		{
		}

		public AIDispatchAny(string dispatcherId, AIDispatch nextDispatcher, params AIDispatch[] children)
			: base(dispatcherId, nextDispatcher, children)
		{
			foreach (var child in aiDispatcherChildren)
			{
				child.SetNext(this);
			}
		}

		/// <summary>
		/// True only when every child is full. With no children it is true.
		/// </summary>
		override public bool IsMaxCapacity(GameLogicContext context)
		{
			foreach (var child in aiDispatcherChildren)
			{
				if (!child.IsMaxCapacity(context))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A unit already held here is always accepted, so a child can return it.
		/// </summary>
		override public bool IsCanAccept(AIUnit aiUnit)
		{
			// Self already accepted
			if (unitIds.Contains(aiUnit.unit.instanceId))
			{
				return true;
			}

			// Self yet to accept
			foreach (var child in aiDispatcherChildren)
			{
				if (child.IsCanAccept(aiUnit)){
					return true;
				}
			}

			return false;
		}

		override public void AcceptUnit(GameLogicContext context, AIUnit aiUnit)
		{
			if (!IsCanAccept(aiUnit))
			{
				return;
			}

			// A unit returning from a child leaves here for nextDispatcher. If next refuses, the
			// unit stays in unitIds, so its next return is again handed on.
			if (unitIds.Contains(aiUnit.unit.instanceId))
			{
				if (!nextDispatcher.IsCanAccept(aiUnit))
				{
					SkyDebug.LogWarning("[AIDispatchAny].AcceptUnit a unit is ready for the next dispatcher but next is not ready");
					return;
				}

				unitIds.Remove(aiUnit.unit.instanceId);
				aiUnit.OnDispatcherDone(dispatcherId);
				nextDispatcher.AcceptUnit(context, aiUnit);

				return;
			}

			base.AcceptUnit(context, aiUnit);

			int[] weights = new int[aiDispatcherChildren.Length];
			int sum = 0;
			// Each child able to take the unit gets weight 1000, any other gets 0.
			for (int i = 0; i < weights.Length; ++i)
			{
				if (aiDispatcherChildren[i].IsCanAccept(aiUnit))
				{
					weights[i] = 1000;
				}
				else
				{
					weights[i] = 0;
				}
				
				sum += weights[i];
			}

			// Example: two eligible children give sum 2000 and n from 0 to 2000. n up to 1000
			// picks the first child and 1001 to 2000 the second. If no child is eligible, none
			// gets the unit.
			int n = Random.Range(0, sum + 1);
			for (int i = 0; i < weights.Length; ++i)
			{
				if (weights[i] > 0)
				{
					n -= weights[i];

					if (n <= 0)
					{
						aiDispatcherChildren[i].AcceptUnit(context, aiUnit);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Forwards the 10 FPS tick to every child, in order.
		/// </summary>
		override public void OnUpdate10FPS(GameLogicContext context, float deltaTime)
		{
			foreach (var child in aiDispatcherChildren)
			{
				child.OnUpdate10FPS(context, deltaTime);
			}
		}
	}
}
