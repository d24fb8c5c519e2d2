using UnityEngine;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;
using Miraren.Analytics;
using Miraren.Util;

using Miraren.View;


namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	/// Offers a harvest speed boost for 15 seconds. A status below zero means the offer is open and
	/// counting down. Zero means the prompt is showing, with the countdown paused. Above zero means
	/// accepted.
	/// </summary>
	public class AIActionBoostHarvestSpd : AIAction
	{
		public AIActionBoostHarvestSpd(long instanceId) : base(instanceId)
		{
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			if (unit.unitState == null || !(unit.unitState is UnitStateBoostHarvestSpd))
			{
				// The first update only creates the state.
				unit.SetUnitState(new UnitStateBoostHarvestSpd(15f));
				return;
			}

			UnitStateBoostHarvestSpd state = (UnitStateBoostHarvestSpd)unit.unitState;
			if (state.status < 0)
			{
				state.secLeft -= deltaTime;
				// "missed" is logged only if the countdown ends before the prompt opens.
				if (state.secLeft <= 0f)
				{
					// User did not start popup in time.
					SpecialGuestAnalytics.Log("harvestSpdBoost", "missed");
					unit.SetUnitState(null);
					isCompleted = true;

					return;
				}
			}

			if (state.status == 0)
			{
				// We are in the middle of prompting the use so wait...
				return;
			}

		
			if (state.status > 0)
			{
				// User accepted offer
				SpecialGuestAnalytics.Log("harvestSpdBoost", "accepted");
				unit.SetUnitState(null);
				isCompleted = true;
			}
		}
	}

	/// <summary>
	/// Same flow as AIActionBoostHarvestSpd, but for move speed, logged under "mvSpdBoost".
	/// </summary>
	public class AIActionBoostMvSpd : AIAction
	{
		public AIActionBoostMvSpd(long instanceId) : base(instanceId)
		{
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			if (unit.unitState == null || !(unit.unitState is UnitStateBoostMvSpd))
			{
				unit.SetUnitState(new UnitStateBoostMvSpd(15f));
				return;
			}

			UnitStateBoostMvSpd state = (UnitStateBoostMvSpd)unit.unitState;
			if (state.status < 0)
			{
				state.secLeft -= deltaTime;
				if (state.secLeft <= 0f)
				{
					// User did not start popup in time.
					SpecialGuestAnalytics.Log("mvSpdBoost", "missed");
					unit.SetUnitState(null);
					isCompleted = true;

					return;
				}
			}

			if (state.status == 0)
			{
				// We are in the middle of prompting the use so wait...
				return;
			}


			if (state.status > 0)
			{
				// User accepted offer
				SpecialGuestAnalytics.Log("mvSpdBoost", "accepted");
				unit.SetUnitState(null);
				isCompleted = true;
			}
		}
	}
}
