using System.Linq;
using Pathfinding;

namespace Miraren.Util
{
    /// <summary>
    /// Finds the scene's A* graphs by name.
    /// </summary>
    public static class PathfindingUtil
    {
        /// <summary>
        /// The grid graph with that name in the active A* object, or null.
        /// </summary>
        public static GridGraph GetGraphByName(this string graphName)
        {
            return AstarPath.active?.data.graphs.OfType<GridGraph>().FirstOrDefault(graph => graph.name == graphName);
        }
    }
}
