/*
 * Mirrors the base that adds a command fetcher and writer, but builds on the MvvmHelpers-derived
 * navigation base; the Obsolete attribute flags every subclass so it can move to
 * BleCommonBaseViewModel.
 */
using QUAVOVIK.Teldabex.Logic.Interfaces;
using MetroLog;

namespace QUAVOVIK.Teldabex.App.ViewModels.Common;

[Obsolete("Used on 'old way' of creating binding properties but should not be used anymore after migration. Use BleCommonBaseViewModel instead.")]
public abstract class BleMvvmHelpersCommonBaseViewModel : MvvmHelpersCommonBaseViewModel
{
    protected BleMvvmHelpersCommonBaseViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter)
    {
        CommandFetcher = commandFetcher;
        CommandWriter = commandWriter;
    }

    protected ICommandFetcher CommandFetcher { get; }

    protected ICommandWriter CommandWriter { get; }

    /// <summary>
    /// Named after this class, so its log entries can be told apart from those of the other base.
    /// </summary>
    protected readonly ILogger CommonLogger = LoggerFactory.GetLogger("BleMvvmHelpersCommonBaseViewModel");
}
