using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// An item already on the board when the board view is built; it appears in its cell without flying.
    /// </summary>
    public class MergeSpawnContextInitialization : MergeSpawnContextBoard
    {
        public MergeSpawnContextInitialization(int x, int y) : base(x, y)
        {
        }
    }

    public partial class MergeSpawnContextBoardToBoard
    {
        public MergeSpawnContextBoardToBoard(int fromX, int fromY, int toX, int toY) : this(new Vector2Int(fromX, fromY), new Vector2Int(toX, toY))
        {
        }
    }
}
