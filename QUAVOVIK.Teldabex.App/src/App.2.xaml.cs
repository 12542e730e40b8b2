using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using QUAVOVIK.MAUI.Common.SensorSettings;
using Sentry.Infrastructure;
using QUAVOVIK.MAUI.Logging.Sentry;
namespace QUAVOVIK.Teldabex.App;
public partial class App : Application
{
}
