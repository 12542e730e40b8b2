using Plugin.BLE.Simulation;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Dump;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;

namespace QUAVOVIK.Teldabex.Tests;

// One app per process, whose BLE stack the other tests share: one after the other.
[Collection(nameof(BluetoothGlueTests))]
public class CommonJobsTests(TeldabexPhone phone) : QUAVOVIK.Tests.CommonJobsTests(phone), IClassFixture<TeldabexPhone>
{
    protected override SimulatedSensor Sensor => SimulatedSensors.Teldabex;
    protected override string NotificationsItem => AppResources.NOTIFICATION_TITLE;
    protected override string FavoritesItem => AppResources.MENU_FAVORITES;
    protected override (string Conditions, string Privacy) Legal => (AppResources.URL_CONDITION_OF_USE, AppResources.URL_PRIVACY_POLICY);
    protected override (string General, string Setting, string Event) Shown => ("20250311", "HorizontalUncoveredZone", "7 : Unknown");

    // The sensor in its factory state, its teach-in done (other tests change it)
    protected override void PrepareSensor()
    {
        Sensor.Firmware.Start(Sensor);
        Sensor.SetValue(8198, 2, [2]);
    }

    // The right and left widths (user parameters 66 and 65, mm) and the teach-in status
    protected override async Task<object> Setting()
    {
        var fetcher = DependencyResolver.Resolve<ICommandFetcher>();
        return ((await fetcher.Get<short>(AllCommands.GetCommandDetailsFromUserParam((UserParameter)66).Item1)).Result.Value,
            (await fetcher.Get<short>(AllCommands.GetCommandDetailsFromUserParam((UserParameter)65).Item1)).Result.Value,
            (await fetcher.Get<TeachInStatus>(CommandType.TeachInStatus)).Result.Value);
    }

    protected override void ChangeSetting(short millimetres)
    {
        Sensor.SetValue(8194, 6, BitConverter.GetBytes(millimetres));
        Sensor.SetValue(8194, 4, BitConverter.GetBytes((short)-millimetres));
    }
}
