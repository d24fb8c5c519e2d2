namespace Miraren.AdorableGarden
{
    /// <summary>
    /// A pair of ints read from template data (e.g. a drop count x with its weight y).
    /// </summary>
    public struct Vec2Int
    {
        public int x;
        public int y;

        public Vec2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
