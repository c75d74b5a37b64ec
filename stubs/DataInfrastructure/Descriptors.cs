// Stand-in for the maker's NationalInstruments.DataInfrastructure library, which cannot be had
// here; written from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using NationalInstruments.Controls;
using NationalInstruments.DataValues;

namespace NationalInstruments.DataInfrastructure
{
    /// <summary>
    /// The numeric operations a descriptor offers for its type.
    /// </summary>
    public interface IOpNumeric<T>
    {
        T One { get; }
    }
}

namespace NationalInstruments.DataInfrastructure.Descriptors
{
    /// <summary>
    /// Hands out the descriptor of a type. Only the numeric types (the complex ones included)
    /// and DynamicNumber have a descriptor that implements IOpNumeric.
    /// </summary>
    public static class DataTypeDescriptors
    {
        public static object GetDescriptorInstance<T>()
        {
            var type = typeof(T);
            if (type == typeof(DynamicNumber))
            {
                return new NumericDescriptor<T>((T)(object)DynamicNumber.One);
            }
            if (type == typeof(Number))
            {
                return new NumericDescriptor<T>((T)(object)new Number(1.0));
            }
            if (type == typeof(ComplexSingle))
            {
                return new NumericDescriptor<T>((T)(object)new ComplexSingle(1f, 0f));
            }
            if (type == typeof(ComplexDouble))
            {
                return new NumericDescriptor<T>((T)(object)new ComplexDouble(1.0, 0.0));
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    if (!type.IsEnum)
                    {
                        return new NumericDescriptor<T>((T)Convert.ChangeType(1, type));
                    }
                    break;
            }
            return new Descriptor<T>();
        }

        private class Descriptor<T>
        {
        }

        private sealed class NumericDescriptor<T> : Descriptor<T>, IOpNumeric<T>
        {
            public NumericDescriptor(T one)
            {
                One = one;
            }

            public T One { get; }
        }
    }
}
