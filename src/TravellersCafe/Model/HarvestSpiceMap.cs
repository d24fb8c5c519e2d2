using System.Collections.Generic;
using FixMath.NET;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// One hex cell of the dig board (odd rows shifted right): the cookie tile on it and its hit points.
    /// </summary>
    public class HarvestSpiceGrid
    {
        public Vector2Int pos;
        public short hp;
        public short maxHp;
        public string tileSetId;
        public int tileSetIndex;
    }

    /// <summary>
    /// A candy hidden under the cookies: the cells it covers, its rotation in degrees, its token value and tile set.
    /// </summary>
    public class HarvestSpiceTreasure
    {
        public int treasureUUID;
        public Vector2Int[] pos;
        public int rot;
        public int value;
        public string tileSetId;

        public HarvestSpiceTreasure(int treasureUUID, Vector2Int[] pos, int rot, int value, string tileSetId)
        {
            this.treasureUUID = treasureUUID;
            this.pos = pos;
            this.rot = rot;
            this.value = value;
            this.tileSetId = tileSetId;
        }
    }

    /// <summary>
    /// The dig board of a harvest-spice game: its cells (grids[y][x]), the candies still hidden and those found,
    /// the digs and ad continues left, the extra cells each dig also hits, and the end-of-game token boost.
    /// </summary>
    public class HarvestSpiceMap
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public HarvestSpiceGrid[][] grids;
        public List<HarvestSpiceTreasure> hiddenTreasures = new List<HarvestSpiceTreasure>();
        public List<HarvestSpiceTreasure> foundTreasures = new List<HarvestSpiceTreasure>();
        public int totalStartingTreasures;
        public int numDigsLeft;
        public int numAdsRemain;
        public List<Vector2Int> bonusDigPos;
        public List<Vector2Int> superBonusDigPos = new List<Vector2Int>();
        public int superForkUseCount;
        public Fix64 finalTokenMul = Fix64.One;
        public LootData.Chest finalTokenMulCost;

        public HarvestSpiceMap(int width, int height, int numDigs, int numAds, Vector2Int[] bonusDigPos)
        {
            Width = width;
            Height = height;
            numDigsLeft = numDigs;
            numAdsRemain = numAds;
            this.bonusDigPos = new List<Vector2Int>(bonusDigPos);
            grids = new HarvestSpiceGrid[height][];
            for (int y = 0; y < height; y++)
            {
                grids[y] = new HarvestSpiceGrid[width];
                for (int x = 0; x < width; x++)
                {
                    grids[y][x] = new HarvestSpiceGrid { pos = new Vector2Int(x, y) };
                }
            }
        }

        /// <summary>
        /// The cell at (x, y), or null off the board.
        /// </summary>
        public HarvestSpiceGrid GetGrid(int x, int y)
        {
            return x < 0 || x >= Width || y < 0 || y >= Height ? null : grids[y][x];
        }

        public bool IsHasHiddenTreasureOnGrid(int x, int y)
        {
            var cell = new Vector2Int(x, y);
            return hiddenTreasures.Exists(treasure => System.Array.IndexOf(treasure.pos, cell) >= 0);
        }

        /// <summary>
        /// The six neighbours of (x, y), on the board or not.
        /// </summary>
        public Vector2Int[] GetAdjacentPosDumb(int x, int y)
        {
            int shift = y & 1;
            return new[]
            {
                new Vector2Int(x + 1, y), new Vector2Int(x - 1, y),
                new Vector2Int(x - 1 + shift, y - 1), new Vector2Int(x + shift, y - 1),
                new Vector2Int(x - 1 + shift, y + 1), new Vector2Int(x + shift, y + 1),
            };
        }
    }
}
