using QUAVOVIK.MAUI.CommonItems.UserAccount;
using Microsoft.Maui.Controls.Xaml;
using QUAVOVIK.MAUI.Ecosystem.Common;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.Barracuda.Communication.BLE;
using QUAVOVIK.Barracuda.Diagnostics;
using QUAVOVIK.Barracuda.Domain;
using QUAVOVIK.Barracuda.Logic;
using MetroLog;
using MetroLog.Maui;
using Telerik.Maui.Controls.Compatibility;
using CommunityToolkit.Maui;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.CommonItems.Notifications;
using System.Diagnostics.CodeAnalysis;
using System.Web;

namespace QUAVOVIK.Barracuda.App
{
    /// <summary>
    /// Main application class.
    /// </summary>

    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
    }
}
