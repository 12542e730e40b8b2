/*
 * Gives each sensor command or setting one numeric code, and maps many other names onto those
 * codes. The first members declare distinct base values, and the three loop blocks among them
 * follow one shared layout. The regions after them declare aliases, each taking its value from a
 * base member, so an alias and its base are the same constant and cannot be told apart once
 * stored. A last region adds more distinct codes, from 200 upward.
 */
namespace QUAVOVIK.Barracuda.Domain.Command;

/// <summary>
/// The underlying type is int. The default value, 0, is StartTeachIn (also spelled TeachIn), so an
/// unset CommandType field reads as that command. Many names share a value, so ToString on a shared
/// value returns one of its names with no guarantee which; code that stores names instead of
/// numbers can get back a different spelling than it set. Enum.Parse of any alias yields its base
/// value.
/// </summary>
public enum CommandType
{
    /// <summary>
    /// Values 0 to 4 are distinct base codes, and 5 to 9 are left unassigned.
    /// </summary>
    StartTeachIn = 0,

    LedIntensity = 1,

    TeachInStatus = 2,

    TeachInBoom = 3,

    TeachInEdgeType = 4,

    #region Loop1 

    /// <summary>
    /// All three loop blocks place each setting at the same offset from their start, which is 10,
    /// 40 or 70. The same setting in loop n therefore equals Loop1's value plus 30 times (n - 1):
    /// Loop3_Width is 12 + 60 = 72. Each block uses offsets 0 to 23, so a setting added to one loop
    /// needs the same offset in the other two to keep this pattern.
    /// </summary>
    Loop1_Activation = 10,

    Loop1_Depth = 11,

    Loop1_Width = 12,

    Loop1_OffsetX = 13,

    Loop1_UseType = 14,

    Loop1_DetectionType = 15,

    Loop1_OutputControl = 16,

    Loop1_MaxPresenceTime = 17,

    Loop1_MinPresenceTime = 18,

    Loop1_MaxMotionStopTime = 19,

    Loop1_DirectionType = 20,

    Loop1_Immunity = 21,

    Loop1_HoldTime = 22,

    Loop1_OutputLogic = 23,

    Loop1_OffsetY = 24,

    Loop1_Pedestrian = 25,

    Loop1_Car = 26,

    Loop1_Bike = 27,

    Loop1_Truck = 28,

    Loop1_Moto = 29,

    Loop1_DirectionTrigger = 30,

    Loop1_ProtectiveSensitivity = 31,

    Loop1_MaxProtectionTime = 32,

    /// <summary>
    /// Loop1_ParkMode, at 33, is the last offset used in this block, which leaves 34 to 39 free
    /// before Loop2 begins.
    /// </summary>
    Loop1_ParkMode = 33,

    #endregion

    #region Loop2

    /// <summary>
    /// Loop2 repeats Loop1's order shifted by 30, so Loop2_Depth is 11 + 30 = 41 and Loop2_ParkMode
    /// is 63; 64 to 69 stay free.
    /// </summary>
    Loop2_Activation = 40,

    Loop2_Depth = 41,

    Loop2_Width = 42,

    Loop2_OffsetX = 43,

    Loop2_UseType = 44,

    Loop2_DetectionType = 45,

    Loop2_OutputControl = 46,

    Loop2_MaxPresenceTime = 47,

    Loop2_MinPresenceTime = 48,

    Loop2_MaxMotionStopTime = 49,

    Loop2_DirectionType = 50,

    Loop2_Immunity = 51,

    Loop2_HoldTime = 52,

    Loop2_OutputLogic = 53,

    Loop2_OffsetY = 54,

    Loop2_Pedestrian = 55,

    Loop2_Car = 56,

    Loop2_Bike = 57,

    Loop2_Truck = 58,

    Loop2_Moto = 59,

    Loop2_DirectionTrigger = 60,

    Loop2_ProtectiveSensitivity = 61,

    Loop2_MaxProtectionTime = 62,

    Loop2_ParkMode = 63,

    #endregion

    #region Loop3

    /// <summary>
    /// Loop3 is shifted by 60 from Loop1, so Loop3_Depth is 71. 94 to 99 stay free before
    /// TestInputResponse at 100.
    /// </summary>
    Loop3_Activation = 70,

    Loop3_Depth = 71,

    Loop3_Width = 72,

    Loop3_OffsetX = 73,

    Loop3_UseType = 74,

    Loop3_DetectionType = 75,

    Loop3_OutputControl = 76,

    Loop3_MaxPresenceTime = 77,

    Loop3_MinPresenceTime = 78,

    Loop3_MaxMotionStopTime = 79,

    Loop3_DirectionType = 80,

    Loop3_Immunity = 81,

    Loop3_HoldTime = 82,

    Loop3_OutputLogic = 83,

    Loop3_OffsetY = 84,

    Loop3_Pedestrian = 85,

    Loop3_Car = 86,

    Loop3_Bike = 87,

    Loop3_Truck = 88,

    Loop3_Moto = 89,

    Loop3_DirectionTrigger = 90,

    Loop3_ProtectiveSensitivity = 91,

    Loop3_MaxProtectionTime = 92,

    Loop3_ParkMode = 93,

    #endregion

    /// <summary>
    /// The three test-input codes are 100 to 102, and 103 to 109 are unassigned.
    /// </summary>
    TestInputResponse = 100,

    TestInputMode = 101,

    TestInputLogic = 102,

    /// <summary>
    /// Codes 110 to 122 run without gaps, and 123 to 129 are unassigned.
    /// </summary>
    FactoryReset = 110,

    ResetEventLogs = 111,

    OperatingTime = 112,

    PowerSupply = 113,

    /// <summary>
    /// CanNumber is 114, and so are ReadCANNumber, CommandCanNumber, GetSensorCanNumber and
    /// SensorNumberGet, which all compare equal to it.
    /// </summary>
    CanNumber = 114,

    UserPassword = 115,

    SoftwarePartNumber = 116,

    SoftwareVersion = 117,

    SoftwareRevision = 118,

    ConfigurationPartNumber = 119,

    ConfigurationVersion = 120,

    SoftwarePrototype = 121,

    /// <summary>
    /// DeviceName, SetDeviceName, UpdateSensorName, GetSensorName and SensorNameSetGet all equal
    /// SensorName, 122.
    /// </summary>
    SensorName = 122,

    /// <summary>
    /// Codes 130 to 145 run without gaps, and 146 to 149 are unassigned.
    /// </summary>
    ServiceMode = 130,

    BoomLength = 131,

    PreSettings = 132,

    PitchAngle = 133,

    RollAngle = 134,

    YawAngle = 135,

    /// <summary>
    /// Of the aliases below, CommandSiPLWeightSet equals 136, CommandSiPLVolumeSet equals 137 and
    /// CommandSiPLInjectionSet equals 138.
    /// </summary>
    SensorBaseUnit = 136,

    SensorBaseMetricUnit = 137,

    SensorBaseImperialUnit = 138,

    TeachInFirstLauncher = 139,

    TeachInLastLauncher = 140,

    ViewerTargetStatus = 141,

    SensorTemperature = 142,

    BackgroundAdaptation = 143,

    BoomFilterImmunity = 144,

    AntiMasking = 145,

    /// <summary>
    /// Codes 150 to 154 are the last distinct base values, and 154 is the highest number below the
    /// 200 region.
    /// </summary>
    ProtectionMinDepth = 150,

    ProtectionMaxDepth = 151,

    ProtectionMinXOffset = 152,

    ProtectionMaxXOffset = 153,

    ProtectionYOffset = 154,

    #region Spellings used by AllCommands

    /// <summary>
    /// Every member from here to the region at 200 only adds a name for an existing value. Because
    /// an alias and its base are one constant, a switch cannot list both as separate case labels,
    /// and a dictionary keyed by CommandType treats them as a single key. Renumbering a base member
    /// moves all of its aliases with it.
    /// </summary>
    ActivateLed = LedIntensity,

    /// <summary>
    /// In each loop, the BoomOffset spelling equals OffsetX, Direction equals DirectionType and
    /// MaxStopTime equals MaxMotionStopTime; Loop1_BoomOffset is 13.
    /// </summary>
    Loop1_BoomOffset = Loop1_OffsetX,

    Loop1_Direction = Loop1_DirectionType,

    Loop1_MaxStopTime = Loop1_MaxMotionStopTime,

    Loop2_BoomOffset = Loop2_OffsetX,

    Loop2_Direction = Loop2_DirectionType,

    Loop2_MaxStopTime = Loop2_MaxMotionStopTime,

    Loop3_BoomOffset = Loop3_OffsetX,

    Loop3_Direction = Loop3_DirectionType,

    Loop3_MaxStopTime = Loop3_MaxMotionStopTime,

    #endregion

    #region Spellings used by the writers

    /// <summary>
    /// Action_LoadDefault, Calibrate, LoopResettingTrigger, PreSettingsAll and SetPreSettings all
    /// equal PreSettings, 132. Code that receives any of them sees only 132 and cannot tell which
    /// name was used.
    /// </summary>
    Action_LoadDefault = PreSettings,

    AskMaskEdge = TeachInEdgeType,

    AskOrderBoom = TeachInBoom,

    Calibrate = PreSettings,

    ClearEventLog = ResetEventLogs,

    /// <summary>
    /// DefaultResettingTrigger and Reset equal FactoryReset, 110, while ClearEventLog equals
    /// ResetEventLogs, 111.
    /// </summary>
    DefaultResettingTrigger = FactoryReset,

    DeviceName = SensorName,

    /// <summary>
    /// LedActivation, LedIntensitySetCmd, UpdateLedBrightness and WRD_SETTING all equal
    /// LedIntensity, 1. ActivateLed, ReadLedActivation and LedIntensityGet do as well.
    /// </summary>
    LedActivation = LedIntensity,

    LedIntensitySetCmd = LedIntensity,

    LoopResettingTrigger = PreSettings,

    PreSettingsAll = PreSettings,

    Reset = FactoryReset,

    SetBackgroundAdaptations = BackgroundAdaptation,

    SetBoomFilterImmunity = BoomFilterImmunity,

    SetBoomLength = BoomLength,

    SetDeviceName = SensorName,

    SetPreSettings = PreSettings,

    SetPrecisionBoomYawAngle = YawAngle,

    SetServiceMode = ServiceMode,

    SetTestInputLogic = TestInputLogic,

    SetTestInputMode = TestInputMode,

    SetTestInputResponseType = TestInputResponse,

    SetViewerTargetStatus = ViewerTargetStatus,

    TeachIn = StartTeachIn,

    TestAntiMasking = AntiMasking,

    TestBackgroundAdaptations = BackgroundAdaptation,

    TestBoomFilterImmunity = BoomFilterImmunity,

    UpdateAntiMasking = AntiMasking,

    UpdateBackgroundAdaptation = BackgroundAdaptation,

    UpdateBoomFilterImmunity = BoomFilterImmunity,

    UpdateBoomLength = BoomLength,

    UpdateBoomTeachInStatus = TeachInBoom,

    UpdateLedBrightness = LedIntensity,

    /// <summary>
    /// Each per-loop Update name maps one to one onto the base member of the same loop.
    /// UpdateLoop2Width is 42, and UpdateLoop3BoomOffset is Loop3_OffsetX, 73.
    /// </summary>
    UpdateLoop1Activation = Loop1_Activation,

    UpdateLoop1Bike = Loop1_Bike,

    UpdateLoop1BoomOffset = Loop1_OffsetX,

    UpdateLoop1Car = Loop1_Car,

    UpdateLoop1Depth = Loop1_Depth,

    UpdateLoop1DetectionType = Loop1_DetectionType,

    UpdateLoop1Direction = Loop1_DirectionType,

    UpdateLoop1DirectionTrigger = Loop1_DirectionTrigger,

    UpdateLoop1HoldTime = Loop1_HoldTime,

    UpdateLoop1Immunity = Loop1_Immunity,

    UpdateLoop1MaxPresenceTime = Loop1_MaxPresenceTime,

    UpdateLoop1MaxProtectionTime = Loop1_MaxProtectionTime,

    UpdateLoop1MaxStopTime = Loop1_MaxMotionStopTime,

    UpdateLoop1MinPresenceTime = Loop1_MinPresenceTime,

    UpdateLoop1Moto = Loop1_Moto,

    UpdateLoop1OffsetY = Loop1_OffsetY,

    UpdateLoop1OutputControl = Loop1_OutputControl,

    UpdateLoop1OutputLogic = Loop1_OutputLogic,

    UpdateLoop1ParkMode = Loop1_ParkMode,

    UpdateLoop1Pedestrian = Loop1_Pedestrian,

    UpdateLoop1ProtectiveSensitivity = Loop1_ProtectiveSensitivity,

    UpdateLoop1Truck = Loop1_Truck,

    UpdateLoop1UseType = Loop1_UseType,

    UpdateLoop1Width = Loop1_Width,

    UpdateLoop2Activation = Loop2_Activation,

    UpdateLoop2Bike = Loop2_Bike,

    UpdateLoop2BoomOffset = Loop2_OffsetX,

    UpdateLoop2Car = Loop2_Car,

    UpdateLoop2Depth = Loop2_Depth,

    UpdateLoop2DetectionType = Loop2_DetectionType,

    UpdateLoop2Direction = Loop2_DirectionType,

    UpdateLoop2DirectionTrigger = Loop2_DirectionTrigger,

    UpdateLoop2HoldTime = Loop2_HoldTime,

    UpdateLoop2Immunity = Loop2_Immunity,

    UpdateLoop2MaxPresenceTime = Loop2_MaxPresenceTime,

    UpdateLoop2MaxProtectionTime = Loop2_MaxProtectionTime,

    UpdateLoop2MaxStopTime = Loop2_MaxMotionStopTime,

    UpdateLoop2MinPresenceTime = Loop2_MinPresenceTime,

    UpdateLoop2Moto = Loop2_Moto,

    UpdateLoop2OffsetY = Loop2_OffsetY,

    UpdateLoop2OutputControl = Loop2_OutputControl,

    UpdateLoop2OutputLogic = Loop2_OutputLogic,

    UpdateLoop2ParkMode = Loop2_ParkMode,

    UpdateLoop2Pedestrian = Loop2_Pedestrian,

    UpdateLoop2ProtectiveSensitivity = Loop2_ProtectiveSensitivity,

    UpdateLoop2Truck = Loop2_Truck,

    UpdateLoop2UseType = Loop2_UseType,

    UpdateLoop2Width = Loop2_Width,

    UpdateLoop3Activation = Loop3_Activation,

    UpdateLoop3Bike = Loop3_Bike,

    UpdateLoop3BoomOffset = Loop3_OffsetX,

    UpdateLoop3Car = Loop3_Car,

    UpdateLoop3Depth = Loop3_Depth,

    UpdateLoop3DetectionType = Loop3_DetectionType,

    UpdateLoop3Direction = Loop3_DirectionType,

    UpdateLoop3DirectionTrigger = Loop3_DirectionTrigger,

    UpdateLoop3HoldTime = Loop3_HoldTime,

    UpdateLoop3Immunity = Loop3_Immunity,

    UpdateLoop3MaxPresenceTime = Loop3_MaxPresenceTime,

    UpdateLoop3MaxProtectionTime = Loop3_MaxProtectionTime,

    UpdateLoop3MaxStopTime = Loop3_MaxMotionStopTime,

    UpdateLoop3MinPresenceTime = Loop3_MinPresenceTime,

    UpdateLoop3Moto = Loop3_Moto,

    UpdateLoop3OffsetY = Loop3_OffsetY,

    UpdateLoop3OutputControl = Loop3_OutputControl,

    UpdateLoop3OutputLogic = Loop3_OutputLogic,

    UpdateLoop3ParkMode = Loop3_ParkMode,

    UpdateLoop3Pedestrian = Loop3_Pedestrian,

    UpdateLoop3ProtectiveSensitivity = Loop3_ProtectiveSensitivity,

    UpdateLoop3Truck = Loop3_Truck,

    UpdateLoop3UseType = Loop3_UseType,

    UpdateLoop3Width = Loop3_Width,

    /// <summary>
    /// UpdatePasswordBLE and UpdateUserPassword both equal UserPassword, 115.
    /// </summary>
    UpdatePasswordBLE = UserPassword,

    UpdatePitchAngle = PitchAngle,

    UpdateRollAngle = RollAngle,

    UpdateSensorName = SensorName,

    UpdateServiceMode = ServiceMode,

    UpdateTeachInEdgeType = TeachInEdgeType,

    UpdateTestInputLogic = TestInputLogic,

    UpdateTestInputMode = TestInputMode,

    UpdateTestInputResponse = TestInputResponse,

    UpdateUserPassword = UserPassword,

    UpdateViewerTargetStatus = ViewerTargetStatus,

    UpdateYawAngle = YawAngle,

    /// <summary>
    /// WRD_SETTING equals LedIntensity, so its value is 1.
    /// </summary>
    WRD_SETTING = LedIntensity,

    #endregion

    #region Spellings used by the diagnostics reader

    /// <summary>
    /// In this region, a loop name with no number stands for loop 1, and a name with 2 or 3 stands
    /// for that loop.
    /// </summary>
    ReadAntiMaskingEventB = AntiMasking,

    ReadBoomFilterImmunity = BoomFilterImmunity,

    ReadBoomLength = BoomLength,

    ReadBoomPitchAngle = PitchAngle,

    ReadBoomYawAngle = YawAngle,

    ReadCANNumber = CanNumber,

    ReadConfigurationPartNumber = ConfigurationPartNumber,

    ReadConfigurationVersion = ConfigurationVersion,

    ReadLedActivation = LedIntensity,

    ReadLoop2Activation = Loop2_Activation,

    ReadLoop2BoomOffset = Loop2_OffsetX,

    ReadLoop2Depth = Loop2_Depth,

    ReadLoop2DetectionType = Loop2_DetectionType,

    ReadLoop2Direction = Loop2_DirectionType,

    ReadLoop2MaxMotionStopTime = Loop2_MaxMotionStopTime,

    ReadLoop2MaxPresenceTime = Loop2_MaxPresenceTime,

    ReadLoop2MinPresenceTime = Loop2_MinPresenceTime,

    ReadLoop2OffsetY = Loop2_OffsetY,

    ReadLoop2OutputControl = Loop2_OutputControl,

    ReadLoop2ParkingBrakeMode = Loop2_ParkMode,

    ReadLoop2ProtectionDetectionTrigger = Loop2_DirectionTrigger,

    ReadLoop2ProtectionHoldTime = Loop2_HoldTime,

    ReadLoop2ProtectionImmunity = Loop2_Immunity,

    ReadLoop2ProtectionMaxActionTime = Loop2_MaxProtectionTime,

    ReadLoop2ProtectionOutputLogic = Loop2_OutputLogic,

    ReadLoop2ProtectionSensitivity = Loop2_ProtectiveSensitivity,

    /// <summary>
    /// ReadLoop2TargetType1 to 5 follow the declaration order Pedestrian, Car, Bike, Truck, Moto,
    /// so ReadLoop2TargetType3 is Loop2_Bike, 57.
    /// </summary>
    ReadLoop2TargetType1 = Loop2_Pedestrian,

    ReadLoop2TargetType2 = Loop2_Car,

    ReadLoop2TargetType3 = Loop2_Bike,

    ReadLoop2TargetType4 = Loop2_Truck,

    ReadLoop2TargetType5 = Loop2_Moto,

    ReadLoop2UseType = Loop2_UseType,

    ReadLoop2Width = Loop2_Width,

    ReadLoop3Activation = Loop3_Activation,

    ReadLoop3BoomOffset = Loop3_OffsetX,

    ReadLoop3Depth = Loop3_Depth,

    ReadLoop3DetectionType = Loop3_DetectionType,

    ReadLoop3Direction = Loop3_DirectionType,

    ReadLoop3MaxMotionStopTime = Loop3_MaxMotionStopTime,

    ReadLoop3MaxPresenceTime = Loop3_MaxPresenceTime,

    ReadLoop3MinPresenceTime = Loop3_MinPresenceTime,

    ReadLoop3OffsetY = Loop3_OffsetY,

    ReadLoop3OutputControl = Loop3_OutputControl,

    ReadLoop3ParkingBrakeMode = Loop3_ParkMode,

    ReadLoop3ProtectionDetectionTrigger = Loop3_DirectionTrigger,

    ReadLoop3ProtectionHoldTime = Loop3_HoldTime,

    ReadLoop3ProtectionImmunity = Loop3_Immunity,

    ReadLoop3ProtectionMaxActionTime = Loop3_MaxProtectionTime,

    ReadLoop3ProtectionOutputLogic = Loop3_OutputLogic,

    ReadLoop3ProtectionSensitivity = Loop3_ProtectiveSensitivity,

    ReadLoop3TargetType1 = Loop3_Pedestrian,

    ReadLoop3TargetType2 = Loop3_Car,

    ReadLoop3TargetType3 = Loop3_Bike,

    ReadLoop3TargetType4 = Loop3_Truck,

    ReadLoop3TargetType5 = Loop3_Moto,

    ReadLoop3UseType = Loop3_UseType,

    ReadLoop3Width = Loop3_Width,

    /// <summary>
    /// The unnumbered ReadLoop names resolve to Loop1 members; ReadLoopWidth is 12 and
    /// ReadLoopTargetType2 is Loop1_Car, 26.
    /// </summary>
    ReadLoopActivation = Loop1_Activation,

    ReadLoopBoomOffset = Loop1_OffsetX,

    ReadLoopDepth = Loop1_Depth,

    ReadLoopDetectionType = Loop1_DetectionType,

    ReadLoopDirection = Loop1_DirectionType,

    ReadLoopMaxMotionStopTime = Loop1_MaxMotionStopTime,

    ReadLoopMaxPresenceTime = Loop1_MaxPresenceTime,

    ReadLoopMinPresenceTime = Loop1_MinPresenceTime,

    ReadLoopOffsetY = Loop1_OffsetY,

    ReadLoopOutputControl = Loop1_OutputControl,

    ReadLoopParkingBrakeMode = Loop1_ParkMode,

    ReadLoopProtectionDetectionTrigger = Loop1_DirectionTrigger,

    ReadLoopProtectionHoldTime = Loop1_HoldTime,

    ReadLoopProtectionImmunity = Loop1_Immunity,

    ReadLoopProtectionMaxActionTime = Loop1_MaxProtectionTime,

    ReadLoopProtectionOutputLogic = Loop1_OutputLogic,

    ReadLoopProtectionSensitivity = Loop1_ProtectiveSensitivity,

    ReadLoopTargetType1 = Loop1_Pedestrian,

    ReadLoopTargetType2 = Loop1_Car,

    ReadLoopTargetType3 = Loop1_Bike,

    ReadLoopTargetType4 = Loop1_Truck,

    ReadLoopTargetType5 = Loop1_Moto,

    ReadLoopUseType = Loop1_UseType,

    ReadLoopWidth = Loop1_Width,

    ReadOperatingTime = OperatingTime,

    ReadPowerSupply = PowerSupply,

    ReadSensorTemperature = SensorTemperature,

    ReadServiceMode = ServiceMode,

    ReadSoftwarePrototype = SoftwarePrototype,

    ReadSoftwareRevision = SoftwareRevision,

    ReadSoftwareVersion = SoftwareVersion,

    /// <summary>
    /// ReadTeachInFirstLaucher, spelled as it stands, equals TeachInFirstLauncher, 139.
    /// </summary>
    ReadTeachInFirstLaucher = TeachInFirstLauncher,

    ReadTeachInLastLauncher = TeachInLastLauncher,

    ReadTestInputLogic = TestInputLogic,

    ReadTestInputMode = TestInputMode,

    ReadTestInputResponse = TestInputResponse,

    #endregion

    #region Spellings used by the other readers

    /// <summary>
    /// BoomUpdateT0Length equals BoomLength, 131.
    /// </summary>
    BoomUpdateT0Length = BoomLength,

    CommandCanNumber = CanNumber,

    CommandSensorTemperature = SensorTemperature,

    CommandSiPLInjectionSet = SensorBaseImperialUnit,

    CommandSiPLVolumeSet = SensorBaseMetricUnit,

    CommandSiPLWeightSet = SensorBaseUnit,

    CommandSoftwarePrototype = SoftwarePrototype,

    CommandViewerRunningTargetStatus = ViewerTargetStatus,

    GetConfigurationPartNumber = ConfigurationPartNumber,

    GetConfigurationVersion = ConfigurationVersion,

    GetLoop1OutputLogic = Loop1_OutputLogic,

    GetLoop2OutputLogic = Loop2_OutputLogic,

    GetLoop3OutputLogic = Loop3_OutputLogic,

    /// <summary>
    /// GetLoopMode, GetLoopMode2 and GetLoopMode3 resolve to the DetectionType members 15, 45 and
    /// 75. GetLoopPresence and GetParkMode use the same suffix pattern.
    /// </summary>
    GetLoopMode = Loop1_DetectionType,

    GetLoopMode2 = Loop2_DetectionType,

    GetLoopMode3 = Loop3_DetectionType,

    GetLoopPresence = Loop1_Activation,

    GetLoopPresence2 = Loop2_Activation,

    GetLoopPresence3 = Loop3_Activation,

    GetParkMode = Loop1_ParkMode,

    GetParkMode2 = Loop2_ParkMode,

    GetParkMode3 = Loop3_ParkMode,

    GetSensorCanNumber = CanNumber,

    GetSensorName = SensorName,

    GetSensorOperatingTime = OperatingTime,

    GetSensorPowerSupply = PowerSupply,

    GetSoftwarePartNumber = SoftwarePartNumber,

    GetSoftwarePrototype = SoftwarePrototype,

    GetSoftwareRevision = SoftwareRevision,

    GetSoftwareVersion = SoftwareVersion,

    LedIntensityGet = LedIntensity,

    /// <summary>
    /// LoopProtectionMaxDepth, LoopProtectionMaxXOffset, LoopProtectionMinDepth,
    /// LoopProtectionMinXOffset and LoopProtectionYOffset map onto the Protection codes 151, 153,
    /// 150, 152 and 154.
    /// </summary>
    LoopProtectionMaxDepth = ProtectionMaxDepth,

    LoopProtectionMaxXOffset = ProtectionMaxXOffset,

    LoopProtectionMinDepth = ProtectionMinDepth,

    LoopProtectionMinWidth = BoomLength,

    LoopProtectionMinXOffset = ProtectionMinXOffset,

    LoopProtectionYOffset = ProtectionYOffset,

    SensorNameSetGet = SensorName,

    SensorNumberGet = CanNumber,

    SensorSetZeroSensor = YawAngle,

    ServiceModeStatusGet = ServiceMode,

    SoftwareVersionInformationGet = OperatingTime,

    TeachInStatusGet = TeachInStatus,

    VccPowerSupplyStatusGet = PowerSupply,

    #endregion

    #region Per-loop spellings used by the loop helpers and view models

    /// <summary>
    /// Here a name with no suffix means loop 1, and Param2 or Param3 means loop 2 or 3, so
    /// LoopWidthParam3 is 72. ActivateLoop1 to 3 equal the Activation members 10, 40 and 70.
    /// </summary>
    ActivateLoop1 = Loop1_Activation,

    ActivateLoop2 = Loop2_Activation,

    ActivateLoop3 = Loop3_Activation,

    /// <summary>
    /// Within loop n, the LPn_CAN_Message names map as follows: Type to Pedestrian, HBUS_Req2 to
    /// Car, J1939 to Bike, NMEA_Req to Truck and NMEA_Req2 to Moto. For example,
    /// LP2_CAN_Message_J1939 is 57.
    /// </summary>
    LP1_CAN_Message_HBUS_Req2 = Loop1_Car,

    LP1_CAN_Message_J1939 = Loop1_Bike,

    LP1_CAN_Message_NMEA_Req = Loop1_Truck,

    LP1_CAN_Message_NMEA_Req2 = Loop1_Moto,

    LP1_CAN_Message_Type = Loop1_Pedestrian,

    LP2_CAN_Message_HBUS_Req2 = Loop2_Car,

    LP2_CAN_Message_J1939 = Loop2_Bike,

    LP2_CAN_Message_NMEA_Req = Loop2_Truck,

    LP2_CAN_Message_NMEA_Req2 = Loop2_Moto,

    LP2_CAN_Message_Type = Loop2_Pedestrian,

    LP3_CAN_Message_HBUS_Req2 = Loop3_Car,

    LP3_CAN_Message_J1939 = Loop3_Bike,

    LP3_CAN_Message_NMEA_Req = Loop3_Truck,

    LP3_CAN_Message_NMEA_Req2 = Loop3_Moto,

    LP3_CAN_Message_Type = Loop3_Pedestrian,

    LoopDepth = Loop1_Depth,

    LoopDepthParam2 = Loop2_Depth,

    LoopDepthParam3 = Loop3_Depth,

    LoopDetectionTechnology = Loop1_DetectionType,

    LoopDetectionTechnologyParam2 = Loop2_DetectionType,

    LoopDetectionTechnologyParam3 = Loop3_DetectionType,

    LoopDirection = Loop1_DirectionType,

    LoopDirectionParam2 = Loop2_DirectionType,

    LoopDirectionParam3 = Loop3_DirectionType,

    LoopDirectionTrigger = Loop1_DirectionTrigger,

    LoopDirectionTriggerParam2 = Loop2_DirectionTrigger,

    LoopDirectionTriggerParam3 = Loop3_DirectionTrigger,

    LoopHoldTime = Loop1_HoldTime,

    LoopHoldTimeParam2 = Loop2_HoldTime,

    LoopHoldTimeParam3 = Loop3_HoldTime,

    LoopMaxProtectionTime = Loop1_MaxProtectionTime,

    LoopMaxProtectionTimeParam2 = Loop2_MaxProtectionTime,

    LoopMaxProtectionTimeParam3 = Loop3_MaxProtectionTime,

    LoopMaxStopTimeDetect = Loop1_MaxMotionStopTime,

    LoopMaxStopTimeDetectParam2 = Loop2_MaxMotionStopTime,

    LoopMaxStopTimeDetectParam3 = Loop3_MaxMotionStopTime,

    LoopMaximumPresenceTime = Loop1_MaxPresenceTime,

    LoopMaximumPresenceTimeParam2 = Loop2_MaxPresenceTime,

    LoopMaximumPresenceTimeParam3 = Loop3_MaxPresenceTime,

    LoopMinimumPresenceTime = Loop1_MinPresenceTime,

    LoopMinimumPresenceTimeParam2 = Loop2_MinPresenceTime,

    LoopMinimumPresenceTimeParam3 = Loop3_MinPresenceTime,

    /// <summary>
    /// LoopOutput equals Loop1_OutputLogic, 23, while LoopOutputControl equals Loop1_OutputControl,
    /// 16. Despite their similar names, the two are separate values.
    /// </summary>
    LoopOutput = Loop1_OutputLogic,

    LoopOutputControl = Loop1_OutputControl,

    LoopOutputControlParam2 = Loop2_OutputControl,

    LoopOutputControlParam3 = Loop3_OutputControl,

    LoopOutputParam2 = Loop2_OutputLogic,

    LoopOutputParam3 = Loop3_OutputLogic,

    LoopSensitivity = Loop1_ProtectiveSensitivity,

    LoopSensitivityParam2 = Loop2_ProtectiveSensitivity,

    LoopSensitivityParam3 = Loop3_ProtectiveSensitivity,

    /// <summary>
    /// The three LoopStepByStep names equal the ParkMode members, 33, 63 and 93.
    /// </summary>
    LoopStepByStep = Loop1_ParkMode,

    LoopStepByStepParam2 = Loop2_ParkMode,

    LoopStepByStepParam3 = Loop3_ParkMode,

    LoopTargetTypeBike = Loop1_Bike,

    LoopTargetTypeBikeParam2 = Loop2_Bike,

    LoopTargetTypeBikeParam3 = Loop3_Bike,

    LoopTargetTypeCar = Loop1_Car,

    LoopTargetTypeCarParam2 = Loop2_Car,

    LoopTargetTypeCarParam3 = Loop3_Car,

    LoopTargetTypeMotorBike = Loop1_Moto,

    LoopTargetTypeMotorBikeParam2 = Loop2_Moto,

    LoopTargetTypeMotorBikeParam3 = Loop3_Moto,

    LoopTargetTypePedestrian = Loop1_Pedestrian,

    LoopTargetTypePedestrianParam2 = Loop2_Pedestrian,

    LoopTargetTypePedestrianParam3 = Loop3_Pedestrian,

    LoopTargetTypeTruck = Loop1_Truck,

    LoopTargetTypeTruckParam2 = Loop2_Truck,

    LoopTargetTypeTruckParam3 = Loop3_Truck,

    LoopWidth = Loop1_Width,

    LoopWidthParam2 = Loop2_Width,

    LoopWidthParam3 = Loop3_Width,

    LoopXOffset = Loop1_OffsetX,

    LoopXOffsetParam2 = Loop2_OffsetX,

    LoopXOffsetParam3 = Loop3_OffsetX,

    LoopYOffset = Loop1_OffsetY,

    LoopYOffsetParam2 = Loop2_OffsetY,

    LoopYOffsetParam3 = Loop3_OffsetY,

    /// <summary>
    /// Pulse names map to loop 3, Wired names to loop 2 and Wireless names to loop 1. Their numbers
    /// 01 to 05 follow the order Pedestrian, Bike, Moto, Car, Truck, which differs from the
    /// ReadLoopTargetType order. Pulse02TargetType is therefore Loop3_Bike, 87, while
    /// ReadLoop3TargetType2 is Loop3_Car, 86, so two families with the same index do not name the
    /// same value.
    /// </summary>
    Pulse01TargetType = Loop3_Pedestrian,

    Pulse02TargetType = Loop3_Bike,

    Pulse03TargetType = Loop3_Moto,

    Pulse04TargetType = Loop3_Car,

    Pulse05TargetType = Loop3_Truck,

    /// <summary>
    /// Wired04TargetType is Loop2_Car, 56, and Wired05TargetType is Loop2_Truck, 58.
    /// </summary>
    Wired01TargetType = Loop2_Pedestrian,

    Wired02TargetType = Loop2_Bike,

    Wired03TargetType = Loop2_Moto,

    Wired04TargetType = Loop2_Car,

    Wired05TargetType = Loop2_Truck,

    /// <summary>
    /// Wireless03TargetType is Loop1_Moto, 29, and Wireless04TargetType is Loop1_Car, 26.
    /// </summary>
    Wireless01TargetType = Loop1_Pedestrian,

    Wireless02TargetType = Loop1_Bike,

    Wireless03TargetType = Loop1_Moto,

    Wireless04TargetType = Loop1_Car,

    Wireless05TargetType = Loop1_Truck,

    #endregion

    #region Parameter-set commands with no AllCommands entry

    /// <summary>
    /// Each member from here on has its own value: 200 to 300 with no gaps, then 380 to 387. None
    /// of these overlaps 0 to 154, so none of them aliases an earlier command. Values 301 to 379
    /// are unused, so Enum.IsDefined returns false for them.
    /// </summary>
    AlarmDuration = 200,

    AntimaskLeft = 201,

    AntimaskRight = 202,

    AutorepeatEnable = 203,

    AutorepeatImpulseCount = 204,

    AutorepeatImpulseLength = 205,

    AutorepeatStart = 206,

    BuzzerSensitivity = 207,

    ClearErrorLog = 208,

    ConstantOutput = 209,

    CountryCode = 210,

    HealthCheckLoop = 211,

    HealthCheckMetal = 212,

    HealthCheckMulti = 213,

    HealthCheckRpm = 214,

    Identify = 215,

    LoadSettings = 216,

    LoopAnd = 217,

    LoopEnable = 218,

    LoopFast = 219,

    LoopLatchMulti = 220,

    LoopMotionThreshold = 221,

    LoopOutputHazard = 222,

    LoopOutputHiZ = 223,

    LoopPeriod = 224,

    LoopPersistence = 225,

    LoopPresenceThreshold = 226,

    LoopProtectionThreshold = 227,

    LoopStartup = 228,

    MetalChannelLeft = 229,

    MetalChannelPromLeft = 230,

    MetalChannelPromRight = 231,

    MetalChannelPromSelftestLeft = 232,

    MetalChannelPromSelftestRight = 233,

    MetalChannelRight = 234,

    MetalFast = 235,

    MetalIdentification = 236,

    MetalLatchMulti = 237,

    MetalMotionThresholdLeft = 238,

    MetalMotionThresholdRight = 239,

    MetalOutputHazard = 240,

    MetalOutputHiZ = 241,

    MetalPeriodLeft = 242,

    MetalPeriodRight = 243,

    MetalPersistence = 244,

    MetalPresenceThresholdLeft = 245,

    MetalPresenceThresholdRight = 246,

    MetalProtectionThresholdLeft = 247,

    MetalProtectionThresholdRight = 248,

    MetalStartup = 249,

    OutputAlarmRecovery = 250,

    OutputApplyPassword = 251,

    OutputApplyPasswordValidation = 252,

    OutputArm = 253,

    OutputLatch = 254,

    OutputLatchMulti = 255,

    OutputNeverDelete = 256,

    OutputRemovePassword = 257,

    OutputRemovePasswordValidation = 258,

    OutputSecurityPhaseLength = 259,

    OutputSiren = 260,

    OutputTestPulse = 261,

    OutputTestPulseCount = 262,

    OutputTestPulseDuration = 263,

    OutputTestPulseStart = 264,

    OutputTimerLength = 265,

    OutputTimerLevel = 266,

    OutputTimerTrigger = 267,

    PushButtonMode = 268,

    /// <summary>
    /// ReadLoopPitchAngle has its own value, 269, and does not equal PitchAngle, 133.
    /// </summary>
    ReadLoopPitchAngle = 269,

    ReadLoopProtectionTargetType = 270,

    /// <summary>
    /// ReadLoopProtectionTargetType1 to 4 are 271 to 274, apart from the unnumbered
    /// ReadLoopProtectionTargetType at 270. They are distinct from ReadLoopTargetType1, which
    /// equals Loop1_Pedestrian, 25, so code matching on one spelling will not match the other.
    /// </summary>
    ReadLoopProtectionTargetType1 = 271,

    ReadLoopProtectionTargetType2 = 272,

    ReadLoopProtectionTargetType3 = 273,

    ReadLoopProtectionTargetType4 = 274,

    ResetCounters = 275,

    Restart = 276,

    RpmChannelLeft = 277,

    RpmChannelPromLeft = 278,

    RpmChannelPromRight = 279,

    RpmChannelPromSelftestLeft = 280,

    RpmChannelPromSelftestRight = 281,

    RpmChannelRight = 282,

    RpmFast = 283,

    RpmIdentification = 284,

    RpmLatchMulti = 285,

    RpmMotionThresholdLeft = 286,

    RpmMotionThresholdRight = 287,

    RpmOuputHazard = 288,

    RpmOutputHiZ = 289,

    RpmPeriodLeft = 290,

    RpmPeriodRight = 291,

    RpmPersistence = 292,

    RpmPresenceThresholdLeft = 293,

    RpmPresenceThresholdRight = 294,

    RpmProtectionThresholdLeft = 295,

    RpmProtectionThresholdRight = 296,

    RpmStartup = 297,

    RunMetalSelfTest = 298,

    RunRpmSelfTest = 299,

    SaveSettings = 300,

    /// <summary>
    /// StartLoop1TeachIn to StartLoop3TeachIn are 380 to 382, separate from StartTeachIn and its
    /// alias TeachIn, which are 0.
    /// </summary>
    StartLoop1TeachIn = 380,

    StartLoop2TeachIn = 381,

    StartLoop3TeachIn = 382,

    Synchronization = 383,

    SystemStartup = 384,

    TwilightSwitch = 385,

    VideoStreamQuality = 386,

    /// <summary>
    /// WakeUpGuardId, at 387, is the highest value. The compiler accepts a repeated number without
    /// complaint and turns the new name into an alias, so a new distinct member must use a number
    /// that is not yet taken.
    /// </summary>
    WakeUpGuardId = 387,

    #endregion
}
