// Stand-in for the maker's NationalInstruments.DataValues library, which cannot be had here;
// written from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using System.Globalization;

namespace NationalInstruments.DataValues
{
    /// <summary>
    /// A real number of extended precision, held here as a double. It converts to the CLR number
    /// types through IConvertible, so a range of Numbers can be compared as doubles.
    /// </summary>
    public readonly struct Number : IConvertible, IEquatable<Number>
    {
        private readonly double _value;

        public Number(double value)
        {
            _value = value;
        }

        public static explicit operator double(Number number) => number._value;

        public bool Equals(Number other) => _value.Equals(other._value);

        public override bool Equals(object obj) => obj is Number other && Equals(other);

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString() => _value.ToString(CultureInfo.InvariantCulture);

        public TypeCode GetTypeCode() => TypeCode.Object;

        public bool ToBoolean(IFormatProvider provider) => _value != 0.0;

        public byte ToByte(IFormatProvider provider) => Convert.ToByte(_value, provider);

        public char ToChar(IFormatProvider provider) => Convert.ToChar(_value, provider);

        public DateTime ToDateTime(IFormatProvider provider) => Convert.ToDateTime(_value, provider);

        public decimal ToDecimal(IFormatProvider provider) => Convert.ToDecimal(_value, provider);

        public double ToDouble(IFormatProvider provider) => _value;

        public short ToInt16(IFormatProvider provider) => Convert.ToInt16(_value, provider);

        public int ToInt32(IFormatProvider provider) => Convert.ToInt32(_value, provider);

        public long ToInt64(IFormatProvider provider) => Convert.ToInt64(_value, provider);

        public sbyte ToSByte(IFormatProvider provider) => Convert.ToSByte(_value, provider);

        public float ToSingle(IFormatProvider provider) => (float)_value;

        public string ToString(IFormatProvider provider) => _value.ToString(provider);

        public object ToType(Type conversionType, IFormatProvider provider) =>
            conversionType == typeof(Number) ? this : Convert.ChangeType(_value, conversionType, provider);

        public ushort ToUInt16(IFormatProvider provider) => Convert.ToUInt16(_value, provider);

        public uint ToUInt32(IFormatProvider provider) => Convert.ToUInt32(_value, provider);

        public ulong ToUInt64(IFormatProvider provider) => Convert.ToUInt64(_value, provider);
    }

    /// <summary>
    /// A complex number of two Numbers; not IConvertible.
    /// </summary>
    public readonly struct ComplexNumber
    {
        private ComplexNumber(Number real, Number imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public Number Real { get; }

        public Number Imaginary { get; }

        public static ComplexNumber Create(Number real, Number imaginary) => new ComplexNumber(real, imaginary);

        public override string ToString() => Real + " + " + Imaginary + "i";
    }
}
