using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A pet tower run: its lines (each made when the player first picks in it), the line being
    /// played, the loot won so far and the ads watched.
    /// </summary>
    public class PetTowerData
    {
        public PetTowerGridLineData[] Lines;
        public int CurrentLine;
        public int AdsWatched;
        public List<LootChest> Loot = new List<LootChest>();

        public int LinesCount { get { return Lines.Length; } }

        public PetTowerData(int linesCount)
        {
            Lines = new PetTowerGridLineData[linesCount];
        }

        /// <summary>
        /// Adds a box's loot; a bomb has none and adds nothing.
        /// </summary>
        public void AddLoot(LootChest loot)
        {
            if (loot != null)
            {
                Loot.Add(loot);
            }
        }

        /// <summary>
        /// A copy whose lines and boxes can be changed without touching this run.
        /// </summary>
        public PetTowerData Clone()
        {
            PetTowerData clone = new PetTowerData(Lines.Length) { CurrentLine = CurrentLine, AdsWatched = AdsWatched, Loot = new List<LootChest>(Loot) };
            for (int i = 0; i < Lines.Length; i++)
            {
                clone.Lines[i] = Lines[i]?.Clone();
            }
            return clone;
        }
    }

    /// <summary>
    /// One line of the tower: its boxes, left to right.
    /// </summary>
    public class PetTowerGridLineData
    {
        public List<PetTowerGridItemData> Boxes = new List<PetTowerGridItemData>();

        /// <summary>
        /// True once a box of the line has been picked.
        /// </summary>
        public bool IsRevealed { get { return Boxes.Any(box => box.State == PetTowerGridItemData.States.PICKED); } }

        public PetTowerGridLineData Clone()
        {
            return new PetTowerGridLineData { Boxes = Boxes.Select(box => box.Clone()).ToList() };
        }
    }

    /// <summary>
    /// One box of the tower: its loot (none for a bomb), its look and its place (column, line).
    /// </summary>
    public class PetTowerGridItemData
    {
        public enum States
        {
            NEUTRAL,
            PICKED,
            /// <summary>Revealed by the player's pick: the view's name for PICKED.</summary>
            Loot = PICKED,
            /// <summary>Not revealed yet: the view's name for NEUTRAL.</summary>
            Closed = NEUTRAL,
        }

        public LootChest Loot;
        public bool IsFancy;
        public bool HasBigIcon;
        public Vector2Int Coord;
        public States State;

        public bool IsBomb { get { return Loot == null; } }

        public PetTowerGridItemData Clone()
        {
            return (PetTowerGridItemData)MemberwiseClone();
        }
    }
}
