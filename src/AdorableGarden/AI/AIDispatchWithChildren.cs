/*
 * A dispatcher that owns an array of child dispatchers and can find one by dispatcher id. Lookups
 * go through the overridable GetAllDispatcherChildren, so a subclass that widens that set also
 * widens GetChildByDispatcherId.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    public abstract class AIDispatchWithChildren : AIDispatch
    {
        public AIDispatch[] aiDispatcherChildren { get; protected set; }

        public AIDispatchWithChildren(
            string dispatcherId, 
            AIDispatch nextDispatcher,
            AIDispatch[] children) : base(dispatcherId, nextDispatcher)
        {
            this.aiDispatcherChildren = children;
        }

        public virtual IEnumerable<AIDispatch> GetAllDispatcherChildren()
        {
            return this.aiDispatcherChildren;
        }

        public AIDispatch GetChildByDispatcherId(string dispatcherId)
        {
            // A null or empty id returns null without searching; otherwise the first child with an
            // equal id wins.
            if (string.IsNullOrEmpty(dispatcherId))
            {
                return null;
            }
            foreach (AIDispatch child in this.GetAllDispatcherChildren())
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
