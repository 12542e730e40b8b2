// Stands in for Plugin.BLE's platform IAdapter: scans for, connects to and disconnects from the simulated sensors.
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Simulation;

namespace Plugin.BLE;

internal sealed class Adapter : IAdapter
{
    public event EventHandler<DeviceEventArgs> DeviceDiscovered;
    public event EventHandler<DeviceEventArgs> DeviceConnected;
    public event EventHandler<DeviceEventArgs> DeviceDisconnected;
    public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
    /// <summary>
    /// This stub never raises DeviceBondStateChanged.
    /// </summary>
    public event EventHandler<DeviceBondStateChangedEventArgs> DeviceBondStateChanged;

    public bool IsScanning { get; private set; }

    public int ScanTimeout { get; set; } = 10000;

    public ScanMode ScanMode { get; set; } = ScanMode.LowPower;

    public async Task StartScanningForDevicesAsync(ScanFilterOptions scanFilterOptions = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default)
    {
        if (IsScanning)
        {
            // Plugin.BLE logs and returns when a scan is already running, but this stub throws.
            throw new InvalidOperationException("Adapter is already scanning");
        }

        if (CrossBluetoothLE.Current.State != BluetoothState.On)
        {
            return;
        }

        IsScanning = true;
        try
        {
            // A connected sensor stops advertising
            foreach (var device in SimulatedSensors.All.Select(x => x.Device).Where(x => x.State != DeviceState.Connected))
            {
                if (deviceFilter == null || deviceFilter(device))
                {
                    // Unlike Plugin.BLE, this stub ignores scanFilterOptions, allowDuplicatesKey
                    // and ScanMode, and raises no DeviceAdvertised events.
                    DeviceDiscovered?.Invoke(this, new DeviceEventArgs { Device = device });
                }
            }

            await Task.Delay(ScanTimeout, cancellationToken);
        }
        catch (TaskCanceledException)
        {
            // Scan stopped before its timeout
        }
        finally
        {
            IsScanning = false;
        }
    }

    public Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default)
    {
        if (CrossBluetoothLE.Current.State != BluetoothState.On || device is not SimulatedDevice simulatedDevice)
        {
            throw new InvalidOperationException($"Cannot connect to device [{device}]");
        }

        if (simulatedDevice.State != DeviceState.Connected)
        {
            // Connecting takes no time here, and connectParameters and cancellationToken are
            // ignored.
            simulatedDevice.State = DeviceState.Connected;
            DeviceConnected?.Invoke(this, new DeviceEventArgs { Device = device });
        }

        return Task.CompletedTask;
    }

    public async Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default)
    {
        var device = SimulatedSensors.All.Select(x => x.Device).FirstOrDefault(x => x.Id == deviceGuid)
                     ?? throw new InvalidOperationException($"Device [{deviceGuid}] not found");
        await ConnectToDeviceAsync(device, connectParameters, cancellationToken);
        return device;
    }

    public Task DisconnectDeviceAsync(IDevice device)
    {
        if (device is SimulatedDevice { State: DeviceState.Connected } simulatedDevice)
        {
            simulatedDevice.State = DeviceState.Disconnected;
            DeviceDisconnected?.Invoke(this, new DeviceEventArgs { Device = device });
        }

        return Task.CompletedTask;
    }

    public IReadOnlyList<IDevice> GetSystemConnectedOrPairedDevices(Guid[] services = null)
    {
        // Unlike Plugin.BLE, this stub ignores the services argument and leaves out paired devices
        // that are not connected.
        return SimulatedSensors.All.Select(x => x.Device).Where(x => x.State == DeviceState.Connected).ToList();
    }

    internal void LoseConnection(SimulatedDevice device)
    {
        if (device.State != DeviceState.Connected)
        {
            return;
        }

        device.State = DeviceState.Disconnected;
        DeviceConnectionLost?.Invoke(this, new DeviceErrorEventArgs { Device = device, ErrorMessage = "Connection lost" });
    }
}
