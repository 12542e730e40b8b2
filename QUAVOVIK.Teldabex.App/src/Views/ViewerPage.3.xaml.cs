using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Ecosystem.Common;
using QUAVOVIK.Teldabex.App.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.Controls;
using QUAVOVIK.Teldabex.App.Models;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common;

namespace QUAVOVIK.Teldabex.App.Views;

public partial class ViewerPage : ContentView
{
}
