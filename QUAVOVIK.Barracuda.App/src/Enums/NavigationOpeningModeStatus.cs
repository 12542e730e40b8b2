/*
 * Opening-mode states numbered 0 to 3; zero is Unknown, the default for unset values.
 */
namespace QUAVOVIK.Barracuda.App.Enums;

public enum NavigationOpeningModeStatus
{
    Unknown,
    Full,
    FromProfile,
    FromDeviceList
}
