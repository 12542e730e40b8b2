// Stands in for Plugin.BLE.Abstractions' enums: device state, bond state, scan mode, connection interval, advertisement record type.
namespace Plugin.BLE.Abstractions;

public enum DeviceState
{
    Disconnected,
    Connecting,
    Connected,
    Limited
}

public enum DeviceBondState
{
    NotBonded,
    Bonding,
    Bonded,
    NotSupported
}

public enum ScanMode
{
    Passive,
    LowPower,
    Balanced,
    LowLatency
}

public enum ConnectionInterval
{
    Normal,
    High,
    Low
}

public enum AdvertisementRecordType
{
    ManufacturerSpecificData = 0xFF
}
