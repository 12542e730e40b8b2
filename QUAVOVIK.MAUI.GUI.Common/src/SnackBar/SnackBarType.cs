namespace QUAVOVIK.MAUI.GUI.Common.SnackBar;

public enum SnackBarType
{
    Unknown,
    Success,
    Error,
    Info,
    Warning,

    // Other spellings the callers use for the same levels
    OK = Success,
    SUCCESS = Success,
    Validation = Success,
    ERROR = Error,
    Fail = Error,
    Failure = Error,
    KO = Error,
    Danger = Error,
    WARNING = Warning,
    warning = Warning
}
