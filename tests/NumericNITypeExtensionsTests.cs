/*
 * Checks the mapping from a CLR type to an NIType kind. Double maps to DBL, Number maps to EXT,
 * and an enum maps by its underlying type. A type with no mapping, such as bool, throws
 * NotImplementedException.
 */
using System;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using Xunit;

namespace NationalInstruments.FuseControls.Tests
{
    public class NumericNITypeExtensionsTests
    {
        /// <summary>
        /// The enum has no members because only its ushort backing matters to the U16 case.
        /// </summary>
        private enum UShortBacked : ushort
        {
        }

        [Theory]
        [InlineData(typeof(double), NITypeKind.DBL)]
        [InlineData(typeof(UShortBacked), NITypeKind.U16)]
        [InlineData(typeof(Number), NITypeKind.EXT)]
        public void GetNumericNIType_MapsTheType(Type type, NITypeKind expected)
        {
            Assert.Equal(expected, type.GetNumericNIType().GetKind());
        }

        [Fact]
        public void GetNumericNIType_ThrowsForATypeWithNoMapping()
        {
            Assert.Throws<NotImplementedException>(() => typeof(bool).GetNumericNIType());
        }
    }
}
