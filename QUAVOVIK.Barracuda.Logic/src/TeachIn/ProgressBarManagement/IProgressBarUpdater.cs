/*
 * Declares an updater that takes a ProgressBarType and a byte percentage, and exposes an event for
 * subscribers.
 */
namespace QUAVOVIK.Barracuda.Logic.TeachIn.ProgressBarManagement;

public interface IProgressBarUpdater
{
    void UpdateProgressBar(ProgressBarType type, byte percentage);

    event ProgressBarUpdater.UpdateProgressBarHandler? OnUpdateProgressBar;
}

public enum ProgressBarType
{
    Unknown,
    EnvironmentLearning,
    EdgePositioning,
    LoopLearning
}
