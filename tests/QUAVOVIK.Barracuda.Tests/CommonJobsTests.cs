/*
 * Fits the shared phone job tests to the Barracuda sensor: which simulated sensor to use, and
 * which localized texts and values the jobs expect on screen. PrepareSensor restarts the simulated
 * firmware and sets the installed status. Setting reads loop 1's depth, width and teach-in status
 * back through the command fetcher. ChangeSetting writes new values into the simulated sensor so a
 * job can see the setting change.
 */
using Plugin.BLE.Simulation;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.Tests;

[Collection(nameof(BluetoothGlueTests))]
public class CommonJobsTests(BarracudaPhone phone) : QUAVOVIK.Tests.CommonJobsTests(phone), IClassFixture<BarracudaPhone>
{
    protected override SimulatedSensor Sensor => SimulatedSensors.Barracuda;
    protected override string NotificationsItem => AppResources.NOTIFICATION_TITLE;
    protected override string FavoritesItem => AppResources.MENU_FAVORITES;
    protected override (string Conditions, string Privacy) Legal => (AppResources.URL_CONDITION_OF_USE, AppResources.URL_PRIVACY_POLICY);
    protected override (string General, string Setting, string Event) Shown => ("20240117", "LED Intensity", "203 : POWER_LOW");

    // In its factory state (other tests change it), installed already (teach-in status 8198/2): the home page, not the first set-up
    protected override void PrepareSensor()
    {
        Sensor.Firmware.Start(Sensor);
        Sensor.SetValue(8198, 2, [1]);
    }

    // The depth and width of loop 1 (user parameters 3 and 4, mm) and the teach-in status
    protected override async Task<object> Setting()
    {
        // Resolved at call time, so it uses whichever provider DependencyResolver holds when the
        // job asks.
        var fetcher = DependencyResolver.Resolve<ICommandFetcher>();
        // The three reads run one after another, and the tuple is boxed as object so the shared
        // jobs can compare settings without knowing their shape.
        return ((await fetcher.GetLoopDepth(LoopIdentification.Loop1)).Result.Value, (await fetcher.GetLoopWidth(LoopIdentification.Loop1)).Result.Value,
            (await fetcher.GetTeachInStatus()).Result.Value);
    }

    protected override void ChangeSetting(short millimetres)
    {
        Sensor.SetValue(8193, 2, BitConverter.GetBytes(millimetres));
        // For 2000 the two writes carry 2000 and 3000; the sum is cast back to short, so inputs
        // above 31767 wrap to negative values.
        Sensor.SetValue(8193, 1, BitConverter.GetBytes((short)(millimetres + 1000)));
    }
}
