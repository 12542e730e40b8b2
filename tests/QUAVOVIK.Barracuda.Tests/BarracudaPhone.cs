using HeadlessHost;
using Plugin.BLE.Simulation;
using QUAVOVIK.Barracuda.App;
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.Communication.BLE.Interfaces;
using QUAVOVIK.Barracuda.Logic.ServiceMode;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Tests;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QUAVOVIK.Barracuda.Tests;

/// <summary>
/// The Barracuda app on the headless phone (tests/Shared/AppPhone), logged in as an admin, with the simulated
/// Barracuda sensor around it; what the sensor jobs add to the phone's fingers.
/// </summary>
public sealed class BarracudaPhone : AppPhone, IAsyncLifetime
{
    /// <summary>The sensor let go (the BLE tests that follow connect with stacks of their own), then the back end stopped.</summary>
    async Task IAsyncLifetime.DisposeAsync()
    {
        ServiceModeWatcher.Stop();
        if (Resolve<IBluetoothCommunicator>().IsDeviceConnected())
            await SensorDisconnector.DisconnectFromSensor();
        await DisposeAsync();
    }

    private const string Email = "jobs@example.com", Password = "Secret-1";
    private readonly List<(HeadlessQuestion Question, TaskCompletionSource<string> Answer)> _questions = new();

    public BarracudaPhone() : base(MauiProgram.CreateMauiApp, () => new AppShell()) =>
        HeadlessPlatform.Ask = question =>
        {
            var answer = new TaskCompletionSource<string>();
            lock (_questions)
                _questions.Add((question, answer));
            return answer.Task;
        };

    /// <summary>Answers the oldest alert the app shows, once it is shown.</summary>
    public async Task Answer(string choice)
    {
        await Until(() => { lock (_questions) return _questions.Count > 0; });
        lock (_questions)
        {
            var (_, answer) = _questions[0];
            _questions.RemoveAt(0);
            HeadlessPlatform.Ui.Post(_ => answer.TrySetResult(choice), null);
        }
    }

    /// <summary>The app started again on the main page (logged in as an admin), no sensor connected.</summary>
    public async Task Home()
    {
        HeadlessPlatform.Start(HeadlessPlatform.DataFolder); // the phone as the host gives it (the glue tests change its platform)
        SimulatedSensors.SetBluetoothState(Plugin.BLE.Abstractions.Contracts.BluetoothState.On);
        if (CommonUserManager.GetUserInfo()?.Email != Email)
        {
            if (LastMails(Email) == 0)
                await SignUp(Email, Password);
            await NewPhone();
            await LogIn(Email, Password);
            await See("DEVICE_LIST_SEARCH_SENSOR");
            var user = CommonUserManager.GetUserInfo();
            user.IsAdmin = true;
            CommonUserManager.SaveUserInfo(user);
        }
        await Restart();
        await See("DEVICE_LIST_SEARCH_SENSOR");
        Resolve<IBluetoothInitializer>().Initialize(); // the app's BLE stack listens again (the glue tests start their own)
        ServiceModeWatcher.Stop();
        if (Resolve<IBluetoothCommunicator>().IsDeviceConnected())
            await SensorDisconnector.DisconnectFromSensor();
    }

    /// <summary>Scans and taps the simulated sensor (its teach-in status set first: 1 taught in, 0 locked).</summary>
    public async Task Connect(byte teachInStatus = 0x01)
    {
        await Home();
        SimulatedSensors.Barracuda.SetValue(8198, 2, [teachInStatus]);
        await Tap("DEVICE_LIST_SEARCH_SENSOR");
        await Tap("Barracuda");
        await SeeLong(teachInStatus == 0x01 ? "MENU_FACTORY_RESET" : "CONNECTION_DEVICE_CONNECTED_NO_TEACH_IN_MESSAGE");
    }

    public Task Pick(string label, string item) => Act(label, t => UserActions.Pick(t, item), TargetKind.Picker);

    public Task Toggle(string label) => Act(label, UserActions.Toggle, TargetKind.Toggle);

    /// <summary>The n-th tab (0-based) of the page's tab views whose title has the text (the main tabs: "").</summary>
    public Task Tab(int n) => Nth(n, TargetKind.Tab, UserActions.Tap);

    /// <summary>Acts on the n-th target (0-based) of the kind on the screen.</summary>
    public async Task Nth(int n, TargetKind kind, Func<Target, string> action)
    {
        await Until(() => Read().Targets.Count(t => t.Kind == kind) > n);
        Done(HeadlessPlatform.Ui.Invoke(() => action(Read().Targets.Where(t => t.Kind == kind).ElementAt(n))));
    }

    private async Task Act(string text, Func<Target, string> action, params TargetKind[] kinds)
    {
        await Until(() => UserActions.Find(Read().Targets, text, kinds) != null);
        Done(HeadlessPlatform.Ui.Invoke(() => action(UserActions.Find(Read().Targets, text, kinds))));
    }

    private static void Done(string said) => Assert.True(said is null or "", said);

    /// <summary>Waits until the screen no longer shows the text (20 s, or the seconds given).</summary>
    public Task Gone(string text, int seconds = 20) => Wait(() => !Read().Text.Contains(text), seconds, $"\"{text}\" still on the screen");

    /// <summary>Waits until the screen shows the text, for the slower steps (a teach-in, a full reload): 30 s.</summary>
    public Task SeeLong(string text) => Wait(() => Read().Text.Contains(text), 30, $"\"{text}\" not seen");

    /// <summary>Switches on the switch with the label until the screen shows the text (the page may read its state late).</summary>
    public Task SwitchOn(string label, string then) => Wait(() =>
    {
        HeadlessPlatform.Ui.Invoke(() => ((Switch)UserActions.Find(Read().Targets, label, TargetKind.Toggle)?.Element ?? new Switch()).IsToggled = true);
        return Read().Text.Contains(then);
    }, 20, $"\"{then}\" not seen");

    private async Task Wait(Func<bool> condition, int seconds, string failure)
    {
        for (var i = 0; i < seconds * 10 && !condition(); i++)
            await Task.Delay(100);
        if (!condition())
            throw new Xunit.Sdk.XunitException($"{failure}:\n{Read().Text}");
    }

    private int LastMails(string email)
    {
        try
        {
            return LastMailWord(email) == null ? 0 : 1;
        }
        catch (InvalidOperationException)
        {
            return 0;
        }
    }

    /// <summary>The first view model of the type bound on the screen (the page, its views, its popups).</summary>
    public T ViewModel<T>() => HeadlessPlatform.Ui.Invoke(() => ScreenReader.PagesOnScreen(Application.Current!.Windows[0]).Cast<Element>()
        .Concat(HeadlessPlatform.Popups).SelectMany(Descendants).Select(e => (e as BindableObject)?.BindingContext).OfType<T>().FirstOrDefault());

    private static IEnumerable<Element> Descendants(Element element) =>
        new[] { element }.Concat(((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().SelectMany(Descendants));

    public static T Resolve<T>() => DependencyResolver.Resolve<T>();
}

// One app per process: its tests one after the other.
[CollectionDefinition("App")]
public class AppCollection : ICollectionFixture<BarracudaPhone>;
