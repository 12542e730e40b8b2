/*
 * Turns the value bytes of a sensor's response into the type the command is read as: the integer
 * types and enums (by their underlying type) from little-endian bytes, and strings from their
 * characters with the zero padding removed. Missing high bytes count as zero; bytes past the size of
 * the type are ignored.
 */
using System.Text;

namespace QUAVOVIK.MAUI.Tools.Utilities.Helpers;

public static class DataTypeConverter
{
    public static T Convert<T>(byte[] data) where T : IConvertible
    {
        ArgumentNullException.ThrowIfNull(data);

        var type = typeof(T);
        if (type == typeof(string))
        {
            return (T)(object)Encoding.UTF8.GetString(data).TrimEnd('\0');
        }

        var valueType = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
        var size = Type.GetTypeCode(valueType) switch
        {
            TypeCode.Byte or TypeCode.SByte => 1,
            TypeCode.Int16 or TypeCode.UInt16 => 2,
            TypeCode.Int32 or TypeCode.UInt32 => 4,
            TypeCode.Int64 or TypeCode.UInt64 => 8,
            _ => throw new NotSupportedException($"Cannot convert bytes to {type.Name}")
        };

        ulong raw = 0;
        for (var i = Math.Min(size, data.Length) - 1; i >= 0; i--)
        {
            raw = raw << 8 | data[i];
        }

        object value = Type.GetTypeCode(valueType) switch
        {
            TypeCode.Byte => (byte)raw,
            TypeCode.SByte => (sbyte)raw,
            TypeCode.Int16 => (short)raw,
            TypeCode.UInt16 => (ushort)raw,
            TypeCode.Int32 => (int)raw,
            TypeCode.UInt32 => (uint)raw,
            TypeCode.Int64 => (long)raw,
            _ => raw
        };

        return type.IsEnum ? (T)Enum.ToObject(type, value) : (T)value;
    }
}
