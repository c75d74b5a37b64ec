// Stand-in for the maker's NationalInstruments.DataTypes library, which cannot be had here;
// written from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using NationalInstruments.DataValues;

namespace NationalInstruments.DataTypes
{
    /// <summary>
    /// The kinds of data type that the library names.
    /// </summary>
    public enum NITypeKind
    {
        I8,
        I16,
        I32,
        I64,
        U8,
        U16,
        U32,
        U64,
        SGL,
        DBL,
        EXT,
        CSG,
        CDB,
        CXT,
        FixedPoint,
        ComplexFixedPoint,
        FixedPointAnyWidth,
        ComplexFixedPointAnyWidth,
        String,
        Timestamp,
        Adapt,
    }

    /// <summary>
    /// A data type: its kind, and for fixed-point kinds its signedness and widths, for Adapt the
    /// type it carries.
    /// </summary>
    public sealed class NIType
    {
        private readonly NITypeKind _kind;
        private readonly NIType _dataType;
        private readonly bool _isSigned;
        private readonly int _wordLength;
        private readonly int _integerWordLength;

        internal NIType(NITypeKind kind, NIType dataType = null, bool isSigned = false, int wordLength = 0, int integerWordLength = 0)
        {
            _kind = kind;
            _dataType = dataType;
            _isSigned = isSigned;
            _wordLength = wordLength;
            _integerWordLength = integerWordLength;
        }

        public NITypeKind GetKind() => _kind;

        /// <summary>The type an Adapt type carries; null for other kinds.</summary>
        public NIType GetDataType() => _dataType;

        public bool IsFloatingPoint() => _kind is NITypeKind.SGL or NITypeKind.DBL or NITypeKind.EXT or NITypeKind.CSG or NITypeKind.CDB or NITypeKind.CXT;

        public bool IsAnyComplexFixedPoint() => _kind is NITypeKind.ComplexFixedPoint or NITypeKind.ComplexFixedPointAnyWidth;

        public bool IsTimestamp() => _kind == NITypeKind.Timestamp;

        /// <summary>The step of a fixed-point type: 2^(integer word length - word length).</summary>
        public Number Delta() => new Number(Math.Pow(2.0, _integerWordLength - _wordLength));

        /// <summary>The smallest value of a fixed-point type.</summary>
        public Number RangeMin() => _isSigned ? new Number(-Math.Pow(2.0, _integerWordLength - 1)) : new Number(0.0);

        /// <summary>The largest value of a fixed-point type.</summary>
        public Number RangeMax() => new Number(Math.Pow(2.0, _integerWordLength - (_isSigned ? 1 : 0)) - (double)Delta());

        public override string ToString()
        {
            switch (_kind)
            {
                case NITypeKind.FixedPoint:
                case NITypeKind.ComplexFixedPoint:
                case NITypeKind.FixedPointAnyWidth:
                case NITypeKind.ComplexFixedPointAnyWidth:
                    return $"{_kind}({(_isSigned ? "signed" : "unsigned")}, {_wordLength}, {_integerWordLength})";
                case NITypeKind.Adapt:
                    return $"Adapt({_dataType})";
                default:
                    return _kind.ToString();
            }
        }
    }

    /// <summary>
    /// Hands out data types.
    /// </summary>
    public class NITypeFactory
    {
        public NIType Int8 => new NIType(NITypeKind.I8);

        public NIType Int16 => new NIType(NITypeKind.I16);

        public NIType Int32 => new NIType(NITypeKind.I32);

        public NIType Int64 => new NIType(NITypeKind.I64);

        public NIType UInt8 => new NIType(NITypeKind.U8);

        public NIType UInt16 => new NIType(NITypeKind.U16);

        public NIType UInt32 => new NIType(NITypeKind.U32);

        public NIType UInt64 => new NIType(NITypeKind.U64);

        public NIType Single => new NIType(NITypeKind.SGL);

        public NIType Double => new NIType(NITypeKind.DBL);

        public NIType Extended => new NIType(NITypeKind.EXT);

        public NIType ComplexSingle => new NIType(NITypeKind.CSG);

        public NIType ComplexDouble => new NIType(NITypeKind.CDB);

        public NIType ComplexExtended => new NIType(NITypeKind.CXT);

        public NIType String => new NIType(NITypeKind.String);

        public NIType Timestamp => new NIType(NITypeKind.Timestamp);

        public NIType CreateFixedPoint(bool isSigned, int wordLength, int integerWordLength) =>
            new NIType(NITypeKind.FixedPoint, null, isSigned, wordLength, integerWordLength);

        public NIType CreateComplexFixedPoint(bool isSigned, int wordLength, int integerWordLength) =>
            new NIType(NITypeKind.ComplexFixedPoint, null, isSigned, wordLength, integerWordLength);

        public NIType CreateAdapt(NIType dataType) => new NIType(NITypeKind.Adapt, dataType);
    }
}
