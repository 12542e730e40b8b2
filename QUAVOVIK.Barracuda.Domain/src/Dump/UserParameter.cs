/*
 * Numeric identifiers for device parameters, backed by int because no base type is given. Codes
 * 0–99 cover the three detection loops and general settings, 511–513 sit just above them, and
 * 538–821 list other parameter sets. The later half is aliases: each takes the value of an earlier
 * member, so two names for one code are indistinguishable at runtime, a switch may label only one
 * of them, and ToString returns one of the names with no defined choice. Values are sparse, so a
 * loop over a numeric range meets many undefined codes.
 */
namespace QUAVOVIK.Barracuda.Domain.Dump;

public enum UserParameter
{
    /// <summary>
    /// Code 0 is also default(UserParameter), so an unset field of this type reads as this member.
    /// </summary>
    StartTeachIn = 0,

    /// <summary>
    /// The LedActivation alias further down shares code 1.
    /// </summary>
    LedIntensity = 1,

    #region Loop1

    /// <summary>
    /// Loop1 core settings occupy 2–13; Loop2 and Loop3 repeat the same order 12 higher, so
    /// Loop1_Immunity 11 becomes Loop2_Immunity 23 and Loop3_Immunity 35.
    /// </summary>
    Loop1_Activation = 2,

    Loop1_Depth = 3,

    Loop1_Width = 4,

    /// <summary>
    /// BoomOffset and EarthOffsetX are further names for this code; the Y offset is the separate
    /// code 54.
    /// </summary>
    Loop1_OffsetX = 5,

    Loop1_UseType = 6,

    Loop1_DetectionType = 7,

    Loop1_OutputControl = 8,

    Loop1_MaxPresenceTime = 9,

    Loop1_MinPresenceTime = 10,

    Loop1_Immunity = 11,

    Loop1_HoldTime = 12,

    Loop1_OutputLogic = 13,

    /// <summary>
    /// Settings after the core block are numbered per setting rather than per loop: OffsetY takes
    /// 54, 55 and 56 for loops 1 to 3.
    /// </summary>
    Loop1_OffsetY = 54,

    /// <summary>
    /// Target types run five per loop, Loop1 61–65, Loop2 66–70, Loop3 71–75, so loop N's k-th type
    /// is 61 + 5·(N−1) + (k−1); Loop2_Bike is 61 + 5 + 2 = 68.
    /// </summary>
    Loop1_Pedestrian = 61,

    Loop1_Car = 62,

    Loop1_Bike = 63,

    Loop1_Truck = 64,

    Loop1_Moto = 65,

    /// <summary>
    /// From here each setting takes three consecutive codes, loop 1 first: MaxProtectionTime 79–81,
    /// DirectionTrigger 82–84, Direction 85–87, ProtectiveSensitivity 88–90, MaxMotionStopTime
    /// 91–93.
    /// </summary>
    Loop1_MaxProtectionTime = 79,

    Loop1_DirectionTrigger = 82,

    Loop1_Direction = 85,

    Loop1_ProtectiveSensitivity = 88,

    Loop1_MaxMotionStopTime = 91,

    /// <summary>
    /// ParkMode skips 94, which BackgroundAdaptation holds, and continues with 95–97.
    /// </summary>
    Loop1_ParkMode = 95,

    #endregion

    #region Loop2

    /// <summary>
    /// Loop2 block starts at 2 + 12 = 14 and ends at 25.
    /// </summary>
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

    /// <summary>
    /// Loop3 block 26–37 ends just before TestInputResponse.
    /// </summary>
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

    /// <summary>
    /// General settings resume at 38, right after the three 12-code loop blocks (2 + 3·12 = 38).
    /// </summary>
    TestInputResponse = 38,

    TestInputMode = 39,

    TestInputLogic = 40,

    /// <summary>
    /// No member holds 42; the sequence steps from 41 to 43.
    /// </summary>
    FactoryReset = 41,

    ResetEventLogs = 43,

    OperatingTime = 44,

    PowerSupply = 45,

    CanNumber = 46,

    /// <summary>
    /// PasswordBLE and WordPassword both resolve to this code 47.
    /// </summary>
    UserPassword = 47,

    SoftwarePartNumber = 48,

    SoftwareVersion = 49,

    SoftwareRevision = 50,

    ConfigurationPartNumber = 51,

    ConfigurationVersion = 52,

    SoftwarePrototype = 53,

    /// <summary>
    /// Takes 57, after the OffsetY codes 54–56; no member holds 59.
    /// </summary>
    ServiceMode = 57,

    BoomReference = 58,

    PreSettings = 60,

    /// <summary>
    /// Pitch 76, Roll 77 and Yaw 78 follow the target-type block ending at 75; BoomPitch and
    /// BoomYaw alias two of them.
    /// </summary>
    PitchAngle = 76,

    RollAngle = 77,

    YawAngle = 78,

    BackgroundAdaptation = 94,

    /// <summary>
    /// 98 and 99 close the range below 100.
    /// </summary>
    BoomFilterImmunity = 98,

    AntiMasking = 99,

    /// <summary>
    /// 511–513 exceed the byte range, so an unchecked runtime cast to byte truncates: a variable
    /// holding SensorTemperature gives 513 − 512 = 1, the value of LedIntensity.
    /// </summary>
    TeachInFirstLauncher = 511,

    TeachInLastLauncher = 512,

    SensorTemperature = 513,

    #region Spellings used by the diagnostics, the loop editors and the loop rules

    /// <summary>
    /// Every entry in this region reuses an existing code; Enum.GetNames lists these names too, but
    /// they add no distinct value.
    /// </summary>
    BoomFilter = BoomFilterImmunity,

    BoomLength = BoomReference,

    BoomPitch = PitchAngle,

    BoomYaw = YawAngle,

    /// <summary>
    /// DetectionType_LoopN and LoopNDetectionType point at the same codes 7, 19 and 31.
    /// </summary>
    DetectionType_Loop1 = Loop1_DetectionType,

    DetectionType_Loop2 = Loop2_DetectionType,

    DetectionType_Loop3 = Loop3_DetectionType,

    FirmwarePrototype = SoftwarePrototype,

    FirmwareRevision = SoftwareRevision,

    FirmwareVersion = SoftwareVersion,

    LedActivation = LedIntensity,

    Loop1Activation = Loop1_Activation,

    /// <summary>
    /// BoomOffset, EarthOffsetX and OffsetX are three names for one code per loop: 5, 17 and 29.
    /// </summary>
    Loop1BoomOffset = Loop1_OffsetX,

    Loop1Depth = Loop1_Depth,

    Loop1DetectionType = Loop1_DetectionType,

    Loop1Direction = Loop1_Direction,

    Loop1HoldTime = Loop1_HoldTime,

    Loop1Immunity = Loop1_Immunity,

    Loop1MaxMotionStopTime = Loop1_MaxMotionStopTime,

    Loop1MaxPresenceTime = Loop1_MaxPresenceTime,

    Loop1MinPresenceTime = Loop1_MinPresenceTime,

    Loop1OffsetY = Loop1_OffsetY,

    Loop1OutputControl = Loop1_OutputControl,

    Loop1OutputLogic = Loop1_OutputLogic,

    /// <summary>
    /// ParkingBrakeMode is ParkMode, code 95 for loop 1.
    /// </summary>
    Loop1ParkingBrakeMode = Loop1_ParkMode,

    Loop1ProtectionDetectionTrigger = Loop1_DirectionTrigger,

    Loop1ProtectionMaxActionTime = Loop1_MaxProtectionTime,

    Loop1ProtectionSensitivity = Loop1_ProtectiveSensitivity,

    /// <summary>
    /// TargetType1–5 follow the declaration order Pedestrian, Car, Bike, Truck, Moto, giving 61–65
    /// for loop 1.
    /// </summary>
    Loop1TargetType1 = Loop1_Pedestrian,

    Loop1TargetType2 = Loop1_Car,

    Loop1TargetType3 = Loop1_Bike,

    Loop1TargetType4 = Loop1_Truck,

    Loop1TargetType5 = Loop1_Moto,

    Loop1UseType = Loop1_UseType,

    Loop1Width = Loop1_Width,

    Loop2Activation = Loop2_Activation,

    Loop2BoomOffset = Loop2_OffsetX,

    Loop2Depth = Loop2_Depth,

    Loop2DetectionType = Loop2_DetectionType,

    Loop2Direction = Loop2_Direction,

    Loop2HoldTime = Loop2_HoldTime,

    Loop2Immunity = Loop2_Immunity,

    Loop2MaxMotionStopTime = Loop2_MaxMotionStopTime,

    Loop2MaxPresenceTime = Loop2_MaxPresenceTime,

    Loop2MinPresenceTime = Loop2_MinPresenceTime,

    Loop2OffsetY = Loop2_OffsetY,

    Loop2OutputControl = Loop2_OutputControl,

    Loop2OutputLogic = Loop2_OutputLogic,

    Loop2ParkingBrakeMode = Loop2_ParkMode,

    Loop2ProtectionDetectionTrigger = Loop2_DirectionTrigger,

    Loop2ProtectionMaxActionTime = Loop2_MaxProtectionTime,

    Loop2ProtectionSensitivity = Loop2_ProtectiveSensitivity,

    Loop2TargetType1 = Loop2_Pedestrian,

    Loop2TargetType2 = Loop2_Car,

    Loop2TargetType3 = Loop2_Bike,

    Loop2TargetType4 = Loop2_Truck,

    Loop2TargetType5 = Loop2_Moto,

    Loop2UseType = Loop2_UseType,

    Loop2Width = Loop2_Width,

    Loop3Activation = Loop3_Activation,

    Loop3BoomOffset = Loop3_OffsetX,

    Loop3Depth = Loop3_Depth,

    Loop3DetectionType = Loop3_DetectionType,

    Loop3Direction = Loop3_Direction,

    Loop3HoldTime = Loop3_HoldTime,

    Loop3Immunity = Loop3_Immunity,

    Loop3MaxMotionStopTime = Loop3_MaxMotionStopTime,

    Loop3MaxPresenceTime = Loop3_MaxPresenceTime,

    Loop3MinPresenceTime = Loop3_MinPresenceTime,

    Loop3OffsetY = Loop3_OffsetY,

    Loop3OutputControl = Loop3_OutputControl,

    Loop3OutputLogic = Loop3_OutputLogic,

    Loop3ParkingBrakeMode = Loop3_ParkMode,

    Loop3ProtectionDetectionTrigger = Loop3_DirectionTrigger,

    Loop3ProtectionMaxActionTime = Loop3_MaxProtectionTime,

    Loop3ProtectionSensitivity = Loop3_ProtectiveSensitivity,

    Loop3TargetType1 = Loop3_Pedestrian,

    Loop3TargetType2 = Loop3_Car,

    Loop3TargetType3 = Loop3_Bike,

    Loop3TargetType4 = Loop3_Truck,

    Loop3TargetType5 = Loop3_Moto,

    Loop3UseType = Loop3_UseType,

    Loop3Width = Loop3_Width,

    /// <summary>
    /// DimensionHeight maps to Depth (3, 15, 27), not to Width.
    /// </summary>
    Loop_1_DimensionHeight = Loop1_Depth,

    Loop_1_DimensionWidth = Loop1_Width,

    Loop_1_EarthOffsetX = Loop1_OffsetX,

    Loop_1_ToolOffsetY = Loop1_OffsetY,

    Loop_2_DimensionHeight = Loop2_Depth,

    Loop_2_DimensionWidth = Loop2_Width,

    Loop_2_EarthOffsetX = Loop2_OffsetX,

    Loop_2_ToolOffsetY = Loop2_OffsetY,

    Loop_3_DimensionHeight = Loop3_Depth,

    Loop_3_DimensionWidth = Loop3_Width,

    Loop_3_EarthOffsetX = Loop3_OffsetX,

    Loop_3_ToolOffsetY = Loop3_OffsetY,

    MaxPresenceTime_Loop1 = Loop1_MaxPresenceTime,

    MaxPresenceTime_Loop2 = Loop2_MaxPresenceTime,

    MaxPresenceTime_Loop3 = Loop3_MaxPresenceTime,

    MaxProtectionTime_Loop1 = Loop1_MaxProtectionTime,

    MaxProtectionTime_Loop2 = Loop2_MaxProtectionTime,

    MaxProtectionTime_Loop3 = Loop3_MaxProtectionTime,

    /// <summary>
    /// MaxStopTime is MaxMotionStopTime, codes 91–93.
    /// </summary>
    MaxStopTime_Loop1 = Loop1_MaxMotionStopTime,

    MaxStopTime_Loop2 = Loop2_MaxMotionStopTime,

    MaxStopTime_Loop3 = Loop3_MaxMotionStopTime,

    MinPresenceTime_Loop1 = Loop1_MinPresenceTime,

    MinPresenceTime_Loop2 = Loop2_MinPresenceTime,

    MinPresenceTime_Loop3 = Loop3_MinPresenceTime,

    /// <summary>
    /// OperatingHours resolves to 44.
    /// </summary>
    OperatingHours = OperatingTime,

    OutputControl_Loop1 = Loop1_OutputControl,

    OutputControl_Loop2 = Loop2_OutputControl,

    OutputControl_Loop3 = Loop3_OutputControl,

    OutputLogic_Loop1 = Loop1_OutputLogic,

    OutputLogic_Loop2 = Loop2_OutputLogic,

    OutputLogic_Loop3 = Loop3_OutputLogic,

    ParkMode_Loop1 = Loop1_ParkMode,

    ParkMode_Loop2 = Loop2_ParkMode,

    ParkMode_Loop3 = Loop3_ParkMode,

    /// <summary>
    /// Enum.Parse of "PasswordBLE" or "WordPassword" yields the value of UserPassword, 47.
    /// </summary>
    PasswordBLE = UserPassword,

    ProtectiveSensitivity_Loop1 = Loop1_ProtectiveSensitivity,

    ProtectiveSensitivity_Loop2 = Loop2_ProtectiveSensitivity,

    ProtectiveSensitivity_Loop3 = Loop3_ProtectiveSensitivity,

    /// <summary>
    /// These names are ordered alphabetically, but the values keep the loop order: Bicycle 63, Moto
    /// 65, Pedestrian 61, Truck 64, Vehicle 62.
    /// </summary>
    TargetsLoop1_Bicycle = Loop1_Bike,

    TargetsLoop1_Moto = Loop1_Moto,

    TargetsLoop1_Pedestrian = Loop1_Pedestrian,

    TargetsLoop1_Truck = Loop1_Truck,

    TargetsLoop1_Vehicle = Loop1_Car,

    TargetsLoop2_Bicycle = Loop2_Bike,

    TargetsLoop2_Moto = Loop2_Moto,

    TargetsLoop2_Pedestrian = Loop2_Pedestrian,

    TargetsLoop2_Truck = Loop2_Truck,

    TargetsLoop2_Vehicle = Loop2_Car,

    TargetsLoop3_Bicycle = Loop3_Bike,

    TargetsLoop3_Moto = Loop3_Moto,

    TargetsLoop3_Pedestrian = Loop3_Pedestrian,

    TargetsLoop3_Truck = Loop3_Truck,

    TargetsLoop3_Vehicle = Loop3_Car,

    /// <summary>
    /// Same value 511 as TeachInFirstLauncher, so parsing either spelling gives one member.
    /// </summary>
    TeachInFirstLaucher = TeachInFirstLauncher,

    TestInputResponseType = TestInputResponse,

    #endregion

    #region Parameters of other parameter sets (above 100: not part of the functional dump)

    /// <summary>
    /// Codes here ascend from 538 to 821 with gaps; the only aliases in this region are
    /// BackgroundAdaptations and WordPassword.
    /// </summary>
    AddressA = 538,

    AddressB = 539,

    AddressC = 540,

    AddressD = 541,

    AddressE = 542,

    AddressF = 543,

    AddressG = 544,

    AddressH = 545,

    AddressI = 546,

    AddressJ = 547,

    AdvanceAlgorithm = 548,

    AlarmDuration = 549,

    AlarmsUntilFunctionDisable = 550,

    AntimaskLeft = 551,

    AntimaskRight = 552,

    AreaOP = 553,

    AutoTiltMode = 554,

    AutorepeatEnable = 555,

    AutorepeatImpulseCount = 556,

    AutorepeatImpulseLength = 557,

    AutorepeatStart = 558,

    AutostabilizationMode = 559,

    /// <summary>
    /// Resolves to 94, the same member as BackgroundAdaptation, not a code in the 538+ range; no
    /// member holds 560 or 561.
    /// </summary>
    BackgroundAdaptations = BackgroundAdaptation,

    BattStop = 562,

    BattType = 563,

    BatteryEnergyFlowDirection = 564,

    BatteryNominalCapacity = 565,

    BatteryNominalVoltageRated = 566,

    BatteryStateOfCharge = 567,

    BatteryStateOfChargeInfoMainDisplay = 568,

    BatteryStateOfFunction = 569,

    BatteryTemperatureInCelsius = 570,

    BatteryVoltage = 571,

    BigBattSwitch = 572,

    BobRadius = 573,

    BooleanFalse = 574,

    BooleanTrue = 575,

    BoomAlignLarge = 576,

    /// <summary>
    /// No member holds 577 or 578.
    /// </summary>
    BoomNoiseLevel = 579,

    BuildVersion = 580,

    BuzzerSensitivity = 581,

    ChargingStatus = 582,

    ClearErrorLog = 583,

    ClearEventLog = 584,

    CmBlink = 585,

    ConicalPlashAlgoEnd = 586,

    ConicalPlashAlgoReduced = 587,

    ConicalPlashAlgoStart = 588,

    ConstantOutput = 589,

    CountryCode = 590,

    CpaHysteresis = 591,

    CpaLimitation = 592,

    Crmac1AutoSafety = 593,

    Crmac1HydraulicCylinderQuantity = 594,

    Crmac1MaintainEveryHours = 595,

    Crmac2HydraulicCylinderQuantity = 596,

    Crmac2MaintainEveryHours = 597,

    CurrentPercentage = 598,

    CustomSpeed = 599,

    CustomTime = 600,

    CylinderPressure = 601,

    DailyOperatingHours = 602,

    DateHeure = 603,

    DateTimeDisplay = 604,

    DateTimePlc = 605,

    DcDcConverterCurrent = 606,

    DcDcConverterVoltage = 607,

    DeviceName = 608,

    DeviceVersion = 609,

    DiOverride = 610,

    DisplayUSA = 611,

    ErrorCode = 612,

    ErrorControlSum = 613,

    FastDump = 614,

    FluidType = 615,

    FullPlot = 616,

    GantryLengthLifted = 617,

    GasSystemStatus = 618,

    HaulerTextPosition = 619,

    HealthCheckLoop = 620,

    HealthCheckMetal = 621,

    HealthCheckMulti = 622,

    HealthCheckRpm = 623,

    HelpMode = 624,

    Hml00v = 625,

    Hml100Fixed = 626,

    HoursOfOperationSinceStart = 627,

    Identify = 628,

    Info_ProductName = 629,

    InnerLbwAlgorithm = 630,

    JingleVersion = 631,

    JobShowNextWarning = 632,

    KeyDelay = 633,

    KeyRepeat = 634,

    Language = 635,

    LanguageIndex = 636,

    LastDriverNumber = 637,

    LastSeverSerialNumberLSB = 638,

    LastSeverSerialNumberMSB = 639,

    LbwHysteresis = 640,

    LbwLimitation = 641,

    LbwMinimalPlc = 642,

    LengthenInstalledHaulerlegs = 643,

    LimitedPercentage = 644,

    LoadSettings = 645,

    LongBoundExtend = 646,

    /// <summary>
    /// Loop teach-in codes 657, 661 and 663 are spaced unevenly; 647–656 and the numbers between
    /// them have no member.
    /// </summary>
    Loop1TeachIn = 657,

    Loop2TeachIn = 661,

    Loop3TeachIn = 663,

    LoopAnd = 665,

    LoopEnable = 666,

    LoopFast = 667,

    LoopLatchMulti = 668,

    LoopMotionThreshold = 669,

    LoopOutputHazard = 670,

    LoopOutputHiZ = 671,

    LoopPeriod = 672,

    LoopPersistence = 673,

    LoopPresenceThreshold = 674,

    LoopProtectionThreshold = 675,

    LoopStartup = 676,

    MaxLiftAlgorithm = 677,

    MaxLiftLrTable = 678,

    MaximalPMO = 679,

    MetalChannelLeft = 680,

    MetalChannelPromLeft = 681,

    MetalChannelPromRight = 682,

    MetalChannelPromSelftestLeft = 683,

    MetalChannelPromSelftestRight = 684,

    MetalChannelRight = 685,

    MetalFast = 686,

    MetalIdentification = 687,

    MetalMotionThresholdLeft = 688,

    MetalMotionThresholdRight = 689,

    MetalPeriodLeft = 690,

    MetalPeriodRight = 691,

    MetalPersistence = 692,

    MetalPresenceThresholdLeft = 693,

    MetalPresenceThresholdRight = 694,

    MetalProtectionThresholdLeft = 695,

    MetalProtectionThresholdRight = 696,

    MetalStartup = 697,

    MinimalPlc = 698,

    MinimumLoweringResumptionSpeed = 699,

    NameA = 700,

    NameB = 701,

    NameC = 702,

    NetworkStatus = 703,

    /// <summary>
    /// NetworkStatus at 703 is followed by 730; no member holds 704–729.
    /// </summary>
    NozzleOptimization = 730,

    NozzleOptimizationMaxLift = 731,

    NozzleOptimizationMaxLiftOnly = 732,

    NumberOfChannelsNormally = 733,

    NumberOfErrorsSinceLastReset = 734,

    Offset = 735,

    OperationWithEmptyLoops = 736,

    Option1 = 737,

    Option2 = 738,

    OutputAlarmRecovery = 739,

    OutputApplyPassword = 740,

    OutputApplyPasswordValidation = 741,

    OutputArm = 742,

    OutputLatch = 743,

    OutputLatchMulti = 744,

    OutputNeverDelete = 745,

    OutputRemovePassword = 746,

    OutputRemovePasswordValidation = 747,

    OutputSecurityPhaseLength = 748,

    OutputSiren = 749,

    OutputTestPulse = 750,

    OutputTestPulseCount = 751,

    OutputTestPulseDuration = 752,

    OutputTestPulseStart = 753,

    OutputTimerLength = 754,

    OutputTimerLevel = 755,

    OutputTimerTrigger = 756,

    OverflowWarning = 757,

    PLCValuesHandling = 758,

    PleinI = 759,

    PraxisCalibrationCounter = 760,

    PumpRpm = 761,

    PushButtonMode = 762,

    RailToRailAlgorithm = 763,

    RakeSystem = 764,

    ReducedCpaAlgorithm = 765,

    ReducedLbwAlgorithm = 766,

    ResetCounters = 767,

    ResetResetsCounters = 768,

    Restart = 769,

    RpmChannelLeft = 770,

    RpmChannelPromLeft = 771,

    RpmChannelPromRight = 772,

    RpmChannelPromSelftestLeft = 773,

    RpmChannelPromSelftestRight = 774,

    RpmChannelRight = 775,

    RpmFast = 776,

    RpmIdentification = 777,

    RpmLatchMulti = 778,

    RpmMotionThresholdLeft = 779,

    RpmMotionThresholdRight = 780,

    RpmOuputHazard = 781,

    RpmOutputHiZ = 782,

    RpmPeriodLeft = 783,

    RpmPeriodRight = 784,

    RpmPersistence = 785,

    RpmPresenceThresholdLeft = 786,

    RpmPresenceThresholdRight = 787,

    RpmProtectionThresholdLeft = 788,

    RpmProtectionThresholdRight = 789,

    RpmStartup = 790,

    RunRpmSelfTest = 791,

    RunTmSelfTest = 792,

    SafetyAlgThresholdDecimals = 793,

    SaveSettings = 794,

    SelectiveShutdown = 795,

    SerialCommOption = 796,

    SerialModemBaudrate = 797,

    /// <summary>
    /// No member holds 798.
    /// </summary>
    SimCardIccid = 799,

    SmallBattSwitch = 800,

    Synchronization = 801,

    SystemStartup = 802,

    TabOption = 803,

    TireRadius = 804,

    TmLatchMulti = 805,

    TmOutputHazard = 806,

    TmOutputHiZ = 807,

    TwilightSwitch = 808,

    TypeOfLcd = 809,

    UsbSerialDisconnect = 810,

    ValiditeFirmwareHigh = 811,

    ValiditeFirmwareLow = 812,

    VibrationWarning = 813,

    VideoStreamQuality = 814,

    WakeUpGuardId = 815,

    /// <summary>
    /// Reuses 47 (UserPassword); no member holds 816.
    /// </summary>
    WordPassword = UserPassword,

    YawAlarm = 817,

    YawZoneIncrement = 818,

    YawZoneMinimum = 819,

    YawZoneMode = 820,

    /// <summary>
    /// 821 is the highest code and fits easily in the int backing type.
    /// </summary>
    YawZoneOffset = 821,

    #endregion
}
