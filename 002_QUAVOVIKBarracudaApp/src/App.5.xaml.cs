using QUAVOVIK.Barracuda.App.Views.Logon;
using QUAVOVIK.MAUI.CommonItems.Notifications.Service;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Helpers;
using QUAVOVIK.MAUI.Ecosystem.Common;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.Barracuda.App.Views.Main;
using QUAVOVIK.Barracuda.Communication.BLE;
using QUAVOVIK.Barracuda.Communication.BLE.Common;
using QUAVOVIK.Barracuda.Diagnostics;
using QUAVOVIK.Barracuda.Domain;
using QUAVOVIK.Barracuda.Grpc;
using QUAVOVIK.Barracuda.Logic;
using QUAVOVIK.Barracuda.Logic.Devices;
using QUAVOVIK.Barracuda.Logic.Devices.BLE;
using QUAVOVIK.Barracuda.Logic.Logon;
using QUAVOVIK.Barracuda.Logic.Notifications;
using QUAVOVIK.Barracuda.Sentry.Service;
using QUAVOVIK.Barracuda.Settings;
using QUAVOVIK.Barracuda.Settings.Services;
using QUAVOVIK.Barracuda.Favorites.Service;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Service;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Common;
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
