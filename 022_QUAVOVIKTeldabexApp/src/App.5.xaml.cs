using QUAVOVIK.MAUI.Logging.Sentry.Logging;
using QUAVOVIK.MAUI.Logging.Sentry.Logging.Message;
using QUAVOVIK.Teldabex.Domain.Common.Sensor;
using QUAVOVIK.Teldabex.Domain.OnlyDataTransferObject.Common;
using QUAVOVIK.Teldabex.Logic;
using QUAVOVIK.Teldabex.Logic.Stock.Common;
using CommunityToolkit.Maui.Markup;
using CommunityToolkit.Mvvm.Messaging;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;
using ItemVM = QUAVOVIK.Teldabex.Dump.ViewModel;
namespace QUAVOVIK.Teldabex.App;

public partial class App : Application
{
}
