/*
 * Adds a command fetcher and command writer, fixed once by the constructor, to the Shell
 * navigation helpers of its base, along with its own named logger.
 */
using QUAVOVIK.Teldabex.Logic.Interfaces;
using MetroLog;

namespace QUAVOVIK.Teldabex.App.ViewModels.Common;

public class BleCommonBaseViewModel : CommonBaseViewModel
{
    protected BleCommonBaseViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter)
    {
        CommandFetcher = commandFetcher;
        CommandWriter = commandWriter;
    }

    protected ICommandFetcher CommandFetcher { get; }

    protected ICommandWriter CommandWriter { get; }

    protected readonly ILogger CommonLogger = LoggerFactory.GetLogger("BleCommonBaseViewModel");
}
