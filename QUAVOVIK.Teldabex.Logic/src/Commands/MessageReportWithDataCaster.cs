/*
 * Turns an untyped message report into its data value at run time. It looks up the command's read
 * data type and builds a closed Cast<T> for that type, caching one per type. It applies the cast
 * to the report, then reads Result and then Value by reflection, caching each property lookup.
 * Each lookup that comes up empty throws ArgumentException or InvalidOperationException.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Teldabex.Domain.Commands;

namespace QUAVOVIK.Teldabex.Logic.Commands;

public static class MessageReportWithDataCaster
{
    private static readonly Dictionary<Type, System.Reflection.MethodInfo> MethodCache = new();
    private static readonly Dictionary<string, System.Reflection.PropertyInfo> PropertyCache = new();

    public static MessageReportWithData<T>? Cast<T>(IMessageReportWithData messageReportWithData)
    {
        // Returns null when the report's runtime type is not MessageReportWithData<T> or derived
        // from it, for example when T differs from the type the report carries.
        return messageReportWithData as MessageReportWithData<T>;
    }

    public static object? ExtractAndCastDataDynamically(CommandType commandType, IMessageReportWithData messageReportWithData)
    {
        // Any result that is not an ExtendedCommandInfo becomes null here and is rejected below.
        var commandInfo = AllCommands.GetCommandInfo(commandType) as ExtendedCommandInfo;

        if (commandInfo is null)
        {
            throw new ArgumentException($"CommandInfo is not an extended one -> [{commandType}]", nameof(commandType));
        }

        // Example: the first call for a command read as ushort builds Cast<ushort> and stores it,
        // and later commands with that read type reuse it.
        if (!MethodCache.TryGetValue(commandInfo.ReadDataType, out var castMethod))
        {
            castMethod = typeof(MessageReportWithDataCaster)
                             .GetMethod(nameof(Cast), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)?
                             .MakeGenericMethod(commandInfo.ReadDataType) ??
                         throw new InvalidOperationException($"Generic method not found for type [{commandInfo.ReadDataType}]");
            
            MethodCache[commandInfo.ReadDataType] = castMethod;
        }
        
        object? castResult;
        try
        {
            // Cast is static, so there is no target instance and the report is the only argument.
            castResult = castMethod.Invoke(null, [messageReportWithData]);
        }
        catch (System.Reflection.TargetInvocationException tie)
        {
            // Reflection wraps exceptions thrown inside Cast; the inner exception is passed on as
            // the cause.
            throw new InvalidOperationException("Failed to invoke method '" + nameof(Cast) + "' dynamically.", tie.InnerException);
        }

        // Null here means the report did not match the command's read data type.
        if (castResult is null)
        {
            throw new InvalidOperationException("The method '" + nameof(Cast) + "' returned null.");
        }

        // The property is looked up on the runtime type of the cast result, not on a compile-time
        // type.
        var resultValue = GetCachedProperty(castResult, "Result")?.GetValue(castResult);

        if (resultValue is null)
        {
            throw new InvalidOperationException("The 'Result' property is null.");
        }

        var dataValue = GetCachedProperty(resultValue, "Value");

        // dataValue is the PropertyInfo, so this check catches a missing Value property, not a
        // null value.
        if (dataValue is null)
        {
            throw new InvalidOperationException("The 'Value' property is null.");
        }

        // The value read here can itself be null; only a missing property throws.
        return dataValue.GetValue(resultValue);
    }

    private static System.Reflection.PropertyInfo? GetCachedProperty(object obj, string propertyName)
    {
        // The key joins the runtime type's full name with the property name. Lookups that find no
        // property are not cached, so they are repeated on every call.
        var key = obj.GetType().FullName + "." + propertyName;
        
        if (PropertyCache.TryGetValue(key, out var property))
        {
            return property;
        }

        property = obj.GetType().GetProperty(propertyName);
        
        if (property != null)
        {
            PropertyCache[key] = property;
        }
        
        return property;
    }
}
