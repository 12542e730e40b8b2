namespace QUAVOVIK.MAUI.GUI.Common.SnackBar;

public enum SnackBarType
{
    Unknown,
    Success,
    Error,
    Info
}
