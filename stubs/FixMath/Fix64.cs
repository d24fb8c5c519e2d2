// Stand-in for FixMath.NET: Fix64, a signed Q31.32 fixed-point number whose arithmetic saturates.
using System;

namespace FixMath.NET
{
    public readonly struct Fix64 : IEquatable<Fix64>
    {
        const int FractionalBits = 32;
        const long OneRaw = 1L << FractionalBits;

        public static readonly Fix64 Zero = new Fix64(0);
        public static readonly Fix64 One = new Fix64(OneRaw);

        public readonly long RawValue;

        Fix64(long rawValue)
        {
            RawValue = rawValue;
        }

        static Fix64 Saturate(Int128 raw) => new Fix64(raw > long.MaxValue ? long.MaxValue : raw < long.MinValue ? long.MinValue : (long)raw);

        public static Fix64 operator +(Fix64 a, Fix64 b) => Saturate((Int128)a.RawValue + b.RawValue);
        public static Fix64 operator -(Fix64 a, Fix64 b) => Saturate((Int128)a.RawValue - b.RawValue);
        public static Fix64 operator -(Fix64 a) => Saturate(-(Int128)a.RawValue);
        public static Fix64 operator *(Fix64 a, Fix64 b) => Saturate(((Int128)a.RawValue * b.RawValue) >> FractionalBits);

        public static Fix64 operator /(Fix64 a, Fix64 b)
        {
            if (b.RawValue == 0)
            {
                throw new DivideByZeroException();
            }
            return Saturate(((Int128)a.RawValue << FractionalBits) / b.RawValue);
        }

        public static bool operator ==(Fix64 a, Fix64 b) => a.RawValue == b.RawValue;
        public static bool operator !=(Fix64 a, Fix64 b) => a.RawValue != b.RawValue;
        public static bool operator <(Fix64 a, Fix64 b) => a.RawValue < b.RawValue;
        public static bool operator >(Fix64 a, Fix64 b) => a.RawValue > b.RawValue;
        public static bool operator <=(Fix64 a, Fix64 b) => a.RawValue <= b.RawValue;
        public static bool operator >=(Fix64 a, Fix64 b) => a.RawValue >= b.RawValue;

        /// <summary>
        /// This stub clamps to the largest or smallest raw value when value times 2^32 overflows,
        /// while FixMath.NET multiplies by one and lets the product wrap.
        /// </summary>
        public static explicit operator Fix64(long value) => Saturate((Int128)value << FractionalBits);
        /// <summary>
        /// This stub rounds value times 2^32 to the nearest raw value, with halves going to even
        /// through Math.Round, and saturates on overflow. FixMath.NET casts instead, which
        /// truncates toward zero: a value of 1.5 times 2^-32 gives raw 2 here but raw 1 there.
        /// </summary>
        public static explicit operator Fix64(double value) => Saturate((Int128)Math.Round(value * OneRaw));
        public static explicit operator long(Fix64 value) => value.RawValue >> FractionalBits;
        public static explicit operator double(Fix64 value) => (double)value.RawValue / OneRaw;
        public static explicit operator float(Fix64 value) => (float)((double)value.RawValue / OneRaw);

        /// <summary>Largest whole number not above x.</summary>
        public static Fix64 Floor(Fix64 x) => new Fix64(x.RawValue & ~(OneRaw - 1));

        public static Fix64 Ceiling(Fix64 x) => (x.RawValue & (OneRaw - 1)) == 0 ? x : Floor(x) + One;

        /// <summary>Nearest whole number; halves go to the even one.</summary>
        public static Fix64 Round(Fix64 x)
        {
            long fraction = x.RawValue & (OneRaw - 1);
            Fix64 floor = Floor(x);
            if (fraction < OneRaw / 2 || (fraction == OneRaw / 2 && ((floor.RawValue >> FractionalBits) & 1) == 0))
            {
                return floor;
            }
            return floor + One;
        }

        public bool Equals(Fix64 other) => RawValue == other.RawValue;
        public override bool Equals(object obj) => obj is Fix64 other && Equals(other);
        public override int GetHashCode() => RawValue.GetHashCode();
        public override string ToString() => ((double)this).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
