using System;

namespace Miraren.Numeric
{
    /// <summary>
    /// An idle-game quantity (coins, rates, multipliers), kept as a double.
    /// </summary>
    [Serializable]
    public partial struct IdleNum : IComparable<IdleNum>
    {
        public static readonly IdleNum zero = new IdleNum(0.0);
        public static readonly IdleNum one = new IdleNum(1.0);
        public static readonly IdleNum max_value = new IdleNum(double.MaxValue);

        public double value;

        public IdleNum(double value)
        {
            this.value = value;
        }

        public static implicit operator IdleNum(double value) => new IdleNum(value);
        public static explicit operator double(IdleNum num) => num.value;
        public static explicit operator float(IdleNum num) => (float)num.value;
        public static explicit operator long(IdleNum num) => (long)num.value;
        public static explicit operator int(IdleNum num) => (int)num.value;

        public static IdleNum operator +(IdleNum a, IdleNum b) => new IdleNum(a.value + b.value);
        public static IdleNum operator -(IdleNum a, IdleNum b) => new IdleNum(a.value - b.value);
        public static IdleNum operator -(IdleNum a) => new IdleNum(-a.value);
        public static IdleNum operator *(IdleNum a, IdleNum b) => new IdleNum(a.value * b.value);
        public static IdleNum operator /(IdleNum a, IdleNum b) => new IdleNum(a.value / b.value);
        public static bool operator ==(IdleNum a, IdleNum b) => a.value == b.value;
        public static bool operator !=(IdleNum a, IdleNum b) => a.value != b.value;
        public static bool operator <(IdleNum a, IdleNum b) => a.value < b.value;
        public static bool operator >(IdleNum a, IdleNum b) => a.value > b.value;
        public static bool operator <=(IdleNum a, IdleNum b) => a.value <= b.value;
        public static bool operator >=(IdleNum a, IdleNum b) => a.value >= b.value;

        /// <summary>
        /// Values under 1000 are rounded to whole numbers; larger ones are shown abbreviated and
        /// stay as they are.
        /// </summary>
        public IdleNum RoundBelow1K()
        {
            return Math.Abs(value) < 1000.0 ? new IdleNum(Math.Round(value)) : this;
        }

        /// <summary>
        /// Rounds to a whole number, and under 1000 to a multiple of 25 (at least 25 for a
        /// positive value).
        /// </summary>
        /// <summary>
        /// The nearest whole number, halves away from zero.
        /// </summary>
        public int RoundToInt()
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        public IdleNum RoundToIntAnd25Below1K()
        {
            if (value > 0.0 && value < 1000.0)
            {
                return new IdleNum(Math.Max(25.0, Math.Round(value / 25.0) * 25.0));
            }
            return new IdleNum(Math.Round(value));
        }

        /// <summary>
        /// Keeps the given number of leading digits and zeroes the rest, e.g. 123456 to 3 digits
        /// is 123000.
        /// </summary>
        public IdleNum Truncated(int digits)
        {
            if (value == 0.0 || double.IsInfinity(value) || double.IsNaN(value))
            {
                return this;
            }
            double scale = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Abs(value))) + 1 - digits);
            return scale <= 1.0 ? this : new IdleNum(Math.Truncate(value / scale) * scale);
        }

        /// <summary>
        /// The value as a plain number, for maths outside idle quantities.
        /// </summary>
        public SkyNum Standard()
        {
            return new SkyNum(value);
        }

        public int CompareTo(IdleNum other) => value.CompareTo(other.value);
        public override bool Equals(object obj) => obj is IdleNum other && other.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToValuesString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
