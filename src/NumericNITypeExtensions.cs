/*
 * Maps a .NET type to the matching NIType taken from a new NITypeFactory. The four number and
 * complex types are checked by exact type equality first; every other type is mapped by its
 * TypeCode, and any type that matches neither throws NotImplementedException.
 */
using System;
using DataValues = NationalInstruments.DataValues;
using NationalInstruments.DataTypes;

namespace NationalInstruments.FuseControls
{
    internal static class NumericNITypeExtensions
    {
        public static NIType GetNumericNIType(this Type type)
        {
            NITypeFactory typeFactory = new NITypeFactory();
            if (type == typeof(DataValues.Number))
            {
                // DataValues.Number maps to the extended-precision floating type, not to Double.
                return typeFactory.Extended;
            }
            if (type == typeof(ComplexSingle))
            {
                return typeFactory.ComplexSingle;
            }
            if (type == typeof(ComplexDouble))
            {
                return typeFactory.ComplexDouble;
            }
            if (type == typeof(DataValues.ComplexNumber))
            {
                return typeFactory.ComplexExtended;
            }

            // An enum reports the TypeCode of its underlying type, so an enum backed by int maps
            // to Int32.
            var typeCode = Type.GetTypeCode(type);
            switch (typeCode)
            {
                case TypeCode.SByte:
                    return typeFactory.Int8;
                case TypeCode.Byte:
                    return typeFactory.UInt8;
                case TypeCode.Int16:
                    return typeFactory.Int16;
                case TypeCode.UInt16:
                    return typeFactory.UInt16;
                case TypeCode.Int32:
                    return typeFactory.Int32;
                case TypeCode.UInt32:
                    return typeFactory.UInt32;
                case TypeCode.Int64:
                    return typeFactory.Int64;
                case TypeCode.UInt64:
                    return typeFactory.UInt64;
                case TypeCode.Single:
                    return typeFactory.Single;
                case TypeCode.Double:
                    return typeFactory.Double;
                case TypeCode.String:
                    return typeFactory.String;
                // Boolean, Char, Decimal, DateTime and Object types end here, and so does a null
                // type, which has TypeCode Empty.
                default:
                    throw new NotImplementedException("Unknown .NET TypeCode: " + typeCode);
            }
        }
    }
}
