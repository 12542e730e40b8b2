using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Common.SensorSettings.SensorSettings3D;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Ecosystem.Common;
using QUAVOVIK.MAUI.GUI.Common.SideNavigator;
using QUAVOVIK.MAUI.Tools.Utilities.Validations;
using QUAVOVIK.Teldabex.App.Converters;
using QUAVOVIK.Teldabex.App.Logic;
using QUAVOVIK.Teldabex.App.Logic.CommonComponents;
using QUAVOVIK.Teldabex.App.Logic.DTO;
using QUAVOVIK.Teldabex.App.Logic.PolygonLibrary;
using QUAVOVIK.Teldabex.App.ViewModels;
using QUAVOVIK.Teldabex.App.ViewModels.Models;
using QUAVOVIK.Teldabex.Logic.DCModels;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.Controls;
using QUAVOVIK.Teldabex.App.RadarFieldConfig;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Services;
using QUAVOVIK.Teldabex.Domain.Models;
using QUAVOVIK.Teldabex.Logic.Communication;
using QUAVOVIK.Teldabex.Logic.DataCaches.FolderItemModelCache;
using QUAVOVIK.Teldabex.Logic.DataCaches.ScanCache;
using QUAVOVIK.Teldabex.Logic.FileHandling;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Maui.Controls.DataSource;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common;

namespace QUAVOVIK.Teldabex.App.Views;

public partial class ViewerPage : ContentView
{
}
