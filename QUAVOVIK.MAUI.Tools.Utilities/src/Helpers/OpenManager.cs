namespace QUAVOVIK.MAUI.Tools.Utilities.Helpers;

public class OpenManager : IOpenManager
{
    /// <summary>
    /// Hands a bare mailto: link to the phone, which opens its mail app; nothing happens when no app handles it.
    /// </summary>
    public Task OpenMail()
    {
        return Launcher.Default.TryOpenAsync(new Uri("mailto:"));
    }
}
