using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Amounts of resources by kind; a kind never held counts as zero.
    /// </summary>
    public class ResourceManager
    {
        public Dictionary<SpecType, IdleNum> resources = new Dictionary<SpecType, IdleNum>();

        public IdleNum Get(SpecType specType)
        {
            IdleNum count;
            return resources.TryGetValue(specType, out count) ? count : IdleNum.zero;
        }
    }
}
