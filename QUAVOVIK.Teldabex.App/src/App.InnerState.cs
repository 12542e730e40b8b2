/*
 * Declares a private, sealed nested type of App that has no members and whose parameterless
 * constructor does nothing.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using QUAVOVIK.MAUI.Common.SensorSettings;
using Sentry.Infrastructure;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.Teldabex.Logic;
using CommunityToolkit.Mvvm.Messaging;
namespace QUAVOVIK.Teldabex.App
{
    public partial class App : Microsoft.Maui.Controls.Application
    {
        private sealed partial class InnerState
        {
            public InnerState()
            {
            }
        }
    }
}
