// Stands in for Plugin.BLE.Abstractions.ScanFilterOptions (the code only passes null).
namespace Plugin.BLE.Abstractions;

public class ScanFilterOptions
{
}
