using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The player's resource counts (acorns, flour, gems, spades, promote energy ...) by kind.
    /// </summary>
    public class ResourceManager
    {
        public class Resource
        {
            public long count;
        }

        public Dictionary<SpecType, Resource> resources = new Dictionary<SpecType, Resource>();

        public long GetResourceCount(SpecType specType)
        {
            return resources.TryGetValue(specType, out Resource resource) ? resource.count : 0L;
        }

        /// <summary>
        /// Sets the count; a count of 0 drops the kind from what is owned.
        /// </summary>
        public void SetResourceCount(SpecType specType, long count)
        {
            if (count == 0)
            {
                resources.Remove(specType);
                return;
            }
            if (!resources.TryGetValue(specType, out Resource resource))
            {
                resource = new Resource();
                resources.Add(specType, resource);
            }
            resource.count = count;
        }
    }
}
