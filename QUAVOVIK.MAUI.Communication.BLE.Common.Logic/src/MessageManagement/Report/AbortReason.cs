namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report
{
    /// <summary>
    /// Rerason of an message communication abort
    /// </summary>
    public enum AbortReason
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Ok
        /// </summary>
        // ReSharper disable once InconsistentNaming
        Ok = 0,

        /// <summary>
        /// Invalid Parameter
        /// </summary>
        InvalidParameter = 0x0a,

        /// <summary>
        /// Incompatible Parameter
        /// </summary>
        IncompatibleParameter = 0x0b,

        /// <summary>
        /// Function not initialized
        /// </summary>
        FunctionNotInitialized = 0x0c,

        /// <summary>
        /// No resource available
        /// </summary>
        NoResourceAvailable = 0x0d,

        /// <summary>
        /// Invalid NMT State
        /// </summary>
        InvalidNmtState = 0x0e,

        /// <summary>
        /// Invalid Node ID
        /// </summary>
        InvalidNodeId = 0x0f,

        /// <summary>
        /// Already initialized
        /// </summary>
        AlreadyInitialized = 0x10,


        /// <summary>
        /// Index not found
        /// </summary>
        IndexNotFound = 0x14,

        /// <summary>
        /// Sub-index not found
        /// </summary>
        SubIndexNotFound = 0x15,

        /// <summary>
        /// Dictionary Access Error
        /// </summary>
        DictionaryAccessError = 0x16,

        /// <summary>
        /// No Read Permission
        /// </summary>
        NoReadPermission = 0x17,

        /// <summary>
        /// No Write access
        /// </summary>
        NoWritePermission = 0x18,


        /// <summary>
        /// Unknown command specifier
        /// </summary>
        UnknownCommandSpecifier = 0x1e,

        /// <summary>
        /// Wrong Data Type
        /// </summary>
        WrongDataType = 0x1f,

        /// <summary>
        /// Invalid value
        /// </summary>
        InvalidValue = 0x20,

        /// <summary>
        /// Transfer not supported
        /// </summary>
        TransferNotSupported = 0x21,

        /// <summary>
        /// Out Of Memory
        /// </summary>
        OutOfMemory = 0x22,

        /// <summary>
        /// Data Type Mismatch
        /// </summary>
        DataTypeMismatch = 0x23,

        /// <summary>
        /// Toggle mismatch
        /// </summary>
        ToggleMismatch = 0x24,

        /// <summary>
        /// CRC error
        /// </summary>
        CrcError = 0x25,

        /// <summary>
        /// Wrong block size
        /// </summary>
        WrongBlockSize = 0x26,

        /// <summary>
        /// Wrong Sequence Number
        /// </summary>
        WrongSequenceNumber = 0x27,

        /// <summary>
        /// SDO time-out
        /// </summary>
        SdoTimeout = 0x28,

        /// <summary>
        /// SDO Split Indication
        /// </summary>
        SdoSplitIndication = 0x29,


        /// <summary>
        /// No COB-ID available
        /// </summary>
        NoCobAvailable = 0x32,

        /// <summary>
        /// COB is disabled
        /// </summary>
        CobDisabled = 0x33,


        /// <summary>
        /// Driver wrong bit-rate
        /// </summary>
        DriverWrongBitRate = 0x3c,

        /// <summary>
        /// Driver Error
        /// </summary>
        DriverError = 0x3d,

        /// <summary>
        /// Driver Transmit Buffer Full
        /// </summary>
        DriverTransmitBufferFull = 0x3e,

        /// <summary>
        /// Driver Busy
        /// </summary>
        DriverBusy = 0x3f,


        /// <summary>
        /// Map Error
        /// </summary>
        MapError = 0x46,

        /// <summary>
        /// Mapping Len incorrect
        /// </summary>
        MappingLenIncorrect = 0x47,

        /// <summary>
        /// Inhibit Activated
        /// </summary>
        InhibitActivated = 0x48,


        /// <summary>
        /// Internal Error
        /// </summary>
        InternalError = 0x50,

        /// <summary>
        /// Hardware Error
        /// </summary>
        HardwareError = 0x51,

        /// <summary>
        /// Wrong Device State
        /// </summary>
        WrongDeviceState = 0x52,

        /// <summary>
        /// Value not available
        /// </summary>
        ValueNotAvailable = 0x53,

        /// <summary>
        /// Store Data Error
        /// </summary>
        StoreDataError = 0x54,


        /// <summary>
        /// Service Already Initialized
        /// </summary>
        ServiceAlreadyInitialized = 0x5a,

        /// <summary>
        /// Service Not Initialized
        /// </summary>
        ServiceNotInitialized = 0x5b,

        /// <summary>
        /// Service Busy
        /// </summary>
        ServiceBusy = 0x5c,


        /// <summary>
        /// Config Convert Error
        /// </summary>
        CfgConvertError = 0x64,

        /// <summary>
        /// Network ID unknown
        /// </summary>
        NetworkIdUnknown = 0x6e,

        /// <summary>
        /// Network Node ID unknown
        /// </summary>
        NetworkNodeIdUnknown = 0x6f,

        /// <summary>
        /// Network SOD channel in use
        /// </summary>
        NetworkSodChannelInUse = 0x70,


        /// <summary>
        /// Wrong FD mode
        /// </summary>
        WrongFdMode = 0xc8,
    }
}
