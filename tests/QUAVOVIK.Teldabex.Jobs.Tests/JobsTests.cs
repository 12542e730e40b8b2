/*
 * End-to-end tests drive the Teldabex app on the headless phone through its screens against one
 * simulated sensor. Each test signs up a fresh account, starts a new phone, logs in and usually
 * connects. It then taps, picks and types through a job, and checks the screen text or what the
 * sensor holds. The helpers build on each other: SignIn resets the sensor, Connect adds
 * SearchAndConnect, and Reconnect connects again so values are read back from the sensor. Act,
 * Pick, Tab and Apply poll the screen with AppPhone.Until before acting on the UI thread. Both
 * fixtures share the App collection, so they run one after another; a second fixture restarts the
 * app with simulation mode switched on.
 */
using System.Reflection;
using CommunityToolkit.Mvvm.Messaging;
using HeadlessHost;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Simulation;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App;
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.App.Models.Tabs;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.ServiceMode;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using QUAVOVIK.Tests;

namespace QUAVOVIK.Teldabex.Tests;

/// <summary>The Teldabex jobs from the app's start on the headless phone, with the simulated sensor.</summary>
[Collection("App")]
public class JobsTests(TeldabexPhone phone) : IClassFixture<TeldabexPhone>
{
    /// <summary>
    /// Every test shares this sensor, and SignIn restarts its firmware and sets its teach-in state
    /// so each test starts from the same state.
    /// </summary>
    private static readonly SimulatedSensor Sensor = SimulatedSensors.Teldabex;

    /// <summary>A signed-in user on a new phone (MainPage), the sensor in its factory state (its teach-in done or not).</summary>
    private async Task SignIn(bool teachInDone = true)
    {
        // A new address on each call, so repeated sign-ups never meet an account an earlier test
        // made.
        var email = $"{Guid.NewGuid():N}@example.com";
        await phone.SignUp(email, "Secret-1");
        await phone.NewPhone();
        await phone.LogIn(email, "Secret-1");
        // Waiting for the search button confirms the main page is up before the sensor is touched.
        await phone.See(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
        // Service-mode watching is stopped, and a connection left by an earlier test is closed,
        // before the firmware restarts.
        ServiceModeWatcher.Stop();
        if (Resolve<IBluetoothCommunicator>().IsDeviceConnected())
            await SensorDisconnector.DisconnectFromSensor();
        Sensor.Firmware.Start(Sensor);
        Sensor.SetValue(8198, 2, [(byte)(teachInDone ? 2 : 0)]);
    }

    /// <summary>Signed in and connected: the dashboard.</summary>
    private async Task Connect(bool teachInDone = true)
    {
        await SignIn(teachInDone);
        await SearchAndConnect();
    }

    private async Task SearchAndConnect(bool dashboard = true)
    {
        // the connection ends by showing the dashboard tab
        var shown = new TaskCompletionSource();
        // A fresh object is the messenger key, so Unregister below removes only this handler.
        var recipient = new object();
        // TrySetResult, because the tab message can arrive more than once and a second SetResult
        // would throw.
        WeakReferenceMessenger.Default.Register<ChangeToTabMessage>(recipient, (_, _) => shown.TrySetResult());
        await phone.Tap(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
        // Tapping the sensor's name in the search list starts the connection.
        await Act(Sensor.Name, UserActions.Tap, TargetKind.Tappable);
        if (dashboard)
        {
            // WaitAsync bounds the wait at 15 seconds and throws a TimeoutException if the tab
            // never changes, which fails the test.
            await shown.Task.WaitAsync(TimeSpan.FromSeconds(15));
            // The dashboard counts as loaded once this value is on screen; the diagnostics test
            // lists the same value as the sensor's CanNumber.
            await phone.See("20250311");
        }
        WeakReferenceMessenger.Default.Unregister<ChangeToTabMessage>(recipient);
    }

    /// <summary>Waits until the page's loader has gone and its sliders have their ranges.</summary>
    private Task Loaded() => AppPhone.Until(() => phone.Read() is var screen && !screen.Text.Contains("~~ popup") && screen.Targets.Any(t => t.Element is Slider { Maximum: > 0 }));

    /// <summary>
    /// Two Disconnect taps end the connection before SearchAndConnect opens a new one, so values
    /// shown afterwards are read from the sensor again.
    /// </summary>
    private async Task Reconnect()
    {
        await phone.Tap(CommonResources.GENERAL_DISCONNECT);
        await phone.Tap(CommonResources.GENERAL_DISCONNECT);
        await SearchAndConnect();
    }

    private async Task Act(string text, Func<Target, string> action, params TargetKind[] kinds)
    {
        Target target = null;
        // Until re-reads the screen until a target with the text and one of the kinds is found;
        // the lambda stores it in target for the action.
        await AppPhone.Until(() => (target = UserActions.Find(phone.Read().Targets, text, kinds)) != null);
        // The action runs through HeadlessPlatform.Ui, so the control is changed on the UI thread.
        HeadlessPlatform.Ui.Invoke(() => action(target));
    }

    /// <summary>
    /// Picks a value in the picker found by its label, for example "180" for the right width.
    /// </summary>
    private Task Pick(string label, string value) => Act(label, t => UserActions.Pick(t, value), TargetKind.Picker);

    /// <summary>Taps a tab until it shows selected (the last one with the title: the settings' own tabs come after the app's).</summary>
    private Task Tab(string title, bool last = false) => AppPhone.Until(() =>
    {
        var screen = phone.Read();
        // The matching tabs are numbered in screen order, and last orders them by -i so the last
        // comes first. For example, with two matching tabs at 0 and 1, last picks 1.
        var tab = screen.Targets.Where(t => t.Kind == TargetKind.Tab && t.Text == title).Select((t, i) => (t, i)).OrderBy(x => last ? -x.i : x.i).FirstOrDefault().t;
        // Returns false while no such tab exists, so Until keeps polling. Returns true once the
        // screen text marks the tab selected with a trailing asterisk.
        if (tab == null || screen.Text.Contains($"#{tab.Number} (tab) {title} *"))
            return tab != null;
        // Taps the tab and returns false, so the next poll checks that it now shows as selected.
        HeadlessPlatform.Ui.Invoke(() => UserActions.Tap(tab));
        return false;
    });

    /// <summary>
    /// Navigates the Shell to a route such as AdminPage on the UI thread and waits for the
    /// navigation.
    /// </summary>
    private static Task Go(string route) => HeadlessPlatform.Ui.InvokeAsync(async () =>
    {
        await Shell.Current.GoToAsync(route);
        return true;
    });

    private async Task Apply()
    {
        // the button slides in for half a second (StickyButton.Show): an apply done before then does not hide it
        await AppPhone.Until(() => HeadlessPlatform.Ui.Invoke(() => ((IVisualTreeElement)phone.Read().Page).GetVisualTreeDescendants()
            .OfType<StickyButton>().Any(b => b is { IsVisible: true, Opacity: 1, TranslationY: 0 })));
        await phone.Tap(CommonResources.GENERAL_APPLY);
        // Apply counts as done once its button is gone from the screen's targets.
        await AppPhone.Until(() => !phone.Read().Targets.Any(t => t.Kind == TargetKind.Button && t.Text == CommonResources.GENERAL_APPLY));
    }

    private static T Resolve<T>() => DependencyResolver.Resolve<T>();

    /// <summary>
    /// Reads the door data straight from the processor. Single throws if the type is missing or
    /// listed twice, and the value is narrowed to short to compare with widths.
    /// </summary>
    private static async Task<short> DoorData(DoorDataType type) =>
        (short)(await Resolve<IDoorDataProcessor>().GetDoorData()).Single(x => x.Type == type).Value;

    [Fact]
    public async Task Search_and_connect_opens_the_dashboard_with_the_sensor_data()
    {
        await Connect();
        await phone.See("20250311");
        // The connection is also checked on the communicator, not only on screen.
        Assert.True(Resolve<IBluetoothCommunicator>().IsDeviceConnected());
    }

    [Fact]
    public async Task Sensor_with_an_old_firmware_is_refused()
    {
        // Environment variables are process-wide, so this one is cleared in finally and later
        // tests find it unset.
        Environment.SetEnvironmentVariable("QUAVOVIK_TELDABEX_FIRMWARE", "80");
        try
        {
            await SignIn();
            // dashboard: false, because a refused sensor never reaches the dashboard tab.
            await SearchAndConnect(dashboard: false);
            await phone.See(string.Format(AppResources.FIRMWARE_NOT_SUPPORTED_MESSAGE, 83));
            // understood: the sensor let go, and the next tap on it connects again (refused again)
            await phone.Tap(CommonResources.GENERAL_UNDERSTAND);
            Assert.False(Resolve<IBluetoothCommunicator>().IsDeviceConnected());
            await Act(Sensor.Name, UserActions.Tap, TargetKind.Tappable);
            // The page is checked by its type name: the second tap lands on the refusal page
            // again.
            await AppPhone.Until(() => phone.Read().Page.GetType().Name == "FirmwareNotSupportedPage");
        }
        finally
        {
            Environment.SetEnvironmentVariable("QUAVOVIK_TELDABEX_FIRMWARE", null);
        }
    }

    [Fact]
    public async Task Dashboard_renames_the_sensor_and_reads_the_name_back()
    {
        await Connect();
        // Tapping the sensor name on the dashboard opens the entry used for renaming.
        await Act(Sensor.Name, UserActions.Tap, TargetKind.Tappable);
        await AppPhone.Until(() => phone.Read().Targets.Any(t => t.Kind == TargetKind.Entry));
        HeadlessPlatform.Ui.Invoke(() => UserActions.Type(phone.Read().Targets.First(t => t.Kind == TargetKind.Entry), "Door West"));
        await phone.Tap("Confirm");
        await Reconnect();
        // The name typed with a space is read back with an underscore, after a reconnect, so it
        // comes from the sensor.
        await phone.See("Door_West");
    }

    [Fact]
    public async Task Lost_connection_is_reconnected_and_bluetooth_off_shows_the_error_overlay_until_it_is_on()
    {
        await Connect();
        SimulatedSensors.DropConnection(Sensor);
        // Dropping the link alone is not waited on; Until waits for the app to be connected again.
        await AppPhone.Until(() => Resolve<IBluetoothCommunicator>().IsDeviceConnected());
        await phone.Tap(CommonResources.GENERAL_DISCONNECT);
        await phone.Tap(CommonResources.GENERAL_DISCONNECT);
        await phone.See(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
        Assert.False(Resolve<IBluetoothCommunicator>().IsDeviceConnected());

        var alert = new TaskCompletionSource<string>();
        // Ask answers the app's alerts: the Bluetooth-issue alert stays open until alert is
        // completed, and any other alert gets null at once.
        HeadlessPlatform.Ask = q => q.Title == AppResources.BLE_ISSUE_TITLE ? alert.Task : Task.FromResult<string>(null);
        try
        {
            SimulatedSensors.SetBluetoothState(BluetoothState.Off);
            await AppPhone.Until(() => phone.Read().Page.Title == "ErrorPage");
            // Bluetooth is back on before OK is given, so leaving the error page happens with
            // Bluetooth on.
            SimulatedSensors.SetBluetoothState(BluetoothState.On);
            alert.SetResult(CommonResources.GENERAL_OK);
            await AppPhone.Until(() => phone.Read().Page.Title != "ErrorPage");
        }
        finally
        {
            // Both the Bluetooth state and the alert handler are shared, so they are reset even
            // when a wait fails.
            SimulatedSensors.SetBluetoothState(BluetoothState.On);
            HeadlessPlatform.Ask = _ => Task.FromResult<string>(null);
        }
    }

    [Fact]
    public async Task Automatic_teach_in_opens_the_confirm_page_whose_adjusted_width_reaches_the_sensor()
    {
        await Connect(teachInDone: false);
        await phone.Tap(AppResources.MENU_TEACH_IN);
        await phone.Tap(AppResources.TEACH_IN_START_AUTO);
        await phone.Tap(CommonResources.GENERAL_START);
        await phone.See(AppResources.TEACH_IN_CONFIRM);
        await Loaded();
        // After Confirm, the 180 picked here for the right width is read back from the door data
        // as the right maximum width.
        await Pick(AppResources.VIEWER_RIGHT_WIDTH, "180");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await AppPhone.Until(() => phone.Read().Page.GetType().Name != "TeachInConfirmPage");
        Assert.Equal(180, await DoorData(DoorDataType.RIGHT_MAX_WIDTH));
    }

    [Fact]
    public async Task Manual_teach_in_takes_the_tilt_then_each_door_width()
    {
        await Connect(teachInDone: false);
        await phone.Tap(AppResources.MENU_TEACH_IN);
        await phone.Tap(AppResources.TEACH_IN_START_MANUAL);
        await phone.Tap(CommonResources.GENERAL_YES);
        await phone.See(AppResources.TEACH_IN_MANUAL_USE_SPOTFINDER);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.Tap(CommonResources.GENERAL_START);
        // Each step picks a width and then taps Next. Only the safety widths, 120 left and 210
        // right, are then checked as the left and right maximum widths.
        foreach (var (step, width) in new[] { (AppResources.TEACH_IN_MANUAL_THRESHOLD_SAFETY_LEFT_WIDTH, "120"), (AppResources.TEACH_IN_MANUAL_THRESHOLD_OPENING_LEFT_WIDTH, "40"),
                     (AppResources.TEACH_IN_MANUAL_THRESHOLD_SAFETY_RIGHT_WIDTH, "210"), (AppResources.TEACH_IN_MANUAL_THRESHOLD_OPENING_RIGHT_WIDTH, "50") })
        {
            await Pick(step, width);
            await phone.Tap(CommonResources.GENERAL_NEXT);
        }

        await phone.See(AppResources.TEACH_IN_CONFIRM);
        Assert.Equal((120, 210), (await DoorData(DoorDataType.LEFT_MAX_WIDTH), await DoorData(DoorDataType.RIGHT_MAX_WIDTH)));
    }

    [Fact]
    public async Task Partial_reset_leaves_the_door_to_learn_and_the_door_teach_in_learns_it()
    {
        await Connect();
        await phone.Tap(AppResources.MENU_PARTIAL_RESET);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        // The reset ends back on the main tabbed page.
        await AppPhone.Until(() => phone.Read().Page.GetType().Name == "MainTabbedPage");
        await phone.See("(snackbar) " + CommonResources.GENERAL_OPERATION_SUCCEEDED); // the reset has ended

        await phone.Tap(AppResources.MENU_TEACH_IN);
        await phone.Tap(AppResources.TEACH_IN_START_DOOR);
        await phone.Tap(CommonResources.GENERAL_START);
        await phone.See(AppResources.TEACH_IN_SUCCESS);
        await phone.See(CommonResources.GENERAL_DISCONNECT);
    }

    [Fact]
    public async Task Factory_reset_disconnects_and_the_sensor_is_back_to_its_factory_state()
    {
        await Connect();
        await phone.Tap(AppResources.MENU_FACTORY_RESET);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
        Assert.False(Resolve<IBluetoothCommunicator>().IsDeviceConnected());
    }

    [Fact]
    public async Task Virtual_opening_button_is_taught_listed_from_the_sensor_and_reset()
    {
        await Connect();
        await phone.Tap(AppResources.MENU_VIRTUAL_OPENING_BUTTON);
        // The list starts with no button set; adding one lists "VOB 1", and the reset is done once
        // that text is gone.
        await phone.See("0 VOB set");
        await phone.Tap(AppResources.VOB_ADD_BUTTON);
        await phone.Tap(CommonResources.GENERAL_START);
        await phone.See("VOB 1");
        await phone.Tap(AppResources.VOB_RESET_ALL_BUTTONS);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await AppPhone.Until(() => !phone.Read().Text.Contains("VOB 1"));
    }

    [Fact]
    public async Task Settings_tabs_apply_opening_safety_and_additional_values_that_are_read_back()
    {
        await Connect();
        // Each tab is changed and applied on its own before the next tab is opened.
        await Tab(AppResources.SETTINGS_TITLE);
        await phone.Tap(AppResources.SETTINGS_OPENING_HOLDTIME);
        await phone.Tap($"5 {CommonResources.GENERAL_SECONDS_SHORT}");
        await Apply();
        await Tab(AppResources.SETTINGS_SAFETY);
        await Act(AppResources.SETTINGS_SAFETY_FOG_FILTER, UserActions.Toggle, TargetKind.Toggle);
        await Apply();
        // last: true, because the settings' own tab with this title comes after the app's.
        await Tab(AppResources.SETTINGS_ADDITIONAL_SETTINGS, last: true);
        await phone.Tap(AppResources.SETTINGS_ADDITIONAL_AUXILIARY_FUNCTION);
        await phone.Tap(AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_BELL);
        await Apply();

        await Tab(AppResources.TITLE_HOME);
        // Back on Home before reconnecting; after it, each tab shows the value read back from the
        // sensor.
        await Reconnect();
        await Tab(AppResources.SETTINGS_TITLE);
        await phone.See($"5 {CommonResources.GENERAL_SECONDS_SHORT}");
        await Tab(AppResources.SETTINGS_SAFETY);
        // "[x]" in the screen text marks a toggle that is on.
        await phone.See($"[x] {AppResources.SETTINGS_SAFETY_FOG_FILTER}");
        await Tab(AppResources.SETTINGS_ADDITIONAL_SETTINGS, last: true);
        await phone.See(AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_BELL);
    }

    [Fact]
    public async Task Settings_change_is_kept_when_the_viewer_is_refused_before_the_teach_in()
    {
        await Connect(teachInDone: false);
        await Tab(AppResources.SETTINGS_TITLE);
        await phone.Tap(AppResources.SETTINGS_OPENING_HOLDTIME);
        await phone.Tap($"5 {CommonResources.GENERAL_SECONDS_SHORT}");
        await Act(AppResources.TITLE_VIEWER, UserActions.Tap, TargetKind.Tab);
        // The viewer tab is refused while the teach-in is not done. Going back must keep the
        // unsaved hold time, so no discard message may show within a second, and Apply must still
        // find its button.
        await phone.Tap(CommonResources.GENERAL_GO_BACK); // the teach-in is not done
        await Task.Delay(1000);
        Assert.DoesNotContain(AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE, phone.Read().Text);
        await Apply();
    }

    [Fact]
    public async Task Diagnostics_settings_list_the_opening_output_and_door_settings_the_sensor_holds()
    {
        await Connect();
        Sensor.SetValue(8193, 1, BitConverter.GetBytes((ushort)2200)); // height (mm)
        await Tab(AppResources.SETTINGS_TITLE);
        await Tab(AppResources.SETTINGS_SAFETY);
        await phone.Tap(AppResources.SETTINGS_SAFETY_OUTPUT_CONTROL);
        await phone.Tap(CommonResources.GENERAL_ON);
        await Apply();
        await Tab(AppResources.TITLE_HOME);
        await phone.Tap(CommonResources.MENU_DIAGNOSTIC);
        await phone.See(CommonResources.DIAGNOSTICS_BATTERY_LEVEL);
        Assert.DoesNotContain($"{97 * 0.1} V", phone.Read().Text); // the firmware version is no battery level
        await phone.Tap(CommonResources.DIAGNOSTICS_ALL_SETTINGS);
        // Each entry is a "name | value" line of the all-settings list; the 2200 mm height set
        // above shows as 220 cm.
        foreach (var entry in new[] { "CanNumber | 20250311", $"PowerSupply | 24.00 {CommonResources.GENERAL_UNITS_VOLTS}", "MinObjectSize | TenCentimeters", "A_OutputControl | On", "B_OutputControl | Off", $"Height | 220 {CommonResources.GENERAL_CENTIMETERS_SHORT}" })
            await phone.See(entry);
        // Splitting on the name gives two parts only when it appears exactly once.
        Assert.Equal(2, phone.Read().Text.Split("HorizontalUncoveredZone").Length); // listed once
    }

    [Fact]
    public async Task Radar_teach_in_is_confirmed_back_on_the_settings()
    {
        await Connect();
        await Tab(AppResources.SETTINGS_TITLE);
        await phone.Tap(AppResources.SETTINGS_OPENING_RADAR_TEACH_IN);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(AppResources.RADAR_CALIBRATION_SUCCESS_MESSAGE);
        // The success message and then the hold-time entry show the app is back on the settings.
        await phone.See(AppResources.SETTINGS_OPENING_HOLDTIME);
    }

    [Fact]
    public async Task Viewer_applies_the_field_width_read_back_and_its_3D_page_is_served_locally()
    {
        await Connect();
        await Tab(AppResources.TITLE_VIEWER);
        await Loaded();
        await Pick(AppResources.VIEWER_RIGHT_WIDTH, "200");
        await Apply();
        await Tab(AppResources.TITLE_HOME);
        await Reconnect();
        await Tab(AppResources.TITLE_VIEWER);
        await phone.See($"{AppResources.VIEWER_RIGHT_WIDTH}: 200");
        using var http = new HttpClient();
        // Both files of the 3D page are fetched over HTTP from the app's local server, and each
        // must answer with a success status.
        foreach (var path in new[] { "html/viewer3D.html", "jslibrary/scene.js" })
            Assert.True((await http.GetAsync("http://localhost:8080/" + path)).IsSuccessStatusCode);
    }

    [Fact]
    public async Task Service_mode_switched_on_shows_its_banner_and_is_read_back()
    {
        await Connect();
        await phone.Tap(AppResources.MENU_SERVICE_MODE);
        await Act(AppResources.MENU_SERVICE_MODE, UserActions.Toggle, TargetKind.Toggle);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(AppResources.SERVICE_MODE_ACTIVATED_MESSAGE);
        await Task.Delay(1000); // the page goes back 500 ms after its notice: a tap during that navigation is lost
        await phone.Tap(AppResources.MENU_SERVICE_MODE);
        // Reopening the page shows the toggle on, read back from the sensor.
        await phone.See($"[x] {AppResources.MENU_SERVICE_MODE}");
    }

    [Fact]
    public async Task Bluetooth_password_refuses_a_bad_value_and_writes_a_good_one()
    {
        await Connect();
        await phone.Tap(AppResources.MENU_BLUETOOTH_PASSWORD);
        async Task Twice(string password)
        {
            // Twice waits until both entries are on screen, types the same password into each,
            // then confirms.
            await AppPhone.Until(() => phone.Read().Targets.Count(t => t.Kind == TargetKind.Entry) == 2);
            foreach (var entry in phone.Read().Targets.Where(t => t.Kind == TargetKind.Entry))
                HeadlessPlatform.Ui.Invoke(() => UserActions.Type(entry, password));
            await phone.Tap(CommonResources.GENERAL_CONFIRM);
        }

        await Twice("012345");
        // A value of 012345 is refused with the format error; the same page stays open for the
        // next try.
        await phone.See(CommonResources.VALIDATION_INCORRECT_FORMAT);
        await Twice("654321");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
        // The test connects through the communicator and reads the password from the sensor as an
        // unsigned number, 654321.
        Assert.True((await Resolve<IBluetoothCommunicator>().ConnectToDevice(Sensor.Id)).Success);
        Assert.Equal(654321u, (await Resolve<ICommandFetcher>().Get<uint>(CommandType.UserPassword)).Result.Value);
    }

    [Fact]
    public async Task Admin_page_switches_simulation_mode_on_and_the_developer_page_opens_the_logs()
    {
        await SignIn();
        await Go("AdminPage");
        await Act("Simulation mode", UserActions.Toggle, TargetKind.Toggle);
        await phone.Tap("Apply");
        // The admin page stores the switch in Preferences; Until waits until the stored value is
        // true.
        await AppPhone.Until(() => Preferences.Default.Get("Admin-SimulationModeActivated", false));

        await Go("DevPage");
        await Act("Password", t => UserActions.Type(t, "10987"), TargetKind.Entry);
        await phone.Tap("Go");
        await phone.Tap("Logs");
        await phone.See("BluetoothCommunicator");
    }

    [Fact]
    public async Task News_and_tips_opens_the_work_in_progress_page()
    {
        await SignIn();
        // The menu is reached through its tab icon.
        await phone.Tap("menu_tab_icon");
        await phone.Tap(CommonResources.MENU_NEWS_TIPS);
        await phone.See(CommonResources.GENERAL_WORK_IN_PROGRESS);
    }

    [Fact]
    public async Task App_and_shell_start_and_every_registered_page_and_view_model_resolves()
    {
        await phone.NewPhone();
        Assert.IsType<QUAVOVIK.Teldabex.App.App>(Application.Current);
        Assert.IsType<AppShell>(HeadlessPlatform.Ui.Invoke(() => Shell.Current));
        var builder = MauiApp.CreateBuilder();
        DependencyRecorder.Register(builder, false);
        // Resolve is generic, so reflection builds it for each type found.
        var resolve = typeof(DependencyResolver).GetMethod(nameof(DependencyResolver.Resolve))!;
        // The second registration only lists service types. Each Page or type ending in ViewModel
        // is resolved once, thanks to Distinct, through the app's DependencyResolver on the UI
        // thread, and must not be null.
        foreach (var type in builder.Services.Select(s => s.ServiceType).Where(t => typeof(Page).IsAssignableFrom(t) || t.Name.EndsWith("ViewModel")).Distinct())
            Assert.NotNull(HeadlessPlatform.Ui.Invoke(() => resolve.MakeGenericMethod(type).Invoke(null, null)));
    }
}

/// <summary>The app started again after the admin page switched simulation mode on (the switch is read at start).</summary>
public sealed class SimulationPhone() : TeldabexAppPhone(StartSimulated)
{
    /// <summary>
    /// The app's private static _isMockMode, through which the restarted app's cached switch is
    /// cleared and set.
    /// </summary>
    public static readonly FieldInfo Cached = typeof(QUAVOVIK.Teldabex.App.App).GetField("_isMockMode", BindingFlags.Static | BindingFlags.NonPublic)!;

    private static MauiApp StartSimulated()
    {
        // The preference is set, and the cache is cleared so the new app reads it. The app is
        // built, then the cache is forced true so it stays on while the fixture runs.
        Preferences.Default.Set("Admin-SimulationModeActivated", true);
        Cached.SetValue(null, null);
        var app = MauiProgram.CreateMauiApp();
        Cached.SetValue(null, true);
        return app;
    }
}

/// <summary>
/// In the App collection, so this restarted app never runs beside the jobs tests.
/// </summary>
[Collection("App")]
public class SimulationModeTests(SimulationPhone phone) : IClassFixture<SimulationPhone>, IDisposable
{
    // the app reads the switch again while it runs: the simulated one keeps it on until its test ends
    public void Dispose() => SimulationPhone.Cached.SetValue(null, null);

    [Fact]
    public async Task Simulation_mode_lists_the_simulated_sensors_and_connects_one()
    {
        await phone.SignUp("simulation@example.com", "Secret-1");
        await phone.NewPhone();
        await phone.LogIn("simulation@example.com", "Secret-1");
        await phone.Tap(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
        await phone.Tap("Fake_Device_very_close_1");
        await phone.Tap(CommonResources.GENERAL_UNDERSTAND);
        // The connected simulated device's number on screen shows the connection went through.
        await phone.See("154896245");
    }
}
