using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization.Formatters;

using NationalInstruments;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using Range = NationalInstruments.Controls.Range;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Utility methods for clamping and getting limits on numbers.
    /// </summary>
    public static class NumericRangeHelpers
    {
        /// <summary>
        /// Constrains a value to the default range for its type. If the provided value is 
        /// lower than or higher than the lowest or highest possible value of the type it
        /// will be set to the appropriate boundary for that type. If the value does not
        /// lie outside of the range, it is unmodified.
        /// </summary>
        /// <param name="value">The value that will be verified to be within the range of its type.</param>
        /// <param name="valueType">The type of the provided value.</param>
        /// <returns>The value after being clamped to its boundaries.</returns>
        public static object ClampToRange(object value, NIType valueType)
        {
            // The value itself is returned when it cannot be parsed, so a non-numeric input comes
            // back unchanged rather than replaced.
            return ClampToRange(value, valueType, value);
        }

        /// <summary>
        /// Constrains a value to the default range for its type. If the provided value is 
        /// lower than or higher than the lowest or highest possible value of the type it
        /// will be set to the appropriate boundary for that type. If the value does not
        /// lie outside of the range, it is unmodified.
        /// </summary>
        /// <param name="value">The value that will be verified to be within the range of its type.</param>
        /// <param name="valueType">The type of the provided value.</param>
        /// <param name="returnForInvalidValue">The value to return if the provided value is not a valid number.</param>
        /// <returns>The value after being clamped to its boundaries.</returns>
        public static object ClampToRange(object value, NIType valueType, object returnForInvalidValue)
        {
            var isOverflow = false;
            var isUnderflow = false;
            var valueString = value != null ? value.ToString() : string.Empty;
            // Infinity is excluded so a floating-point value beyond the finite limits clamps to
            // MinValue or MaxValue, not to an infinite bound.
            var range = GetMaximumRange(valueType, false);
            try
            {
                // Without AllowDecimalPoint an integer type rejects "1.5" with a FormatException,
                // which returns returnForInvalidValue instead of rounding.
                var style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent;
                // An Adapt type is parsed as the type it carries, as GetMaximumRange does.
                if ((valueType.GetKind() == NITypeKind.Adapt ? valueType.GetDataType() : valueType).IsFloatingPoint())
                {
                    style |= NumberStyles.AllowDecimalPoint;
                }                
                // Every type, including 64-bit integers, is compared as a double, so values near
                // Int64 or UInt64 limits lose precision in the comparison.
                var doubleValue = double.Parse(valueString, style, CultureInfo.InvariantCulture);

                // Don't compare CurrentValue and MaxValue with Equals().
                // Equals() appears to include type conversion issues that cause it to report not-equal
                // in some cases where they are equal.
                if (range != null)
                {
                    // A range whose bounds cannot convert to double, such as a complex range,
                    // makes ChangeType throw an InvalidCastException.
                    isOverflow = doubleValue > (double)Convert.ChangeType(range.GetMaximum(), typeof(double), CultureInfo.InvariantCulture);
                    isUnderflow = doubleValue < (double)Convert.ChangeType(range.GetMinimum(), typeof(double), CultureInfo.InvariantCulture);
                }
            }
            catch (OverflowException)
            {
                // On .NET Core 3.0 and later double.Parse returns infinity instead of throwing
                // OverflowException, so the comparisons above normally detect out-of-range text
                // and this branch is rarely reached.
                if (valueString.TrimStart()[0] == '-') { isUnderflow = true; }
                else { isOverflow = true; }
            }
            catch (FormatException)
            {
                // Text that is not a number, or is empty, lands here; a null value was turned into
                // an empty string above, so it also ends up here.
                return returnForInvalidValue;
            }
            catch (ArgumentNullException)
            {
                return returnForInvalidValue;
            }
            catch (InvalidCastException)
            {
                // The bounds of a complex range do not convert to double, so the value cannot be
                // compared with them.
                return returnForInvalidValue;
            }
            // At this point we know that the new value is >= maximum value
            // for that data type's range - because the validation framework
            // will prevent the new value from getting entered even if it 
            // is not compatible with the data type.
            if (isOverflow && range != null)
                return range.GetMaximum();

            // Likewise, at this point we know that the new value is <= the minimum value.
            if (isUnderflow && range != null)
                return range.GetMinimum();

            // The original object is returned, not the parsed double, so an in-range value keeps
            // its type and formatting.
            return value;
        }

        /// <summary>
        /// Returns the step increment of the specified data type. 
        /// </summary>
        /// <param name="valueType">The data type to get the step increment of.</param>
        /// <returns>The step increment of the specified data type.</returns>
        public static double GetDelta(NIType valueType)
        {
            // The step is the smallest nonzero change the type can hold, used as the increment for
            // stepping.
            switch (valueType.GetKind())
            {
                case NITypeKind.I8:
                case NITypeKind.I16:
                case NITypeKind.I32:
                case NITypeKind.I64:
                case NITypeKind.U8:
                case NITypeKind.U16:
                case NITypeKind.U32:
                case NITypeKind.U64:
                    return 1.0;

                case NITypeKind.DBL:
                case NITypeKind.CDB:
                    // Double.Epsilon is the smallest positive subnormal value, about 4.9E-324, not
                    // the gap between 1.0 and the next double.
                    return Double.Epsilon;

                case NITypeKind.SGL:
                case NITypeKind.CSG:
                    return Single.Epsilon;

                case NITypeKind.FixedPoint:
                case NITypeKind.ComplexFixedPoint:
                case NITypeKind.FixedPointAnyWidth:
                case NITypeKind.ComplexFixedPointAnyWidth:
                    // Fixed-point types take their step from the type's own word and integer
                    // lengths rather than a fixed constant.
                    return (double)valueType.Delta();
            }
            // Kinds not listed, including Adapt, give a step of 0.
            return 0.0;
        }

        /// <summary>
        /// Returns the absolute maximum range of the specified data type. 
        /// </summary>
        /// <param name="valueType">The data type to get the maximum range of.</param>
        /// <param name="allowsInfinity">If true, the range may include infinity. If false, the range will not include infinity.</param>
        /// <returns>The absolute maximum range of the specified data type.</returns>
        public static IRange GetMaximumRange(NIType valueType, bool allowsInfinity)
        {
            var kind = valueType.GetKind();
            IRange range = null;
            // An Adapt type carries an underlying data type, and the range is taken from that
            // type.
            if (kind.Equals(NITypeKind.Adapt))
            {
                valueType = valueType.GetDataType();
                kind = valueType.GetKind();
            }
            switch (kind)
            {
                case NITypeKind.I8:
                    // Each bound is created as the type's own CLR type so the range holds values
                    // of that type, not widened integers.
                    range = Range.Create((sbyte)SByte.MinValue, (sbyte)SByte.MaxValue);
                    break;

                case NITypeKind.I16:
                    range = Range.Create((short)Int16.MinValue, (short)Int16.MaxValue);
                    break;

                case NITypeKind.I32:
                    range = Range.Create((int)Int32.MinValue, (int)Int32.MaxValue);
                    break;

                case NITypeKind.I64:
                    range = Range.Create((long)Int64.MinValue, (long)Int64.MaxValue);
                    break;

                case NITypeKind.U8:
                    range = Range.Create((byte)Byte.MinValue, (byte)Byte.MaxValue);
                    break;

                case NITypeKind.U16:
                    range = Range.Create((UInt16)UInt16.MinValue, (UInt16)UInt16.MaxValue);
                    break;

                case NITypeKind.U32:
                    range = Range.Create((UInt32)UInt32.MinValue, (UInt32)UInt32.MaxValue);
                    break;

                case NITypeKind.U64:
                    range = Range.Create((UInt64)UInt64.MinValue, (UInt64)UInt64.MaxValue);
                    break;

                case NITypeKind.DBL:
                    // With allowsInfinity true the bounds are the infinities themselves, so no
                    // finite input is ever out of range.
                    range = allowsInfinity
                        ? Range.Create(Double.NegativeInfinity, Double.PositiveInfinity)
                        : Range.Create(Double.MinValue, Double.MaxValue);
                    break;

                case NITypeKind.SGL:
                    range = allowsInfinity
                        ? Range.Create(Single.NegativeInfinity, Single.PositiveInfinity)
                        : Range.Create(Single.MinValue, Single.MaxValue);
                    break;

                case NITypeKind.CSG:
                    range = allowsInfinity
                        ? Range.Create(new ComplexSingle(Single.NegativeInfinity, Single.NegativeInfinity), new ComplexSingle(Single.PositiveInfinity, Single.PositiveInfinity))
                        : Range.Create(new ComplexSingle(Single.MinValue, Single.MinValue), new ComplexSingle(Single.MaxValue, Single.MaxValue));
                    break;

                case NITypeKind.CDB:
                    range = allowsInfinity
                        ? Range.Create(new ComplexDouble(Double.NegativeInfinity, Double.NegativeInfinity), new ComplexDouble(Double.PositiveInfinity, Double.PositiveInfinity))
                        : Range.Create(new ComplexDouble(Double.MinValue, Double.MinValue), new ComplexDouble(Double.MaxValue, Double.MaxValue));
                    break;

                case NITypeKind.FixedPoint:
                case NITypeKind.ComplexFixedPoint:
                case NITypeKind.FixedPointAnyWidth:
                case NITypeKind.ComplexFixedPointAnyWidth:
                    // Fixed-point limits depend on the type's configured width and sign, so they
                    // are read from the type instead of a constant.
                    var maximumNumber = valueType.RangeMax();
                    var minimumNumber = valueType.RangeMin();
                    // Complex fixed-point types use the same real limits for both parts.
                    if (valueType.IsAnyComplexFixedPoint())
                    {
                        var minimum = ComplexNumber.Create(minimumNumber, minimumNumber);
                        var maximum = ComplexNumber.Create(maximumNumber, maximumNumber);
                        range = Range.Create(minimum, maximum);
                        break;
                    }
                    range = Range.Create(minimumNumber, maximumNumber);

                    break;

                default:
                    // Any other kind throws, so callers such as ClampToRange raise this exception
                    // for non-numeric types rather than receiving a null range.
                    throw new InvalidOperationException("Unknown data type: " + valueType);
            }
            return range;
        }
    }
}
