/*
 * Abstract base for staff dispatches that requires each one to report the id of the placement it
 * works at.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
	public abstract class AIDispatchStaff : AIDispatchGarden
	{
		public abstract string GetWorkPlacement();

		public AIDispatchStaff(string dispatchId, AIDispatch next) : base(dispatchId, next)
		{ }
	}
}
