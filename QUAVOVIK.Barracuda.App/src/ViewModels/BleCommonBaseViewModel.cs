/*
 * Shared base for view models that holds the command fetcher and command writer passed in by a
 * derived class's constructor, plus a logger that every subclass can use.
 */
using QUAVOVIK.Barracuda.Communication.BLE;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using MetroLog;
using System.Collections.Immutable;
using QUAVOVIK.Barracuda.App.Views;

namespace QUAVOVIK.Barracuda.App.ViewModels;
public abstract class BleCommonBaseViewModel : CommonBaseViewModel
{
    /// <summary>
    /// The logger is named after the base type, so entries from every subclass share that single
    /// logger name.
    /// </summary>
    protected readonly ILogger CommonLogger =
       LoggerFactory.GetLogger(nameof(BleCommonBaseViewModel));
    protected BleCommonBaseViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter)
    {
        this.CommandFetcher = commandFetcher;
        this.CommandWriter = commandWriter;
    }


    protected ICommandFetcher CommandFetcher { get; }
    protected ICommandWriter CommandWriter { get; }

}
