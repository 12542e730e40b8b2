namespace QUAVOVIK.MAUI.Tools.Utilities.Helpers;

/// <summary>
/// Opens other apps of the phone on the user's request.
/// </summary>
public interface IOpenManager
{
    /// <summary>
    /// Opens the mail app, e.g. for the user to read a mail the back end has just sent.
    /// </summary>
    Task OpenMail();
}
