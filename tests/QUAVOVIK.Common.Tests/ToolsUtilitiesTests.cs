using System.Net;
using System.Net.Sockets;
using HeadlessHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Networking;
using QUAVOVIK.MAUI.CommonItems.UserAccount;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers;

namespace QUAVOVIK.Common.Tests;

// DependencyResolver is static: its tests run one after the other.
[Collection(nameof(DependencyResolver))]
public class ToolsUtilitiesTests
{
    private sealed class Service;

    private enum Mode : ushort { Off = 0, Loop = 0x0102 }

    [Fact]
    public void Resolve_serves_singleton_transient_and_scoped_registrations_of_the_provider_handed_in()
    {
        var services = new ServiceCollection().AddSingleton<Service>().AddTransient<object>().AddScoped<List<int>>();
        DependencyResolver.SetServiceProvider(services.BuildServiceProvider(validateScopes: true));

        Assert.Same(DependencyResolver.Resolve<Service>(), DependencyResolver.Resolve<Service>());
        Assert.NotSame(DependencyResolver.Resolve<object>(), DependencyResolver.Resolve<object>());
        Assert.NotNull(DependencyResolver.Resolve<List<int>>());
    }

    [Fact]
    public void Registered_notifier_raises_OnError_with_type_and_metadata_under_the_consumers_names()
    {
        var builder = MauiApp.CreateBuilder();
        ToolsUtilitiesDependencyRecorder.Register(builder);
        ToolsUtilitiesDependencyRecorder.Register(builder);
        DependencyResolver.SetServiceProvider(builder.Build().Services);
        var metaData = new Dictionary<string, object> { { "DeviceName", "door" } };
        var received = new List<GlobalErrorEventArgs>();
        DependencyResolver.Resolve<IGlobalErrorNotifier>().OnError += (_, e) => received.Add(e);
        var notifier = DependencyResolver.Resolve<IGlobalErrorNotifier>();

        // Producers' spellings (003, 014, 023) against the consumers' (002/022 processors, TeachInViewModel).
        notifier.Notify(GlobalErrorType.ReconnectionInProgress, null, metaData);
        notifier.Notify(GlobalErrorType.DeviceConnectionLost, additionalData: metaData);
        notifier.Notify(GlobalErrorType.BluetoothOff);
        notifier.Notify(GlobalErrorType.BluetoothStateNotEnabled);
        notifier.Notify(GlobalErrorType.AskForBluetoothPermission, "Permissions not granted");
        notifier.Notify(GlobalErrorType.BluetoothPermission);
        notifier.Notify(GlobalErrorType.BluetoothStateUnauthorized);

        Assert.Single(builder.Services, d => d.ServiceType == typeof(IGlobalErrorNotifier));
        Assert.Same(metaData, received[0].MetaData);
        Assert.Equal([GlobalErrorType.DeviceDisconnected, GlobalErrorType.DeviceDisconnected, GlobalErrorType.BleDisabled,
            GlobalErrorType.BluetoothNotActivated, GlobalErrorType.BluetoothPermissionsNotGranted,
            GlobalErrorType.BluetoothPermissionsNotGranted, GlobalErrorType.BluetoothPermissionsNotGranted],
            received.Select(e => e.ErrorType));
        Assert.NotEqual(GlobalErrorType.BluetoothNotActivated, GlobalErrorType.BluetoothPermissionsNotGranted);
    }

    [Fact]
    public void DataTypeConverter_reads_little_endian_integers_enums_and_padded_strings()
    {
        Assert.Equal((ushort)0x0201, DataTypeConverter.Convert<ushort>([0x01, 0x02]));
        Assert.Equal((short)-2, DataTypeConverter.Convert<short>([0xFE, 0xFF]));
        Assert.Equal(7, DataTypeConverter.Convert<int>([0x07]));
        Assert.Equal(Mode.Loop, DataTypeConverter.Convert<Mode>([0x02, 0x01]));
        Assert.Equal("V1.2", DataTypeConverter.Convert<string>("V1.2\0\0"u8.ToArray()));
    }

    [Fact]
    public async Task Without_internet_a_manager_call_returns_the_no_internet_status_and_sends_nothing()
    {
        var backEnd = new TcpListener(IPAddress.Loopback, 0);
        backEnd.Start();
        var builder = MauiApp.CreateBuilder();
        CommonUserAccountInitializer.RegisterDependencyInjection(builder, $"http://127.0.0.1:{((IPEndPoint)backEnd.LocalEndpoint).Port}");
        var users = builder.Build().Services.GetRequiredService<IEcosystemUserManager>();
        HeadlessPlatform.Start(HeadlessPlatform.DataFolder ?? Path.Combine(Path.GetTempPath(), "quavovik-offline-tests"));
        HeadlessPlatform.NetworkAccess = NetworkAccess.None;
        try
        {
            var logon = await users.LogonUser("ann@example.com", "Secret-1");

            Assert.Equal(CalvinixReportStatus.NO_INTERNET, logon.Status);
            Assert.False(backEnd.Pending());
        }
        finally
        {
            HeadlessPlatform.NetworkAccess = NetworkAccess.Internet;
            backEnd.Stop();
        }
    }
}
