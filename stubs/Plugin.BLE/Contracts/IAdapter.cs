// Stands in for Plugin.BLE.Abstractions.Contracts.IAdapter: scanning, connecting and the connection events.
namespace Plugin.BLE.Abstractions.Contracts;

using Plugin.BLE.Abstractions.EventArgs;

/// <summary>
/// Plugin.BLE's IAdapter also has DeviceAdvertised, ScanTimeoutElapsed,
/// StopScanningForDevicesAsync, ConnectedDevices and DiscoveredDevices, which this stub leaves out.
/// </summary>
public interface IAdapter
{
    event EventHandler<DeviceEventArgs> DeviceDiscovered;
    event EventHandler<DeviceEventArgs> DeviceConnected;
    event EventHandler<DeviceEventArgs> DeviceDisconnected;
    event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
    event EventHandler<DeviceBondStateChangedEventArgs> DeviceBondStateChanged;

    bool IsScanning { get; }

    int ScanTimeout { get; set; }

    ScanMode ScanMode { get; set; }

    Task StartScanningForDevicesAsync(ScanFilterOptions scanFilterOptions = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default);

    Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default);

    Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default);

    Task DisconnectDeviceAsync(IDevice device);

    IReadOnlyList<IDevice> GetSystemConnectedOrPairedDevices(Guid[] services = null);
}
