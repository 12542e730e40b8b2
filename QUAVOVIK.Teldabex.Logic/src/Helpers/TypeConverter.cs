/*
 * Parses a string into an object of a type chosen at run time, using Convert, Enum.Parse or JSON
 * deserialization depending on the target type.
 */
using System.Text.Json;

namespace QUAVOVIK.Teldabex.Logic.Helpers;

public static class TypeConverter
{
    public static object ConvertStringToType(string value, Type targetType)
    {
        try
        {
            // Primitives, string and decimal use Convert.ChangeType, so "42" with int gives a
            // boxed 42.
            if (targetType.IsPrimitive || targetType == typeof(string) || targetType == typeof(decimal))
                return Convert.ChangeType(value, targetType);
            
            if (targetType.IsEnum)
                return Enum.Parse(targetType, value);

            return JsonSerializer.Deserialize(value, targetType);
        }
        catch (Exception e)
        {
            // Any failure, such as an unknown enum name or malformed JSON, is written to the
            // console and yields null instead of an exception.
            Console.WriteLine("Conversion failed: " + e.Message);
            return null;
        }
    }
}
