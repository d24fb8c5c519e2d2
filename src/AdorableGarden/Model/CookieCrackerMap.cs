using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A cookie-cracker board: width × height cookies, the digs and ad digs left, the extra cells a
    /// dig also hits, the treasures still hidden and found, and the final reward multiplier offer.
    /// </summary>
    public class CookieCrackerMap
    {
        /// <summary>
        /// The cookies by row: grids[y][x].
        /// </summary>
        public List<CookieCrackerGrid[]> grids;
        public int numDigsLeft;
        public int numAdsRemain;
        /// <summary>
        /// Offsets from the dig cell that each dig also hits, and those the super fork adds while
        /// it has uses left.
        /// </summary>
        public Vector2Int[] bonusDigPos;
        public Vector2Int[] superBonusDigPos = new Vector2Int[0];
        public int superForkUseCount;
        public List<CookieCrackerTreasure> hiddenTreasures = new List<CookieCrackerTreasure>();
        public List<CookieCrackerTreasure> foundTreasures = new List<CookieCrackerTreasure>();
        public int totalStartingTreasures;
        public float finalTokenMul;
        public LootChest finalTokenMulCost;

        public int Width { get { return grids[0].Length; } }
        public int Height { get { return grids.Count; } }

        public CookieCrackerMap(int width, int height, int numDigs, int numAds, Vector2Int[] bonusDigPos)
        {
            numDigsLeft = numDigs;
            numAdsRemain = numAds;
            this.bonusDigPos = bonusDigPos;
            grids = new List<CookieCrackerGrid[]>(height);
            for (int y = 0; y < height; y++)
            {
                grids.Add(new CookieCrackerGrid[width]);
                for (int x = 0; x < width; x++)
                {
                    grids[y][x] = new CookieCrackerGrid { pos = new Vector2Int(x, y) };
                }
            }
        }

        /// <summary>
        /// The cookie at (x, y), or null off the board.
        /// </summary>
        public CookieCrackerGrid GetGrid(int x, int y)
        {
            return x < 0 || y < 0 || y >= Height || x >= Width ? null : grids[y][x];
        }

        public bool IsHasHiddenTreasureOnGrid(int x, int y)
        {
            Vector2Int cell = new Vector2Int(x, y);
            return hiddenTreasures.Any(treasure => treasure.pos.Contains(cell));
        }
    }

    /// <summary>
    /// One cookie: its cell, its hit points and which tile of which cookie tile set it shows.
    /// </summary>
    public class CookieCrackerGrid
    {
        public Vector2Int pos;
        public short hp;
        public short maxHp;
        public string tileSetId;
        public int tileSetIndex;
    }

    /// <summary>
    /// A treasure under the cookies: the cells it covers, its turn in degrees, its points and its
    /// tile set.
    /// </summary>
    public class CookieCrackerTreasure
    {
        public int treasureUUID;
        public Vector2Int[] pos;
        public int rot;
        public int value;
        public string tileSetId;

        public CookieCrackerTreasure(int treasureUUID, Vector2Int[] pos, int rot, int value, string tileSetId)
        {
            this.treasureUUID = treasureUUID;
            this.pos = pos;
            this.rot = rot;
            this.value = value;
            this.tileSetId = tileSetId;
        }
    }
}
