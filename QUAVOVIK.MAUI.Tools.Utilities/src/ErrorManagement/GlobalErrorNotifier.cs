/*
 * Registered as the one IGlobalErrorNotifier of the app: every Notify raises OnError at once, on the
 * caller's thread, to all listeners.
 */
namespace QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;

public class GlobalErrorNotifier : IGlobalErrorNotifier
{
    public event EventHandler<GlobalErrorEventArgs> OnError;

    public void Notify(GlobalErrorType errorType, string message = null, Dictionary<string, object> additionalData = null)
    {
        OnError?.Invoke(this, new GlobalErrorEventArgs { ErrorType = errorType, MetaData = additionalData });
    }
}
