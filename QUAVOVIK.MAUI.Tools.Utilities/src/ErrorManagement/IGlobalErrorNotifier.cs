namespace QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;

/// <summary>
/// App-wide error channel: lower layers notify, the app's shell and view models listen to OnError.
/// </summary>
public interface IGlobalErrorNotifier
{
    event EventHandler<GlobalErrorEventArgs> OnError;

    /// <param name="errorType">The error that occurred.</param>
    /// <param name="message">A description for the reader of the calling code; listeners get only the type and data.</param>
    /// <param name="additionalData">Data handed to the listeners as GlobalErrorEventArgs.MetaData.</param>
    void Notify(GlobalErrorType errorType, string message = null, Dictionary<string, object> additionalData = null);
}
