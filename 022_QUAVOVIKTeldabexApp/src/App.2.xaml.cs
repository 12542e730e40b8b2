using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using QUAVOVIK.Teldabex.GUI.Message;
using QUAVOVIK.MAUI.Common.SensorSettings;
using Sentry.Infrastructure;
using Telerik.Licensing;
using QUAVOVIK.MAUI.Logging.Sentry;
using SensorSettings = QUAVOVIK.MAUI.Common.SensorSettings.SensorSettings;
using SensorSettingsXML = QUAVOVIK.MAUI.Common.SensorSettings.SensorSettingsXML;
using QUAVOVIK.Ecosystem.GUI.BarcodeReader;
using QUAVOVIK.Ecosystem.GUI.Favorites;
using QUAVOVIK.Ecosystem.GUI.Project;
namespace QUAVOVIK.Teldabex.App;
public partial class App : Application
{
}
