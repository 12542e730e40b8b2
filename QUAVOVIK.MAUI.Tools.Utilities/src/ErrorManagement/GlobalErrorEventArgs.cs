namespace QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;

/// <summary>
/// A notified error: its type and the data the handler needs (e.g. DeviceId and DeviceName for a
/// lost device), or null.
/// </summary>
public class GlobalErrorEventArgs : EventArgs
{
    public GlobalErrorType ErrorType { get; set; }

    public Dictionary<string, object> MetaData { get; set; }
}
