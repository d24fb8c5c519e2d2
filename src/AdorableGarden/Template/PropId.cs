using System;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Which list of a floor's props a prop id points into: the props the floor starts with, or
    /// the collectible ones its perks add; a level rule may instead grow the floor's crop set.
    /// </summary>
    public enum PropType
    {
        INITIAL,
        COLLECTIBLE,
        CropSet,
        InitialProp = INITIAL,
    }

    /// <summary>
    /// A prop of a floor: its list (type) and its index in that list.
    /// </summary>
    public struct PropId : IEquatable<PropId>
    {
        public PropType type;
        public int index;

        public PropId(PropType type, int index)
        {
            this.type = type;
            this.index = index;
        }

        public PropType GetPropType() => type;

        public bool Equals(PropId other) => type == other.type && index == other.index;
        public override bool Equals(object obj) => obj is PropId other && Equals(other);
        public override int GetHashCode() => ((int)type * 397) ^ index;
        public static bool operator ==(PropId a, PropId b) => a.Equals(b);
        public static bool operator !=(PropId a, PropId b) => !a.Equals(b);
        public override string ToString() => type + "[" + index + "]";
    }

    /// <summary>
    /// What reaching floor level lvl upgrades: the prop at index of the initial props, or (as
    /// CropSet) the floor's crops.
    /// </summary>
    public class LvlPropIdRule
    {
        public int lvl;
        public PropType type;
        public int index;

        public PropType GetPropType() => type;
    }
}
