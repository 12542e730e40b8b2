/*
 * Starts the app on its main page and checks that its shell is the window's page. It also checks
 * that every page or view model the DependencyRecorder registers resolves from the running app's
 * provider.
 */
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.Barracuda.App;

namespace QUAVOVIK.Barracuda.Tests;

[Collection("App")]
public class AppTests(BarracudaPhone phone)
{
    [Fact]
    public async Task The_app_starts_with_its_shell_and_resolves_every_registered_page_and_view_model()
    {
        await phone.Home();
        var registered = MauiApp.CreateBuilder();
        DependencyRecorder.Register(registered);
        var types = registered.Services.Select(d => d.ServiceType)
            .Where(t => typeof(Page).IsAssignableFrom(t) || t.Name.EndsWith("ViewModel")).Distinct().ToList();

        var services = BarracudaPhone.Resolve<IServiceProvider>();
        // Resolved on the headless UI thread; GetRequiredService throws for any type it cannot
        // build, so one broken registration fails the test.
        var resolved = HeadlessHost.HeadlessPlatform.Ui.Invoke(() => types.Select(services.GetRequiredService).ToList());

        Assert.IsType<App.App>(Application.Current);
        Assert.IsType<AppShell>(Application.Current!.Windows[0].Page);
        Assert.True(types.Count > 40);
        Assert.DoesNotContain(null, resolved);
    }
}
