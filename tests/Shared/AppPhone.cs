using EcosystemServer;
using HeadlessHost;
using Microsoft.AspNetCore.Builder;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Tests;

/// <summary>
/// An app on the headless phone (stubs/HeadlessHost), built once through its own MauiProgram against the back-end
/// stand-in (stubs/EcosystemServer) run in this process; the tests read its screen, tap and type as the user does.
/// </summary>
public abstract class AppPhone(Func<MauiApp> createMauiApp, Func<Page> appShell) : PhoneScreen, IAsyncLifetime
{
    private WebApplication _server;
    private MauiApp _app;

    /// <summary>The account the back end lets publish presets.</summary>
    public const string PresetAuthor = "presets@example.com";

    /// <summary>What the back end holds, and its address.</summary>
    internal EcosystemStore Store { get; } = new();
    public string Url => _server.Urls.First();

    /// <summary>The app's own services.</summary>
    protected IServiceProvider Services => _app.Services;

    public virtual async Task InitializeAsync()
    {
        Console.SetOut(_mailbox);
        _server = ServerApp.Create(["--urls", "http://127.0.0.1:0", "--Admins=" + PresetAuthor], Store);
        await _server.StartAsync();
        Environment.SetEnvironmentVariable("QUAVOVIK_API_URL", _server.Urls.First());
        HeadlessPlatform.Start(NewDataFolder(), createMauiApp.Method.DeclaringType!.Assembly);
        HeadlessPlatform.Output = _ => { };
        _app = HeadlessPlatform.Ui.Invoke(createMauiApp);
        _window = HeadlessPlatform.OpenWindow(_app);
    }

    public virtual async Task DisposeAsync()
    {
        // the sensor is left free for the next class's app: a connected sensor does not advertise
        var communicator = _app.Services.GetService<IBluetoothCommunicator>();
        if (communicator?.IsDeviceConnected() == true)
            await communicator.DisconnectFromDevice();
        await _server.DisposeAsync();
        Console.SetOut(_mailbox.Console);
    }

    private static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "quavovik-app-tests", Guid.NewGuid().ToString("N"));

    /// <summary>A phone that has never run the app (or, by default, has seen its onboarding), then the app started on it.</summary>
    public Task NewPhone(bool onBoardingSeen = true)
    {
        HeadlessPlatform.Start(NewDataFolder());
        if (onBoardingSeen)
            Preferences.Default.Set("OnBoardingSeen", true);
        return Restart();
    }

    /// <summary>The app started again on the same phone: a new shell from its first page, with the app's services.</summary>
    public Task Restart()
    {
        DependencyResolver.SetServiceProvider(_app.Services);
        return HeadlessPlatform.Ui.InvokeAsync(async () =>
        {
            foreach (var popup in HeadlessPlatform.Popups)
                HeadlessPlatform.ClosePopup(popup);
            while (_window.Navigation.ModalStack.Count > 0)
                await _window.Navigation.PopModalAsync(false);
            _window.Page = appShell();
            return true;
        });
    }

    /// <summary>Toggles the first check box or switch on the screen that shows the text.</summary>
    public async Task ToggleFirst(string text) =>
        Do((await See(text)).Targets.FirstOrDefault(t => t.Kind == TargetKind.Toggle), UserActions.Toggle);

    /// <summary>Types into the entry with the automation id (an entry without placeholder or label).</summary>
    public async Task TypeId(string automationId, string text)
    {
        for (var i = 0; i < 100 && !Read().Targets.Any(t => t.Element is Entry e && e.AutomationId == automationId); i++)
            await Task.Delay(100);
        Do(Read().Targets.FirstOrDefault(t => t.Element is Entry e && e.AutomationId == automationId), t => UserActions.Type(t, text));
    }

    /// <summary>Taps the tap area over the entry that shows the text (the form's pickers).</summary>
    public async Task TapOver(string entryText)
    {
        var targets = (await See(entryText)).Targets.ToList();
        var entry = targets.FindIndex(t => t.Element is Entry e && e.Text == entryText);
        Do(targets.Skip(entry + 1).First(t => t.Kind == TargetKind.Tappable), UserActions.Tap);
    }

    /// <summary>The view model of the page on top.</summary>
    public object ViewModel => HeadlessPlatform.Ui.Invoke(() => Read().Page.BindingContext);

    public async Task LogIn(string email, string password)
    {
        await Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, email);
        await Type(CommonResources.ACCOUNT_PASSWORD, password);
        await Tap(CommonResources.GENERAL_LOGIN);
    }

    /// <summary>An account registered on the back end and confirmed with the code it mailed.</summary>
    public async Task SignUp(string email, string password, string phone = "+32470000000")
    {
        var users = new Users(_server.Urls.First());
        await users.RegisterUser(new User { Email = email, Password = password, Firstname = "Ann", Lastname = "Lee", Company = "Doors Inc", CountryIsoCode = "BE", Phone = phone });
        await users.TrustUser(email, LastMailWord(email));
    }

    /// <summary>The profile the back end keeps, read with the account's own login.</summary>
    public async Task<User> Profile(string email, string password)
    {
        var users = new Users(_server.Urls.First());
        users.SetUserToken((await users.LogonUser(email, password)).Data.WebToken);
        return (await users.GetUser(email)).Data;
    }

    private class Users(string url) : UserManager(url);

    /// <summary>The e-mails the back end sends (it writes them on the console).</summary>
    private sealed class Mailbox(TextWriter console) : StringWriter
    {
        public readonly List<string> Mails = new();
        public TextWriter Console => console;

        public override void WriteLine(string value)
        {
            if (value?.StartsWith("[e-mail to ") == true)
                lock (Mails)
                    Mails.Add(value);
            console.WriteLine(value);
        }
    }

    private readonly Mailbox _mailbox = new(Console.Out);

    /// <summary>The last word of the last e-mail sent to the address (the code, password or link it gives).</summary>
    public string LastMailWord(string email)
    {
        lock (_mailbox.Mails)
            return _mailbox.Mails.Last(m => m.StartsWith($"[e-mail to {email}]")).Split(' ')[^1];
    }
}
