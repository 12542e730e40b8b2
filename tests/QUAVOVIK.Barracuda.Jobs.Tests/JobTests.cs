/*
 * Runs each Barracuda job end to end on the app that MauiProgram builds, with the shared phone
 * fixture connecting the simulated sensor. A test plants values in the simulated sensor with
 * SetValue before connecting, then taps, picks and types through the screens by resource key.
 * Afterwards it reads the result back from the sensor through the app's ICommandFetcher, and from
 * the page where the page reloads it. Tabs are reached by index through the constants below. All
 * tests share one app and run one after another, each starting again from Connect or Home.
 */
using HeadlessHost;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Simulation;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Tests;
using static QUAVOVIK.Barracuda.Tests.BarracudaPhone;

namespace QUAVOVIK.Barracuda.Tests;

/// <summary>
/// The Barracuda jobs (B1-B13, S8) as a user runs them on the app its MauiProgram builds, with the simulated sensor:
/// each value set is read back from the sensor, and where the page reloads it, from the page.
/// </summary>
[Collection("App")]
public class JobTests(BarracudaPhone phone)
{
    /// <summary>
    /// Resolves the app's command fetcher, runs the given read and unwraps the reported value, so
    /// assertions see what the sensor holds rather than what the page shows.
    /// </summary>
    private static async Task<T> Sensor<T>(Func<ICommandFetcher, Task<MessageReportWithData<T>>> read) =>
        (await read(Resolve<ICommandFetcher>())).Result!.Value;

    /// <summary>Waits until the sensor holds the value (an apply tapped within the 500 ms of its button's show animation leaves the button shown: StickyButton's own Show/Hide).</summary>
    private static Task Reaches<T>(Func<ICommandFetcher, Task<MessageReportWithData<T>>> read, T expected) =>
        AppPhone.Until(() => Equals(Sensor(read).GetAwaiter().GetResult(), expected));

    private const int Home = 0, Settings = 1, Viewer = 2, Loop1 = 4, Loop2 = 5, Loop3 = 6, Other = 7; // tabs: home, settings, viewer, menu, then the settings' loops

    [Fact]
    public async Task B01_Scanning_lists_the_sensor_and_tapping_it_opens_its_home_with_its_data()
    {
        await phone.Home();
        // Writes the same teach-in status that Connect sets, here as taught in, since this test
        // scans and taps the sensor itself instead of calling Connect.
        SimulatedSensors.Barracuda.SetValue(8198, 2, [0x01]);

        await phone.Tap("DEVICE_LIST_SEARCH_SENSOR");
        // The signal icon appears once the scan has found the sensor.
        await phone.See("signal_high");
        await phone.Tap("Barracuda");
        // The home loads its data slowly, hence the 30 s wait; the text read right after must hold
        // the date checked below.
        await phone.SeeLong("24.00");
        var home = phone.Read();

        Assert.Contains("20240117", home.Text);
        Assert.True(Resolve<IBluetoothCommunicator>().IsDeviceConnected());
    }

    [Fact]
    public async Task B02_A_locked_sensor_is_named_and_its_output_logic_set_before_its_teach_in()
    {
        // Status 0 gives a locked sensor, so the app opens the naming and output setup that comes
        // before a teach-in.
        await phone.Connect(teachInStatus: 0x00);

        // The name goes into the first entry on screen, which has no label to find it by.
        await phone.Nth(0, TargetKind.Entry, t => UserActions.Type(t, "Gate_North"));
        await phone.Tap("GENERAL_NEXT");
        await phone.Tap("TEACH_IN_OUTPUTS_OUT2");
        await phone.Tap("OUTPUT_LOGIC_NC");
        await phone.Tap("GENERAL_NEXT");
        await phone.See("TEACH_IN_START");
        // Reconnecting while still locked opens the setup again, and its output page must show the
        // NC chosen before.
        await phone.Connect(teachInStatus: 0x00);
        await phone.Tap("GENERAL_NEXT");

        await phone.See("OUTPUT_LOGIC_NC");
        Assert.Equal("Gate_North", await Sensor(f => f.GetSensorName()));
        // OUT2 chosen on screen is read back as Loop2's output logic on the sensor.
        Assert.Equal(LoopOutputLogic.NC, await Sensor(f => f.GetLoopOutputLogic(LoopIdentification.Loop2)));
    }

    [Fact]
    public async Task B03_The_environment_teach_in_runs_its_steps_and_the_reference_values_are_updated_by_hand()
    {
        await phone.Connect();

        await phone.Tap("MENU_TEACH_IN");
        await phone.Tap("TEACH_IN_START");
        await phone.Tap("TEACH_IN_OPEN_BARRIER_CONFIRMATION");
        await phone.Tap("GENERAL_YES");
        await phone.Tap("TEACH_IN_CLOSED_BARRIER_CONFIRMATION");
        await phone.Tap("TEACH_IN_OPEN_BARRIER_CONFIRMATION");
        await phone.Tap("GENERAL_START");
        await phone.SeeLong("TEACH_IN_SUCCESS");
        // The result page is read before the manual update, so it must still show the learnt boom
        // length of 4 metres.
        var learnt = phone.Read();
        await phone.Tap("TEACH_IN_MANUAL_UPDATE_REFERENCE_VALUES");
        await phone.Pick("TEACH_IN_BOOM_TEXT", "5.5");
        await phone.Pick("TEACH_IN_YAW_ANGLE_TEXT", "-3");
        await phone.Tap("GENERAL_APPLY");
        await phone.See("5.5 GENERAL_UNITS_METER_SHORT");
        await phone.Tap("GENERAL_FINISH");
        await phone.Tap("GENERAL_SKIP_THIS_STEP");
        await phone.See("MENU_FACTORY_RESET");

        Assert.Contains("4 GENERAL_UNITS_METER_SHORT", learnt.Text);
        Assert.Equal(TeachInStatus.Installed, await Sensor(f => f.GetTeachInStatus()));
        // Metres picked on screen are stored in thousandths: 5.5 reads back as 5500, and the loop
        // sizes in B04 as 1500 and 2500.
        Assert.Equal((ushort)5500, await Sensor(f => f.GetBoomLength()));
        // The angle is stored in another form than the one picked: -3 on screen reads back as 87.
        Assert.Equal((short)87, await Sensor(f => f.GetYawAngle()));
    }

    [Fact]
    public async Task B04_A_loop_is_taught_in_and_sized()
    {
        // Planted before connecting; the assertions read Loop3, the loop this teach-in is opened
        // on through the protection icon.
        SimulatedSensors.Barracuda.SetValue(8200, 3, [0]);
        await phone.Connect();

        await phone.Tap("MENU_LOOPS");
        await phone.Tap("protection_icon");
        await phone.Tap("LOOP_TEACH_IN_CONFIGURATION_STATIC");
        await phone.Tap("TEACH_IN_IN_POSITION");
        await phone.Pick("LOOP_DATA_DEPTH", "1.5");
        await phone.Pick("LOOP_DATA_WIDTH", "2.5");
        await phone.Tap("GENERAL_APPLY");
        // The size shows with two decimals once applied, and the teach-in can be slow, hence
        // SeeLong.
        await phone.SeeLong("1.50 x 2.50");
        await phone.Tap("GENERAL_FINISH");
        await phone.See("MENU_FACTORY_RESET");

        Assert.Equal(Activation.On, await Sensor(f => f.GetLoopActivation(LoopIdentification.Loop3)));
        Assert.Equal((ushort)1500, await Sensor(f => f.GetLoopDepth(LoopIdentification.Loop3)));
        Assert.Equal((ushort)2500, await Sensor(f => f.GetLoopWidth(LoopIdentification.Loop3)));
    }

    [Fact]
    public async Task B05_Loop_settings_are_edited_on_their_tabs_applied_and_reloaded()
    {
        // Both values are planted before connecting, so the loop tabs open on a known state.
        SimulatedSensors.Barracuda.SetValue(8200, 2, [1]);
        SimulatedSensors.Barracuda.SetValue(8200, 3, [1]);
        await phone.Connect();

        await phone.Tab(Settings);
        await phone.Tab(Loop2);
        await phone.Tap("LOOP_CONFIG_MAX_PRESENCE_TIME");
        await phone.See("SettingSelectionPage");
        // Selection page choices are tapped by their shown text, here the value later checked as
        // LoopMaxActionTime.OneMinute.
        await phone.Tap("1 GENERAL_MINUTES_SHORT");
        await phone.Tap("GENERAL_ADVANCED_SETTINGS");
        await phone.Pick("LOOP_CONFIG_HOLDTIME", "3");
        await phone.Tap("GENERAL_APPLY");
        // Each apply is awaited on the sensor before another tab is opened.
        await Reaches(f => f.GetLoopHoldTime(LoopIdentification.Loop2), (LoopHoldTime)3);
        await phone.Tab(Loop3);
        await phone.Tap("LOOP_CONFIG_PROTECTIVE_SENSITIVITY");
        await phone.See("SettingSelectionPage");
        await phone.Tap("GENERAL_HIGH");
        await phone.Tap("GENERAL_APPLY");
        await Reaches(f => f.GetLoopProtectiveSensitivity(LoopIdentification.Loop3), LoopProtectiveSensitivity.High);
        // The tab is tapped again every 200 ms, up to 100 times (about 20 s), until the motion
        // loop's direction setting is on screen.
        for (var i = 0; i < 100 && !phone.Read().Text.Contains("LOOP_CONFIG_DIRECTION_TYPE"); i++) // the page keeps its tab while it applies
        {
            await phone.Tab(Loop1);
            await Task.Delay(200);
        }
        await phone.Pick("LOOP_CONFIG_TARGET_TYPE", "TARGET_TYPE_TRUCK"); // the motion loop's target types: a multiple choice
        await phone.Tap("GENERAL_APPLY");
        // After the pick, Loop1's truck target type must read Disable on the sensor.
        await Reaches(f => f.GetLoopTargetType(LoopIdentification.Loop1, LoopTargetType.Truck), Activation.Disable);
        // Connect goes home and builds the pages anew, so the value seen on Loop2's tab below is
        // reloaded from the sensor.
        await phone.Connect();
        await phone.Tab(Settings);
        await phone.Tab(Loop2);

        await phone.See("1 GENERAL_MINUTES_SHORT");
        Assert.Equal(LoopMaxActionTime.OneMinute, await Sensor(f => f.GetLoopMaxPresenceTime(LoopIdentification.Loop2)));
    }

    [Fact]
    public async Task B06_The_other_settings_and_the_led_intensity_are_applied_and_reloaded()
    {
        await phone.Connect();

        await phone.Tab(Settings);
        await phone.Tab(Other);
        await phone.Tap("TEST_CONFIG_INPUT_MODE");
        await phone.See("SettingSelectionPage");
        // Each setting opens a selection page whose On choice is tapped, and both are applied
        // together with the LED intensity.
        await phone.Tap("GENERAL_ON");
        await phone.Tap("TEST_CONFIG_ANTI_MASKING");
        await phone.See("SettingSelectionPage");
        await phone.Tap("GENERAL_ON");
        await phone.Pick("MENU_LED_INTENSITY", "75");
        await phone.Tap("GENERAL_APPLY");
        // The apply button leaving the screen is taken as the end of the apply before
        // disconnecting.
        await phone.Gone("GENERAL_APPLY");
        await phone.Tab(Home);
        await phone.Tap("GENERAL_DISCONNECT");
        await phone.Tap("GENERAL_DISCONNECT");
        await phone.Tap("DEVICE_LIST_SEARCH_SENSOR"); // connected again in the same app run: its home is built anew
        await phone.Tap("Barracuda");
        await phone.SeeLong("MENU_FACTORY_RESET");
        await phone.Tab(Settings);
        await phone.Tab(Other);

        // The rebuilt Other tab must show the 75 picked, and the sensor must hold
        // SeventyFivePercent.
        await phone.See("MENU_LED_INTENSITY: 75");
        Assert.Equal(TestInputMode.On, await Sensor(f => f.GetTestInputMode()));
        Assert.Equal(AntiMasking.On, await Sensor(f => f.GetAntiMasking()));
        Assert.Equal(LedBrightness.SeventyFivePercent, await Sensor(f => f.GetLedActivation()));
    }

    [Fact]
    public async Task B07_The_viewer_shows_the_loops_and_their_detections_their_details_and_the_target_colours()
    {
        // Planted before connecting; the viewer must then show the motion loop's detection icon.
        SimulatedSensors.Barracuda.SetValue(8200, 1, [1]);
        await phone.Connect();

        await phone.Tab(Viewer);
        await phone.SeeLong("detection_on_motion_icon");
        await phone.Tap("viewer_settings");
        // Classification chosen in the viewer options is written to the sensor and checked at the
        // end as ViewerTargetStatus.
        await phone.Pick("LOOP_VIEWER_OPTIONS_OBJECT_DISPLAY", "Classification");
        await phone.Tap("GENERAL_CONFIRM");
        await phone.Tap("info_icon");
        await phone.See("TargetStateMachine_Track");
        await phone.Tap("GENERAL_CLOSE");
        await phone.Tap("motion_icon");
        await phone.See("VIEWER_PAGE_POPUP_LOOP_DETAILS");
        // The edit link of the loop details popup must lead to the page showing LOOP_1_NAME *.
        await phone.Tap("Edit configuration");

        await phone.See("LOOP_1_NAME *");
        Assert.Equal(ViewerTargetStatus.Classification, await Sensor(f => f.GetViewerTargetStatus()));
    }

    [Fact]
    public async Task B08_The_sensor_is_renamed_from_its_home()
    {
        // The name is planted as UTF-8 bytes, and the home shows it; tapping it opens the rename
        // entry.
        SimulatedSensors.Barracuda.SetValue(20462, 1, "Gate_North"u8.ToArray());
        await phone.Connect();

        await phone.Tap("Gate_North");
        await phone.Nth(0, TargetKind.Entry, t => UserActions.Type(t, "Gate_South"));
        await phone.Tap("OK");
        // Reconnecting reloads the home, so the new name seen below comes from the sensor.
        await phone.Connect();

        await phone.See("Gate_South");
        Assert.Equal("Gate_South", await Sensor(f => f.GetSensorName()));
    }

    [Fact]
    public async Task B09_Service_mode_is_switched_on_and_its_banner_follows_the_sensor()
    {
        await phone.Connect();

        await phone.Tap("MENU_SERVICE_MODE");
        await phone.SwitchOn("MENU_SERVICE_MODE", then: "GENERAL_CONFIRM");
        await phone.Tap("GENERAL_CONFIRM");
        await phone.See("SERVICE_MODE_ACTIVATED_MESSAGE");
        // Checked on the sensor before the sensor side switches the mode off again.
        Assert.Equal(Activation.Activated, await Sensor(f => f.GetServiceMode()));
        SimulatedSensors.Barracuda.SetValue(8196, 12, [0]); // switched off on the sensor: the watcher's next poll (10 s)

        // 25 s leaves room for the watcher's 10 s poll and the banner's removal.
        await phone.Gone("SERVICE_MODE_ACTIVATED_MESSAGE", seconds: 25);
    }

    [Fact]
    public async Task B10_The_bluetooth_password_is_changed_and_a_bad_one_refused()
    {
        await phone.Connect();

        await phone.Tap("MENU_BLUETOOTH_PASSWORD");
        // The first two entries hold the new password and its repeat, and five digits are refused
        // with the format message.
        await phone.Nth(0, TargetKind.Entry, t => UserActions.Type(t, "12345"));
        await phone.Nth(1, TargetKind.Entry, t => UserActions.Type(t, "12345"));
        await phone.Tap("GENERAL_CONFIRM");
        await phone.See("VALIDATION_INCORRECT_FORMAT");
        await phone.Nth(0, TargetKind.Entry, t => UserActions.Type(t, "654321"));
        await phone.Nth(1, TargetKind.Entry, t => UserActions.Type(t, "654321"));
        await phone.Tap("GENERAL_CONFIRM");
        await phone.See("POPUP_MESSAGE_CHANGE_BLE_PASSWORD_CONFIRMATION");
        await phone.Tap("GENERAL_CONFIRM");

        // A confirmed change returns to the device list, so the new password is read after
        // connecting again.
        await phone.See("DEVICE_LIST_SEARCH_SENSOR");
        await phone.Connect();
        Assert.Equal(654321u, await Sensor(f => f.GetUserPassword()));
        // Serializes the collected data store under its lock, fields included, so its text can be
        // searched for the collected write.
        string Collected() { lock (phone.Store.Sync) return System.Text.Json.JsonSerializer.Serialize<object>(phone.Store.Data, new System.Text.Json.JsonSerializerOptions { IncludeFields = true }); }
        // Collection can lag the write, so the test waits for the UpdatePasswordBLE entry before
        // checking that the password is absent.
        await AppPhone.Until(() => Collected().Contains("\"UpdatePasswordBLE\""));
        Assert.DoesNotContain("654321", Collected()); // the write is collected, the password not
    }

    [Fact]
    public async Task B11_Loops_are_reset_and_a_factory_reset_locks_the_sensor_again()
    {
        // A short is planted before connecting; after the loop reset, Loop1's depth must read
        // 2000.
        SimulatedSensors.Barracuda.SetValue(8193, 2, BitConverter.GetBytes((short)4500));
        await phone.Connect();

        await phone.Tap("MENU_LOOPS_RESET");
        await phone.Tap("GENERAL_CONFIRM");
        await phone.See("(snackbar) GENERAL_OPERATION_SUCCEEDED");
        await Reaches(f => f.GetLoopDepth(LoopIdentification.Loop1), (ushort)2000);
        await phone.Tap("MENU_FACTORY_RESET");
        await phone.Tap("GENERAL_CONFIRM");

        // A factory reset brings the teach-in status back to Initial, so the app shows its
        // locked-sensor message.
        await phone.See("CONNECTION_DEVICE_CONNECTED_NO_TEACH_IN_MESSAGE");
        Assert.Equal(TeachInStatus.Initial, await Sensor(f => f.GetTeachInStatus()));
    }

    [Fact]
    public async Task B11_A_factory_reset_offers_the_sensors_whole_name_for_renaming()
    {
        // The planted name holds a space and an ampersand, and the whole string must appear on
        // screen after the reset.
        SimulatedSensors.Barracuda.SetValue(20462, 1, "Gate A&B"u8.ToArray());
        await phone.Connect();

        await phone.Tap("MENU_FACTORY_RESET");
        await phone.Tap("GENERAL_CONFIRM");

        await phone.See("CONNECTION_DEVICE_CONNECTED_NO_TEACH_IN_MESSAGE");
        Assert.Contains("Gate A&B", phone.Read().Text);
    }

    [Fact]
    public async Task B12_A_lost_sensor_is_reconnected_bluetooth_off_shows_the_error_page_and_disconnecting_goes_home()
    {
        await phone.Connect();

        // The link is cut from the sensor side, and the app must reconnect by itself: communicator
        // connected and no loader popup left.
        SimulatedSensors.DropConnection(SimulatedSensors.Barracuda);
        await AppPhone.Until(() => Resolve<IBluetoothCommunicator>().IsDeviceConnected() && !phone.Read().Text.Contains("LoaderPopupPage"));
        SimulatedSensors.SetBluetoothState(BluetoothState.Off);
        await phone.See("ErrorPage");
        SimulatedSensors.SetBluetoothState(BluetoothState.On);
        // Answer waits for the oldest alert the app showed and replies OK; the error page must
        // then close.
        await phone.Answer("GENERAL_OK");
        await phone.Gone("ErrorPage");
        await phone.Tap("GENERAL_DISCONNECT");
        await phone.Tap("GENERAL_DISCONNECT");

        await phone.See("DEVICE_LIST_SEARCH_SENSOR");
        Assert.False(Resolve<IBluetoothCommunicator>().IsDeviceConnected());
    }

    [Fact]
    public async Task B13_A_direction_tapped_on_the_dial_is_taken_out_of_the_loops_directions()
    {
        // 0xFF planted before connecting sets every direction bit, so the tapped direction must be
        // cleared from it.
        SimulatedSensors.Barracuda.SetValue(8200, 43, [0xFF]);
        await phone.Connect();

        await phone.Tab(Settings);
        await phone.Tab(Loop1);
        await phone.Tap("LOOP_CONFIG_DIRECTION_TYPE");
        // The dial is the Grid 325 wide, and the test waits for it to be on screen before tapping.
        await AppPhone.Until(() => phone.Read().Targets.Any(t => t.Element is Grid { WidthRequest: 325 }));
        // Taps at x 162.5, half the dial's width, and y 300 inside the dial.
        HeadlessPlatform.Ui.Invoke(() => UserActions.TapAt(phone.Read().Targets.First(t => t.Element is Grid { WidthRequest: 325 }), new Point(162.5, 300)));
        await phone.Tap("GENERAL_CONFIRM");
        await phone.Tap("GENERAL_APPLY");

        // 0xFF with bit 2 cleared is 0xFB (0xFF & ~0x04).
        await Reaches(f => f.GetLoopDirection(LoopIdentification.Loop1), (byte)0xFB); // direction 5 (below the sensor) is bit 2
    }

    [Fact]
    public async Task S8_The_developer_page_opens_for_an_admin_refuses_a_wrong_password_and_shows_the_logs()
    {
        await phone.Home();

        // Three taps on the app version open the developer password entry.
        for (var i = 0; i < 3; i++)
            await phone.Tap("DEVICE_LIST_APP_VERSION");
        await phone.Nth(0, TargetKind.Entry, t => UserActions.Type(t, "1234"));
        await phone.Tap("Go");
        // The refusal text is a literal, not a resource key, and so is the logs heading checked
        // below.
        await phone.See("(snackbar) Wrong password");
        await phone.Nth(0, TargetKind.Entry, t => UserActions.Type(t, "10987"));
        await phone.Tap("Go");
        await phone.Tap("Logs");

        await phone.See("== Logs ==");
    }
}
