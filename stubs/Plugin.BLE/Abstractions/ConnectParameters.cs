// Stands in for Plugin.BLE.Abstractions.ConnectParameters (the code only passes ConnectParameters.None).
namespace Plugin.BLE.Abstractions;

public struct ConnectParameters
{
    public static ConnectParameters None => default;
}
