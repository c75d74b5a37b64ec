// Stand-in for the maker's NationalInstruments library (root namespace), which cannot be had
// here; written from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NationalInstruments
{
    /// <summary>
    /// A complex number of two singles. It is not IConvertible, so a complex range cannot be
    /// compared as a double.
    /// </summary>
    public readonly struct ComplexSingle
    {
        public ComplexSingle(float real, float imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public float Real { get; }

        public float Imaginary { get; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} + {1}i", Real, Imaginary);
    }

    /// <summary>
    /// A complex number of two doubles; not IConvertible.
    /// </summary>
    public readonly struct ComplexDouble
    {
        public ComplexDouble(double real, double imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public double Real { get; }

        public double Imaginary { get; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} + {1}i", Real, Imaginary);
    }

    /// <summary>
    /// A span of time as whole seconds and a fraction of a second in units of 2^-64 seconds.
    /// </summary>
    public readonly struct PrecisionTimeSpan : IEquatable<PrecisionTimeSpan>, IComparable<PrecisionTimeSpan>
    {
        private const double FractionUnit = 18446744073709551616.0; // 2^64

        public PrecisionTimeSpan(long seconds, long fraction)
        {
            WholeSeconds = seconds;
            Fraction = unchecked((ulong)fraction);
        }

        private PrecisionTimeSpan(long seconds, ulong fraction)
        {
            WholeSeconds = seconds;
            Fraction = fraction;
        }

        public static PrecisionTimeSpan MinValue { get; } = new PrecisionTimeSpan(long.MinValue, 0UL);

        public static PrecisionTimeSpan MaxValue { get; } = new PrecisionTimeSpan(long.MaxValue, ulong.MaxValue);

        public long WholeSeconds { get; }

        public ulong Fraction { get; }

        /// <summary>The span in seconds (needed by the stand-in text box).</summary>
        public double TotalSeconds => WholeSeconds + Fraction / FractionUnit;

        /// <summary>Makes a span from a number of seconds (needed by the stand-in text box).</summary>
        public static PrecisionTimeSpan FromSeconds(double seconds)
        {
            if (seconds <= long.MinValue)
                return MinValue;
            if (seconds >= long.MaxValue)
                return MaxValue;
            var whole = Math.Floor(seconds);
            return new PrecisionTimeSpan((long)whole, (ulong)Math.Min((seconds - whole) * FractionUnit, ulong.MaxValue));
        }

        /// <summary>Parses a number of seconds written in the invariant culture.</summary>
        public static bool TryParse(string text, out PrecisionTimeSpan value)
        {
            var parsed = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && !double.IsNaN(seconds);
            value = parsed ? FromSeconds(seconds) : default;
            return parsed;
        }

        public int CompareTo(PrecisionTimeSpan other)
        {
            var result = WholeSeconds.CompareTo(other.WholeSeconds);
            return result != 0 ? result : Fraction.CompareTo(other.Fraction);
        }

        public bool Equals(PrecisionTimeSpan other) => WholeSeconds == other.WholeSeconds && Fraction == other.Fraction;

        public override bool Equals(object obj) => obj is PrecisionTimeSpan other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(WholeSeconds, Fraction);

        public static bool operator ==(PrecisionTimeSpan left, PrecisionTimeSpan right) => left.Equals(right);

        public static bool operator !=(PrecisionTimeSpan left, PrecisionTimeSpan right) => !left.Equals(right);

        public override string ToString() => TotalSeconds.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Helpers on collections.
    /// </summary>
    public static class EnumerableHelper
    {
        public static void AddRange<T>(ICollection<T> target, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                target.Add(item);
            }
        }
    }
}
