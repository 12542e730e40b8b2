// Stands in for the sensor's UART-like GATT service and its RX (write) and TX (notify) characteristics.
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Simulation;

internal sealed class SimulatedService : IService
{
    private readonly IReadOnlyList<ICharacteristic> _characteristics;

    public SimulatedService(params ICharacteristic[] characteristics)
    {
        _characteristics = characteristics;
    }

    public Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync(CancellationToken cancellationToken = default)
        => Task.FromResult(_characteristics);
}

internal sealed class SimulatedCharacteristic : ICharacteristic
{
    private readonly SimulatedDevice _device;
    private readonly Action<byte[]> _onWrite;
    private bool _updating;

    public SimulatedCharacteristic(SimulatedDevice device, Guid id, Action<byte[]> onWrite)
    {
        _device = device;
        Id = id;
        _onWrite = onWrite;
    }

    public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

    public Guid Id { get; }

    public byte[] Value { get; private set; }

    public bool CanRead => false;

    public Task<(byte[] data, int resultCode)> ReadAsync(CancellationToken cancellationToken = default)
        => throw new InvalidOperationException("Characteristic does not support read");

    public Task<int> WriteAsync(byte[] data, CancellationToken cancellationToken = default)
    {
        if (_onWrite == null)
        {
            throw new InvalidOperationException("Characteristic does not support write");
        }

        _device.EnsureConnected();
        _onWrite(data.ToArray());
        return Task.FromResult(0);
    }

    public Task StartUpdatesAsync(CancellationToken cancellationToken = default)
    {
        if (_onWrite != null)
        {
            throw new InvalidOperationException("Characteristic does not support notify");
        }

        _device.EnsureConnected();
        _updating = true;
        return Task.CompletedTask;
    }

    // the connection is over: its subscribers hear nothing more (a new connection subscribes anew)
    internal void StopUpdates()
    {
        _updating = false;
        ValueUpdated = null;
    }

    internal void Notify(byte[] value)
    {
        if (!_updating || _device.State != DeviceState.Connected)
        {
            return;
        }

        Value = value;
        ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
    }
}
