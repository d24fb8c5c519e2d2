/*
 * Wraps one double as an immutable value type, so balance numbers mix freely with int, long, float
 * and double through implicit conversions. Going back to a narrower type needs an explicit cast or
 * one of the rounding helpers. Arithmetic and comparisons work straight on the stored double.
 */
using System;

namespace Miraren.Numeric
{
    /// <summary>
    /// The games' number for balance values (costs, perks, weights): a double with rounding helpers.
    /// </summary>
    public struct SkyNum : IComparable<SkyNum>, IEquatable<SkyNum>
    {
        public static readonly SkyNum Zero = new SkyNum(0d);
        public static readonly SkyNum One = new SkyNum(1d);
        public static readonly SkyNum MaxValue = new SkyNum(double.MaxValue);

        /// <summary>
        /// Kept when a template is copied through JSON (FullSerializerUtil), e.g. a chest's drop count.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        readonly double value;

        public SkyNum(double value)
        {
            this.value = value;
        }

        /// <summary>
        /// Halves round away from zero: 2.5 gives 3 and -2.5 gives -3, where the default banker's
        /// rounding would give 2 and -2.
        /// </summary>
        public int RoundToInt() => (int)Math.Round(value, MidpointRounding.AwayFromZero);
        public long RoundToLong() => (long)Math.Round(value, MidpointRounding.AwayFromZero);
        public static long RoundToLong(SkyNum num) => num.RoundToLong();
        /// <summary>
        /// Floor always goes down, so -1.5 gives -2.
        /// </summary>
        public int FloorToInt() => (int)Math.Floor(value);
        public long FloorToLong() => (long)Math.Floor(value);
        public long CeilToLong() => (long)Math.Ceiling(value);
        public double ToDouble() => value;

        public static implicit operator SkyNum(int v) => new SkyNum(v);
        public static implicit operator SkyNum(long v) => new SkyNum(v);
        /// <summary>
        /// Every float converts exactly to double, so this conversion loses nothing.
        /// </summary>
        public static implicit operator SkyNum(float v) => new SkyNum(v);
        public static implicit operator SkyNum(double v) => new SkyNum(v);
        public static explicit operator float(SkyNum v) => (float)v.value;
        public static explicit operator double(SkyNum v) => v.value;
        /// <summary>
        /// The explicit casts truncate toward zero: 2.7 gives 2 and -2.7 gives -2, unlike
        /// FloorToInt.
        /// </summary>
        public static explicit operator int(SkyNum v) => (int)v.value;
        public static explicit operator long(SkyNum v) => (long)v.value;

        public static SkyNum operator +(SkyNum a, SkyNum b) => new SkyNum(a.value + b.value);
        public static SkyNum operator -(SkyNum a, SkyNum b) => new SkyNum(a.value - b.value);
        public static SkyNum operator -(SkyNum a) => new SkyNum(-a.value);
        public static SkyNum operator *(SkyNum a, SkyNum b) => new SkyNum(a.value * b.value);
        public static SkyNum operator /(SkyNum a, SkyNum b) => new SkyNum(a.value / b.value);
        public static bool operator <(SkyNum a, SkyNum b) => a.value < b.value;
        public static bool operator >(SkyNum a, SkyNum b) => a.value > b.value;
        public static bool operator <=(SkyNum a, SkyNum b) => a.value <= b.value;
        public static bool operator >=(SkyNum a, SkyNum b) => a.value >= b.value;
        /// <summary>
        /// Exact double comparison, so 0.1 + 0.2 does not equal 0.3.
        /// </summary>
        public static bool operator ==(SkyNum a, SkyNum b) => a.value == b.value;
        public static bool operator !=(SkyNum a, SkyNum b) => a.value != b.value;

        /// <summary>
        /// double.CompareTo sorts NaN below every number and equal to itself, while == treats NaN
        /// as unequal.
        /// </summary>
        public int CompareTo(SkyNum other) => value.CompareTo(other.value);
        public bool Equals(SkyNum other) => value == other.value;
        public override bool Equals(object obj) => obj is SkyNum other && Equals(other);
        public override int GetHashCode() => value.GetHashCode();
        /// <summary>
        /// The invariant culture keeps the decimal point a dot whatever the device's locale.
        /// </summary>
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
