/*
 * Gives a dispatcher an array of child dispatchers and a lookup that scans them, through the
 * overridable GetAllDispatcherChildren, for the first child whose dispatcherId equals the
 * requested id.
 */
using System.Collections.Generic;

namespace Miraren.TravellersCafe.AI
{
	public abstract class AIDispatchWithChildren : AIDispatchBase
	{
		public AIDispatch[] aiDispatcherChildren { get; protected set; }

		private AIDispatchWithChildren() : base(null, null)
		{
		}

		public AIDispatchWithChildren(string dispatcherId, AIDispatch nextDispatcher = null, AIDispatch[] children = null) : base(
			dispatcherId, nextDispatcher)
		{
			aiDispatcherChildren = children;
		}

		public virtual IEnumerable<AIDispatch> GetAllDispatcherChildren()
		{
			return aiDispatcherChildren;
		}

		public AIDispatch GetChildByDispatcherId(string dispatcherId)
		{
			// A null or empty id returns null before any child is scanned.
			if (string.IsNullOrEmpty(dispatcherId))
			{
				return null;
			}

			var children = GetAllDispatcherChildren();
			foreach (var child in children)
			{
				if (child.dispatcherId == dispatcherId)
				{
					return child;
				}
			}

			return null;
		}
	}
}
