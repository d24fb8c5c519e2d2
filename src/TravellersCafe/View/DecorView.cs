using System.Collections.Generic;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows one decor slot, with its view components (icons, child objects).
    /// </summary>
    public class DecorView : CafeObjectView
    {
        public List<DecorViewComp> comps = new List<DecorViewComp>();
    }
}
