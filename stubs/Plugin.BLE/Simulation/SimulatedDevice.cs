// Stands in for the sensor's Bluetooth side (a device that can't be had here): it advertises its manufacturer data and
// offers the Nordic-UART-like service whose RX characteristic takes requests and whose TX characteristic notifies answers.
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using QUAVOVIK.Communication.Protocol;

namespace Plugin.BLE.Simulation;

internal sealed class SimulatedDevice : IDevice
{
    private const int SupportedMtu = 247;
    private const int AttHeaderSize = 3;
    private static readonly Guid RxCharacteristic = Guid.Parse("6e400002-b5a3-f393-e0a9-e50e24dcca9e");
    private static readonly Guid TxCharacteristic = Guid.Parse("6e400003-b5a3-f393-e0a9-e50e24dcca9e");

    private readonly SimulatedSensor _sensor;
    private readonly SimulatedService _service;
    private readonly SimulatedCharacteristic _transmitter;
    private readonly List<byte> _received = new();
    private readonly object _sync = new();
    private Task _notifications = Task.CompletedTask;
    private int _mtu = 23;
    private DeviceState _state;

    public SimulatedDevice(SimulatedSensor sensor, Guid id, string name, int rssi, byte[] manufacturerData)
    {
        _sensor = sensor;
        Id = id;
        Name = name;
        Rssi = rssi;
        AdvertisementRecords = new[] { new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData, manufacturerData) };
        _transmitter = new SimulatedCharacteristic(this, TxCharacteristic, null);
        _service = new SimulatedService(new SimulatedCharacteristic(this, RxCharacteristic, Receive), _transmitter);
    }

    public Guid Id { get; }

    public string Name { get; }

    public int Rssi { get; }

    public DeviceState State
    {
        get => _state;
        internal set
        {
            _state = value;
            if (value != DeviceState.Connected)
            {
                lock (_sync)
                {
                    _received.Clear();
                    _transmitter.StopUpdates();
                    _mtu = 23;
                }
            }
        }
    }

    /// <summary>
    /// Bonding here only mirrors the connection: bonded while connected, not bonded otherwise.
    /// Plugin.BLE reports the platform's pairing state instead, which outlasts a disconnect.
    /// </summary>
    public DeviceBondState BondState => State == DeviceState.Connected ? DeviceBondState.Bonded : DeviceBondState.NotBonded;

    public IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }

    public Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default)
    {
        EnsureConnected();
        return Task.FromResult<IReadOnlyList<IService>>(new IService[] { _service });
    }

    public Task<int> RequestMtuAsync(int requestValue, CancellationToken cancellationToken = default)
    {
        EnsureConnected();
        // Any request is granted up to 247 bytes, with no exchange with the peer. A disconnect
        // puts it back to 23, so each answer chunk is then 20 bytes.
        _mtu = Math.Min(requestValue, SupportedMtu);
        return Task.FromResult(_mtu);
    }

    /// <summary>
    /// Nothing is requested: the result only tells whether the device is connected, while
    /// Plugin.BLE asks the platform for the new interval.
    /// </summary>
    public bool UpdateConnectionInterval(ConnectionInterval interval) => State == DeviceState.Connected;

    public override string ToString() => Name;

    internal void EnsureConnected()
    {
        if (State != DeviceState.Connected)
        {
            throw new InvalidOperationException($"Device [{Name}] is not connected");
        }
    }

    /// <summary>
    /// Bytes written to RX: gathered into frames (each starts with the magic and announces its length at 5-6),
    /// bytes outside a frame are dropped, and each complete frame goes to the sensor.
    /// </summary>
    private void Receive(byte[] data)
    {
        lock (_sync)
        {
            _received.AddRange(data);
            while (true)
            {
                int start = IndexOfMagic();
                _received.RemoveRange(0, start < 0 ? Math.Max(0, _received.Count - 1) : start);
                if (start < 0 || _received.Count < ProtocolEncoder.HeaderSize)
                {
                    return;
                }

                int length = BitConverter.ToUInt16(new[] { _received[5], _received[6] });
                if (length < ProtocolEncoder.HeaderSize)
                {
                    _received.RemoveAt(0);
                    continue;
                }

                if (_received.Count < length)
                {
                    return;
                }

                byte[] frame = _received.GetRange(0, length).ToArray();
                _received.RemoveRange(0, length);
                byte[] answer = _sensor.HandleFrame(frame);
                if (answer != null)
                {
                    Notify(answer);
                }
            }
        }
    }

    private int IndexOfMagic()
    {
        for (int i = 0; i + 1 < _received.Count; i++)
        {
            if (_received[i] == ProtocolEncoder.Magic[0] && _received[i + 1] == ProtocolEncoder.Magic[1])
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Answers go out on TX in notifications of at most MTU - 3 bytes, in order, after the write returned.
    /// </summary>
    private void Notify(byte[] frame)
    {
        int chunkSize = _mtu - AttHeaderSize;
        byte[][] chunks = frame.Chunk(chunkSize).ToArray();
        _notifications = _notifications.ContinueWith(_ =>
        {
            foreach (byte[] chunk in chunks)
            {
                _transmitter.Notify(chunk);
            }
        }, TaskScheduler.Default);
    }
}
