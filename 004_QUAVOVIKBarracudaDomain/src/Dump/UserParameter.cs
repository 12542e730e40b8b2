namespace QUAVOVIK.Barracuda.Domain.Dump;

public enum UserParameter
{
    StartTeachIn = 0,

    LedIntensity = 1,

    #region Loop1

    Loop1_Activation = 2,

    Loop1_Depth = 3,

    Loop1_Width = 4,

    Loop1_OffsetX = 5,

    Loop1_UseType = 6,

    Loop1_DetectionType = 7,

    Loop1_OutputControl = 8,

    Loop1_MaxPresenceTime = 9,

    Loop1_MinPresenceTime = 10,

    Loop1_Immunity = 11,

    Loop1_HoldTime = 12,

    Loop1_OutputLogic = 13,

    Loop1_OffsetY = 54,

    Loop1_Pedestrian = 61,

    Loop1_Car = 62,

    Loop1_Bike = 63,

    Loop1_Truck = 64,

    Loop1_Moto = 65,

    Loop1_MaxProtectionTime = 79,

    Loop1_DirectionTrigger = 82,

    Loop1_Direction = 85,

    Loop1_ProtectiveSensitivity = 88,

    Loop1_MaxMotionStopTime = 91,

    Loop1_ParkMode = 95,

    #endregion

    #region Loop2

    Loop2_Activation = 14,

    Loop2_Depth = 15,

    Loop2_Width = 16,

    Loop2_OffsetX = 17,

    Loop2_UseType = 18,

    Loop2_DetectionType = 19,

    Loop2_OutputControl = 20,

    Loop2_MaxPresenceTime = 21,

    Loop2_MinPresenceTime = 22,

    Loop2_Immunity = 23,

    Loop2_HoldTime = 24,

    Loop2_OutputLogic = 25,

    Loop2_OffsetY = 55,

    Loop2_Pedestrian = 66,

    Loop2_Car = 67,

    Loop2_Bike = 68,

    Loop2_Truck = 69,

    Loop2_Moto = 70,

    Loop2_MaxProtectionTime = 80,

    Loop2_DirectionTrigger = 83,

    Loop2_Direction = 86,

    Loop2_ProtectiveSensitivity = 89,

    Loop2_MaxMotionStopTime = 92,

    Loop2_ParkMode = 96,

    #endregion

    #region Loop3

    Loop3_Activation = 26,

    Loop3_Depth = 27,

    Loop3_Width = 28,

    Loop3_OffsetX = 29,

    Loop3_UseType = 30,

    Loop3_DetectionType = 31,

    Loop3_OutputControl = 32,

    Loop3_MaxPresenceTime = 33,

    Loop3_MinPresenceTime = 34,

    Loop3_Immunity = 35,

    Loop3_HoldTime = 36,

    Loop3_OutputLogic = 37,

    Loop3_OffsetY = 56,

    Loop3_Pedestrian = 71,

    Loop3_Car = 72,

    Loop3_Bike = 73,

    Loop3_Truck = 74,

    Loop3_Moto = 75,

    Loop3_MaxProtectionTime = 81,

    Loop3_DirectionTrigger = 84,

    Loop3_Direction = 87,

    Loop3_ProtectiveSensitivity = 90,

    Loop3_MaxMotionStopTime = 93,

    Loop3_ParkMode = 97,

    #endregion

    TestInputResponse = 38,

    TestInputMode = 39,

    TestInputLogic = 40,

    FactoryReset = 41,

    ResetEventLogs = 43,

    OperatingTime = 44,

    PowerSupply = 45,

    CanNumber = 46,

    UserPassword = 47,

    SoftwarePartNumber = 48,

    SoftwareVersion = 49,

    SoftwareRevision = 50,

    ConfigurationPartNumber = 51,

    ConfigurationVersion = 52,

    SoftwarePrototype = 53,

    ServiceMode = 57,

    BoomReference = 58,

    PreSettings = 60,

    PitchAngle = 76,

    RollAngle = 77,

    YawAngle = 78,

    BackgroundAdaptation = 94,

    BoomFilterImmunity = 98,

    AntiMasking = 99,

    TeachInFirstLauncher = 511,

    TeachInLastLauncher = 512,

    SensorTemperature = 513
}
