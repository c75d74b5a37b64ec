/*
 * Tests NumericRangeHelpers against NITypes from one shared factory. The tests cover the widest
 * range of each type family, clamping parsed text into that range, the fallback value for input
 * that is not a number of the type, and the step of each type. Each case table feeds an xUnit
 * theory as member data, so adding a row adds a case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NationalInstruments.Controls;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using Xunit;

namespace NationalInstruments.FuseControls.Tests
{
    public class NumericRangeHelpersTests
    {
        private static readonly NITypeFactory Types = new NITypeFactory();

        // Fixed point with word length 8 and integer word length 4: step 2^-4.
        private static readonly NIType SignedFixed = Types.CreateFixedPoint(true, 8, 4);

        /// <summary>
        /// Each bound is expected boxed as its family's own CLR type: sbyte, ushort, ComplexDouble,
        /// Number or ComplexNumber. An Adapt type takes the bounds of the type it carries. For the
        /// signed fixed type the minimum is -2^(4-1) = -8 and the maximum is 2^3 - 0.0625 = 7.9375.
        /// The unsigned one gives 2^4 - 0.0625 = 15.9375. Doubles reach the infinities only when
        /// infinity is allowed.
        /// </summary>
        public static IEnumerable<object[]> MaximumRanges() => new[]
        {
            new object[] { Types.Int8, false, (sbyte)-128, (sbyte)127 },
            new object[] { Types.UInt16, false, (ushort)0, ushort.MaxValue },
            new object[] { Types.Double, false, double.MinValue, double.MaxValue },
            new object[] { Types.Double, true, double.NegativeInfinity, double.PositiveInfinity },
            new object[] { Types.ComplexDouble, false, new ComplexDouble(double.MinValue, double.MinValue), new ComplexDouble(double.MaxValue, double.MaxValue) },
            new object[] { SignedFixed, false, new Number(-8.0), new Number(7.9375) },
            new object[] { Types.CreateFixedPoint(false, 8, 4), false, new Number(0.0), new Number(15.9375) },
            new object[] { Types.CreateComplexFixedPoint(true, 8, 4), false, ComplexNumber.Create(new Number(-8.0), new Number(-8.0)), ComplexNumber.Create(new Number(7.9375), new Number(7.9375)) },
            new object[] { Types.CreateAdapt(Types.Int16), false, short.MinValue, short.MaxValue },
            new object[] { Types.CreateAdapt(SignedFixed), false, new Number(-8.0), new Number(7.9375) },
        };

        [Theory]
        [MemberData(nameof(MaximumRanges))]
        public void GetMaximumRange_GivesTheBoundsOfTheTypeFamily(NIType type, bool allowsInfinity, object minimum, object maximum)
        {
            var range = NumericRangeHelpers.GetMaximumRange(type, allowsInfinity);

            // object.Equals on boxed values also checks the CLR type of each bound.
            Assert.Equal(minimum, range.GetMinimum());
            Assert.Equal(maximum, range.GetMaximum());
        }

        [Fact]
        public void GetMaximumRange_ThrowsForANonNumericKind()
        {
            // The String kind has no numeric bounds, so an InvalidOperationException is expected.
            Assert.Throws<InvalidOperationException>(() => NumericRangeHelpers.GetMaximumRange(Types.String, false));
        }

        /// <summary>
        /// The Int8 row parses to 200, which is above the sbyte maximum of 127, so it is expected
        /// to clamp to that bound as an sbyte.
        /// </summary>
        public static IEnumerable<object[]> OutOfRangeValues() => new[]
        {
            new object[] { Types.Int8, "200", (sbyte)127 },
            // Parses to negative infinity, which must clamp to the finite minimum.
            new object[] { Types.Double, "-1e400", double.MinValue },
        };

        [Theory]
        [MemberData(nameof(OutOfRangeValues))]
        public void ClampToRange_OutOfRangeGivesTheNearestBound(NIType type, string value, object expected)
        {
            Assert.Equal(expected, NumericRangeHelpers.ClampToRange(value, type));
        }

        public static IEnumerable<object[]> FloatingPointTypes() => new[]
        {
            new object[] { Types.Double },
            new object[] { Types.CreateAdapt(Types.Double) },
        };

        [Theory]
        [MemberData(nameof(FloatingPointTypes))]
        public void ClampToRange_InRangeGivesTheSameObjectBack(NIType type)
        {
            // Not a string, so the object given back cannot be the text it was parsed from.
            var value = new StringBuilder("1.5");

            // An in-range value is expected back as the very same reference rather than as a
            // converted copy. The third argument is what an invalid value would give.
            Assert.Same(value, NumericRangeHelpers.ClampToRange(value, type, "invalid"));
        }

        /// <summary>
        /// Each row must fail: text that is no number at all, and a fraction given for an integer
        /// type.
        /// </summary>
        public static IEnumerable<object[]> InvalidValues() => new[]
        {
            new object[] { Types.Double, "abc" },
            new object[] { Types.Int32, "1.5" },
            // A complex range cannot be compared with a real number.
            new object[] { Types.ComplexDouble, "1" },
        };

        [Theory]
        [MemberData(nameof(InvalidValues))]
        public void ClampToRange_NotANumberOfTheTypeGivesTheInvalidValue(NIType type, string value)
        {
            var invalid = new object();

            Assert.Same(invalid, NumericRangeHelpers.ClampToRange(value, type, invalid));
        }

        /// <summary>
        /// The expected steps are 1 for an integer type, the smallest positive double for DBL,
        /// 2^(4-8) = 0.0625 for the signed fixed type, and 0 for a non-numeric kind such as String.
        /// </summary>
        public static IEnumerable<object[]> Deltas() => new[]
        {
            new object[] { Types.Int32, 1.0 },
            new object[] { Types.Double, double.Epsilon },
            new object[] { SignedFixed, 0.0625 },
            new object[] { Types.String, 0.0 },
        };

        [Theory]
        [MemberData(nameof(Deltas))]
        public void GetDelta_GivesTheStepOfTheType(NIType type, double expected)
        {
            Assert.Equal(expected, NumericRangeHelpers.GetDelta(type));
        }
    }
}
