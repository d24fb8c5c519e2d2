using System;

namespace Miraren.Numeric
{
    /// <summary>
    /// An idle-game quantity (coins, rates, multipliers), kept as a double.
    /// </summary>
    [Serializable]
    public struct IdleNum : IComparable<IdleNum>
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

        public int CompareTo(IdleNum other) => value.CompareTo(other.value);
        public override bool Equals(object obj) => obj is IdleNum other && other.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }
}
