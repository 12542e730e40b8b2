/*
 * Lets teach-in code report a percentage for a given progress bar type to anything subscribed to
 * OnUpdateProgressBar.
 */
namespace QUAVOVIK.Barracuda.Logic.TeachIn.ProgressBarManagement;

public class ProgressBarUpdater : IProgressBarUpdater
{
    public event UpdateProgressBarHandler? OnUpdateProgressBar;

    public void UpdateProgressBar(ProgressBarType type, byte percentage)
    {
        // The sender passed is the class name string, not this instance. With no subscribers,
        // nothing happens.
        OnUpdateProgressBar?.Invoke(nameof(ProgressBarUpdater),
            new UpdateProgressBarEventArgs()
            {
                ProgressBarType = type,
                Percentage = percentage
            });
    }

    public delegate void UpdateProgressBarHandler(object source, UpdateProgressBarEventArgs e);
}

public class UpdateProgressBarEventArgs : EventArgs
{
    public ProgressBarType ProgressBarType { get; set; }
    public byte Percentage { get; set; }
}
