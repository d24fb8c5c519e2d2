/*
 * A value type naming a house by category and index. Two values with the same pair are equal and
 * hash alike, so HouseType can key dictionaries and sets. The named shortcuts use index 0, and
 * only Ours takes another index.
 */
using System;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Names one house: its category and its index among the houses of that category.
    /// </summary>
    public struct HouseType : IEquatable<HouseType>
    {
        public HouseCategory category;
        public int index;

        /// <summary>
        /// default(HouseType) is category None with index 0.
        /// </summary>
        public HouseType(HouseCategory category, int index = 0)
        {
            this.category = category;
            this.index = index;
        }

        public static HouseType Request => new HouseType(HouseCategory.Request);
        public static HouseType Event => new HouseType(HouseCategory.Event);
        public static HouseType Festival => new HouseType(HouseCategory.Festival);
        public static HouseType Merge => new HouseType(HouseCategory.Merge);
        public static HouseType DecorShop => new HouseType(HouseCategory.DecorShop);

        public static HouseType Ours(int index = 0) => new HouseType(HouseCategory.Ours, index);

        public bool Equals(HouseType other) => category == other.category && index == other.index;
        public override bool Equals(object obj) => obj is HouseType other && Equals(other);
        /// <summary>
        /// Multiplication binds before XOR. Ours has the value 2, so Ours with index 1 gives 794 ^
        /// 1, which is 795.
        /// </summary>
        public override int GetHashCode() => (int)category * 397 ^ index;
        public static bool operator ==(HouseType a, HouseType b) => a.Equals(b);
        public static bool operator !=(HouseType a, HouseType b) => !a.Equals(b);
        /// <summary>
        /// Produces text such as Ours_1, though for an aliased category any of its names may be
        /// printed.
        /// </summary>
        public override string ToString() => category + "_" + index;
    }
}
