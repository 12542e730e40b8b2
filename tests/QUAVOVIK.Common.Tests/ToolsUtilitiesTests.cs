/*
 * Two tests point a component's back end at a local TCP listener, so anything the component sends
 * shows up as a connection waiting on that listener. The first registers the user-account
 * services, sets the headless platform's network access to none, and checks that a logon returns
 * the no-internet status without opening a connection. The second registers the data collector,
 * drops each connection it opens, and counts them over two seconds. Both restore the process-wide
 * network access and listener in finally blocks.
 */
using System.Net;
using System.Net.Sockets;
using HeadlessHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Networking;
using QUAVOVIK.MAUI.CommonItems.UserAccount;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Common.Tests;

// The phone's network access is process-wide: this runs apart from the other phone tests.
[Collection(nameof(DependencyResolver))]
public class ToolsUtilitiesTests
{
    [Fact]
    public async Task Without_internet_a_manager_call_returns_the_no_internet_status_and_sends_nothing()
    {
        // Port 0 lets the system pick a free port, and the URL built from LocalEndpoint is the
        // back end each registration is given.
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
            // Pending is true only when a connection waits to be accepted, so false means the
            // manager never opened one.
            Assert.False(backEnd.Pending());
        }
        finally
        {
            HeadlessPlatform.NetworkAccess = NetworkAccess.Internet;
            backEnd.Stop();
        }
    }

    [Fact]
    public async Task Collected_data_the_back_end_does_not_take_waits_before_it_is_sent_again()
    {
        var backEnd = new TcpListener(IPAddress.Loopback, 0);
        backEnd.Start();
        var builder = MauiApp.CreateBuilder();
        DataCollectDependencyRecorder.Register(builder, $"http://127.0.0.1:{((IPEndPoint)backEnd.LocalEndpoint).Port}");
        HeadlessPlatform.Start(HeadlessPlatform.DataFolder ?? Path.Combine(Path.GetTempPath(), "quavovik-offline-tests"));
        var collector = builder.Build().Services.GetRequiredService<IEcosystemDataCollector>();
        var sent = 0;
        try
        {
            collector.Collect("OS", "test", DataCollectingType.EvolutionOut);
            // The loop polls every 20 ms until two seconds have passed; the delay is the loop's
            // step.
            for (var end = DateTime.UtcNow.AddSeconds(2); DateTime.UtcNow < end; await Task.Delay(20))
            {
                while (backEnd.Pending())
                {
                    (await backEnd.AcceptSocketAsync()).Close(); // the connection drops: the data is not taken
                    sent++;
                }
            }

            // One connection in two seconds: the data was sent once, and the resend waited past
            // that window.
            Assert.Equal(1, sent);
        }
        finally
        {
            collector.StopCollecting();
            backEnd.Stop();
        }
    }
}
