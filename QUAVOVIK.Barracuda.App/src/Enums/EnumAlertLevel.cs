/*
 * Alert levels numbered 0 to 5; the default value is Info, not None.
 */
namespace QUAVOVIK.Barracuda.App.Enums;

public enum EnumAlertLevel
{
    Info,
    Success,
    Warning,
    Error,
    Request,
    None
}
