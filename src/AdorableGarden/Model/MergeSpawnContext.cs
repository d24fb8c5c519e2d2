using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Where a new merge item lands on the board, and where it comes from (the view animates it).
    /// </summary>
    public abstract class MergeSpawnContext
    {
        public Vector2Int toBoardPos;
    }

    public class MergeSpawnContextBoard : MergeSpawnContext
    {
        public MergeSpawnContextBoard(Vector2Int toBoardPos)
        {
            this.toBoardPos = toBoardPos;
        }

        public MergeSpawnContextBoard(int x, int y) : this(new Vector2Int(x, y))
        {
        }
    }

    /// <summary>
    /// An item that flies from one cell to another.
    /// </summary>
    public partial class MergeSpawnContextBoardToBoard : MergeSpawnContextBoard
    {
        public Vector2Int fromBoardPos;

        public MergeSpawnContextBoardToBoard(Vector2Int fromBoardPos, Vector2Int toBoardPos) : base(toBoardPos)
        {
            this.fromBoardPos = fromBoardPos;
        }
    }

    /// <summary>
    /// An item that flies from a point on the screen (e.g. the queue button) to a cell.
    /// </summary>
    public class MergeSpawnContextScreenToBoard : MergeSpawnContextBoard
    {
        public Vector2 fromScreenPos;

        public MergeSpawnContextScreenToBoard(Vector2 fromScreenPos, Vector2Int toBoardPos) : base(toBoardPos)
        {
            this.fromScreenPos = fromScreenPos;
        }
    }
}
