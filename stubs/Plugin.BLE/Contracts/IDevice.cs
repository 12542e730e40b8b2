// Stands in for Plugin.BLE.Abstractions.Contracts.IDevice, IService and ICharacteristic: a peripheral, its services and characteristics.
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions.Contracts;

public interface IDevice
{
    Guid Id { get; }

    string Name { get; }

    int Rssi { get; }

    DeviceState State { get; }

    DeviceBondState BondState { get; }

    IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }

    Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default);

    Task<int> RequestMtuAsync(int requestValue, CancellationToken cancellationToken = default);

    bool UpdateConnectionInterval(ConnectionInterval interval);
}

/// <summary>
/// Plugin.BLE's IService also has Id, Device and GetCharacteristicAsync, which are left out here.
/// </summary>
public interface IService
{
    Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync(CancellationToken cancellationToken = default);
}

public interface ICharacteristic
{
    event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

    Guid Id { get; }

    byte[] Value { get; }

    bool CanRead { get; }

    Task<(byte[] data, int resultCode)> ReadAsync(CancellationToken cancellationToken = default);

    Task<int> WriteAsync(byte[] data, CancellationToken cancellationToken = default);

    /// <summary>
    /// Plugin.BLE pairs this with StopUpdatesAsync, which this stub leaves out.
    /// </summary>
    Task StartUpdatesAsync(CancellationToken cancellationToken = default);
}
