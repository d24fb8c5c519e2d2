using Pathfinding;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Walks a unit along a found path (AIActionMoveIL's interpolated walk).
    /// </summary>
    public class AIActionMove : AIActionMoveIL
    {
        public AIActionMove(Vector2 roomFrom, Vector2 roomTo, Path path, long instanceId) : base(roomFrom, roomTo, path, instanceId)
        {
        }
    }
}
