// Stand-in for the maker's NationalInstruments.Controls value types, which cannot be had here;
// written from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Primitives
{
    public interface IRange
    {
        object GetMinimum();

        object GetMaximum();
    }

    public interface ICustomRangeValueCommandParameter : IValueCommandParameter
    {
        IRange Range { get; }
    }
}

namespace NationalInstruments.Controls
{
    public sealed class Range<T> : IRange, IEquatable<Range<T>>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }

        public T Maximum { get; }

        public object GetMinimum() => Minimum;

        public object GetMaximum() => Maximum;

        public bool Equals(Range<T> other) =>
            other != null && EqualityComparer<T>.Default.Equals(Minimum, other.Minimum) && EqualityComparer<T>.Default.Equals(Maximum, other.Maximum);

        public override bool Equals(object obj) => Equals(obj as Range<T>);

        public override int GetHashCode() => HashCode.Combine(Minimum, Maximum);

        public override string ToString() => "[" + Minimum + ", " + Maximum + "]";
    }

    public static class Range
    {
        public static Range<T> Create<T>(T minimum, T maximum) => new Range<T>(minimum, maximum);
    }

    /// <summary>
    /// A number of any numeric type. Zero and One carry no type, so the first typed value decides
    /// the type; the sentinel stands for 'no value'.
    /// </summary>
    public sealed class DynamicNumber : IEquatable<DynamicNumber>
    {
        private readonly bool _isTyped;

        public DynamicNumber(object value)
            : this(value, true, false)
        {
        }

        private DynamicNumber(object value, bool isTyped, bool isSentinel)
        {
            Value = value;
            _isTyped = isTyped;
            IsSentinelValue = isSentinel;
        }

        public static DynamicNumber Zero { get; } = new DynamicNumber(0.0, false, false);

        public static DynamicNumber One { get; } = new DynamicNumber(1.0, false, false);

        /// <summary>The 'no value' number (needed by the stand-in editor).</summary>
        public static DynamicNumber Sentinel { get; } = new DynamicNumber(null, false, true);

        public object Value { get; }

        public Type Type => _isTyped ? Value?.GetType() : null;

        public bool IsSentinelValue { get; }

        public bool Equals(DynamicNumber other) =>
            other != null && IsSentinelValue == other.IsSentinelValue && Equals(Value, other.Value);

        public override bool Equals(object obj) => Equals(obj as DynamicNumber);

        public override int GetHashCode() => HashCode.Combine(Value, IsSentinelValue);

        public override string ToString() =>
            IsSentinelValue ? string.Empty : Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public enum PropertyChangeSource
    {
        UserInterface,
        Programmatic,
    }

    [Flags]
    public enum NumericTextBoxInteractionModes
    {
        ArrowKeys = 1,
        ButtonClicks = 2,
        ScrollWheel = 4,
        TextInput = 8,
    }

    public enum NumericCoercionMode
    {
        None,
    }

    public enum HorizontalLocation
    {
        Left,
        Right,
    }

    /// <summary>
    /// Formats the values of a numeric editor; a property type only here.
    /// </summary>
    public class ValueFormatter
    {
    }
}
