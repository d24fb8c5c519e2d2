/*
 * Puts the unit into a crop-waiting state built from a list of orders and the current time, then
 * completes on a later update once every order has nothing left. Other actions, such as serving an
 * order, reduce those counts.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Util;
using Pathfinding;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;


namespace Miraren.AdorableGarden.AI
{
	public class AIActionWaitForCrop : AIAction
	{
		public List<CropOrder> orders { get; private set; }

		public AIActionWaitForCrop(List<CropOrder> orders, long instanceId) : base(instanceId)
		{
			this.orders = orders;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			if (!(unit.unitState is UnitStateWaitForCrop))
			{
				// Completion is checked only from the next update on.
				unit.SetUnitState(new UnitStateWaitForCrop(orders, Time.time));
			}
			else
			{
				if (IsAllOrdersComplete(unit))
				{
					unit.SetUnitState(null);
					isCompleted = true;
				}
			}
		}

		/// <summary>
		/// Returns false when the unit has no crop-wait state and true when no order has a count
		/// above zero, including an empty order list.
		/// </summary>
		private bool IsAllOrdersComplete(Unit unit)
		{
			UnitStateWaitForCrop state = (unit.unitState as UnitStateWaitForCrop);
			if(state == null)
			{
				return false;
			}

            foreach (CropOrder order in state.orders)
            {
				if(order.countLeft > 0)
				{
					return false;
				}
            }

			return true;
		}
	}
}
