namespace QUAVOVIK.Barracuda.Domain.Command;

public enum CommandType
{
    StartTeachIn = 0,

    LedIntensity = 1,

    TeachInStatus = 2,

    TeachInBoom = 3,

    TeachInEdgeType = 4,

    #region Loop1 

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

    Loop1_ParkMode = 33,

    #endregion

    #region Loop2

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

    TestInputResponse = 100,

    TestInputMode = 101,

    TestInputLogic = 102,

    FactoryReset = 110,

    ResetEventLogs = 111,

    OperatingTime = 112,

    PowerSupply = 113,

    CanNumber = 114,

    UserPassword = 115,

    SoftwarePartNumber = 116,

    SoftwareVersion = 117,

    SoftwareRevision = 118,

    ConfigurationPartNumber = 119,

    ConfigurationVersion = 120,

    SoftwarePrototype = 121,

    SensorName = 122,

    ServiceMode = 130,

    BoomLength = 131,

    PreSettings = 132,

    PitchAngle = 133,

    RollAngle = 134,

    YawAngle = 135,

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

    ProtectionMinDepth = 150,

    ProtectionMaxDepth = 151,

    ProtectionMinXOffset = 152,

    ProtectionMaxXOffset = 153,

    ProtectionYOffset = 154
}
