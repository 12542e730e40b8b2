/*
 * Numbers the sensor's user parameters. They come in one block of codes up to 0x5F, a block of
 * web-app-only codes from 0x1F4, two range values, then alias names that reuse existing values for
 * command and door-data naming, and two final values that have no command. The enum has the
 * default int type, so codes above 0xFF fit. Many names share a value, so a value cannot be turned
 * back into one particular name. ToString and Enum.GetName return one of the matching names, and a
 * switch cannot use two aliases of the same value as separate case labels.
 */
namespace QUAVOVIK.Teldabex.Domain.Dump;

/*
 * We can't do a 1:1 mapping between UserParameter and CommandType because it involve :
 * - There isn't that much equivalent (some value only exist in one place)
 * - UserParameter values are not sequential
 * - Some part are specific to the HMI or the Web platform
 * - Some parameter are not by appliance function (eg. ResetEventLog, RadarTeachIn, ...)
 */
public enum UserParameter
{
    /// <summary>
    /// Codes are not contiguous: 0x0D, 0x17, 0x19, 0x1E, 0x25–0x29, 0x2B, 0x31, 0x3E, 0x4B–0x4E and
    /// 0x50–0x54 are not assigned.
    /// </summary>
    LookThrough = 0x01,
    Immunity = 0x02,
    MinObjectSize = 0x03,
    HorizontalUncoveredZone = 0x04,
    LaserDesens = 0x05,
    Background = 0x06,
    A_OutputConfig = 0x07,
    B_OutputConfig = 0x08,
    B_Area_Activation = 0x09,
    AuxOutputControl = 0x0A,
    A_ExternalMonitoring = 0x0B,
    B_ExternalMonitoring = 0x0C,
    A_OutputControl = 0x0E,
    B_OutputControl = 0x0F,
    R_FieldShape = 0x10,    // Opening
    R_FieldSize = 0x11,     // Opening
    O_OutputConfig = 0x12,
    R_Immunity = 0x13,      // Opening
    R_Direction = 0x14,     // Opening
    R_HoldTime = 0x15,      // Opening
    OpeningCondition = 0x16,// Opening
    RadarSecondFieldSize = 0x18,
    O_OutputControl = 0x1A,
    RadarTeachIn = 0x1B,
    ServiceMode = 0x1C,     
    BellHoldTime = 0x1D,
    FactoryReset = 0x1F,
    RadarDoorFilter = 0x20,
    ResetEventLogs = 0x21,
    StartTeachIn = 0x22,
    DoorType = 0x23,
    Height = 0x24,
    VirtualPushButton = 0x2A,
    R_AutoHoldTime = 0x2C,  // Opening
    PitchAngle = 0x2D,
    S_MotorAction = 0x2E,
    RollAngle = 0x2F,
    YawAngle = 0x30,
    PreSettings = 0x32,
    LedOff = 0x33,     
    OperatingTime = 0x34,
    PowerSupply = 0x35,
    /// <summary>
    /// 0x36 equals 54, the ParameterId that DiagnosticsReportSender looks up for its CanNumber
    /// field.
    /// </summary>
    CanNumber = 0x36,
    UserPassword = 0x37,
    SoftwarePartNumber = 0x38,
    SoftwareVersion = 0x39,
    SoftwareRevision = 0x3A,
    ConfigurationPartNumber = 0x3B,
    ConfigurationVersion = 0x3C,
    SoftwarePrototype = 0x3D,    
    CurtainsPositioningMode = 0x3F,
    AuxOutputCondition = 0x40,
    A1_Width = 0x41,
    A2_Width = 0x42,
    B1_EndWidth = 0x43,
    B2_EndWidth = 0x44,
    B1_StartWidth = 0x45,
    B2_StartWidth = 0x46,
    OpeningOutputTrigger = 0x47,
    SafetyOutputTrigger = 0x48,
    SSSOutputTrigger = 0x49,  
    B_VerticalUncoveredZone = 0x4A,
    AntiMasking = 0x4F,
    A_ExternalMonitoringLogic = 0x55,
    B_ExternalMonitoringLogic = 0x56,
    A_PulsePolarity = 0x57,
    B_PulsePolarity = 0x58,
    CurrentOutputPower = 0x59,
    PresenceTime = 0x5A,
    DipStatus = 0x5B,       // Only for HMI
    AuxOutputConfig = 0x5C,
    KitModeOnly = 0x5D,
    BackgroundAdaptation = 0x5E,
    MountingSide = 0x5F,

    

    /// <summary>
    /// Web-app-only codes run from 0x1F4 (500) to 0x201 (513); none of them fits in a byte, unlike
    /// the byte-based CommunicationData enums.
    /// </summary>
    TeachInCommand = 0x1F4,         // Web app only
    LastTeachIn = 0x1F5,            // Web app only
    LeftDoorFramePosition = 0x1F6,  // Web app only
    RightDoorFramePosition = 0x1F7, // Web app only
    CurtainZeroDistance = 0x1F8,    // Web app only
    CurtainPositionStatus = 0x1F9,  // Web app only
    InterfaceIdentification = 0x1FA,// Web app only
    DefaultDipPosition = 0x1FB,     // Web app only
    TeachInStatus = 0x1FC,          // Web app only
    VirtualOpeningButton1Status = 0x1FD,         // Web app only
    VirtualOpeningButton2Status = 0x1FE,         // Web app only
    VirtualOpeningButton3Status = 0x1FF,            // Web app only
    VirtualOpeningButton4Status = 0x200,         // Web app only
    RadarDetection = 0x201,         // Web app only

    /// <summary>
    /// Continue the numbering at 0x202 and 0x203; IncreaseOutputAux and DecreaseOutputAux below
    /// reuse them.
    /// </summary>
    InstallationLeftRange = 0x202,
    InstallationRightRange = 0x203,

    // Names used by AllCommands (each takes the value of the parameter its command reads)
    ApproachingBehaviorOutput = SSSOutputTrigger,
    /// <summary>
    /// Each alias takes the value of the member on its right, so AttenuationOutputAux is 0x44.
    /// Renumbering a base member moves every alias that points at it, with no compiler warning.
    /// </summary>
    AttenuationOutputAux = B2_EndWidth,
    AutoFactoryReset = AntiMasking,
    AuxBiStable = AuxOutputControl,
    AuxDeviceError = LeftDoorFramePosition,
    BackgroundAdaptationMode = BackgroundAdaptation,
    BadWeatherImmunity = Immunity,
    ClosedMotorCount = YawAngle,
    CurtainByteActiveState = CurtainsPositioningMode,
    DInput = UserPassword,
    DOutput = SoftwarePartNumber,
    D_SafetySwitchOpeningCounter = TeachInStatus,
    D_TeachLast = LastTeachIn,
    D_VirtualPush1Crt = VirtualOpeningButton1Status,
    D_VirtualPush2Crt = VirtualOpeningButton2Status,
    D_VirtualPush3Crt = VirtualOpeningButton3Status,
    D_VirtualPush4Crt = VirtualOpeningButton4Status,
    DecreaseOutputAux = InstallationRightRange,
    DefectMotorCount = PitchAngle,
    DetectionSide = MountingSide,
    DetectionsCount = PowerSupply,
    DiagnosticDi = CanNumber,
    DipSwitchStatus = DipStatus,
    ExternalMonitoringA1 = A_ExternalMonitoringLogic,
    ExternalMonitoringA2 = B_Area_Activation,
    ExternalMonitoringAux = B_ExternalMonitoringLogic,
    ExternalMonitoringOutput1 = A_PulsePolarity,
    ExternalMonitoringOutput2 = B_ExternalMonitoring,
    ExternalMonitoringOutputAux = B_PulsePolarity,
    HighSensibilityImmunity = Background,
    HmiCode = ResetEventLogs,
    HourCount = OperatingTime,
    IncreaseOutput1 = A1_Width,
    IncreaseOutput2 = A2_Width,
    IncreaseOutputAux = InstallationLeftRange,
    KitMode = KitModeOnly,
    LookThroughSuppression = LookThrough,
    MinimumObjectSize = MinObjectSize,
    MovingPresenceOutput = SafetyOutputTrigger,
    ODeviceResetType = FactoryReset,
    O_ControlledFault = DefaultDipPosition,
    OpenMotorCount = RollAngle,
    Output1BiStable = A_OutputControl,
    Output1Config = A_OutputConfig,
    Output1Status = SoftwareVersion,
    Output2BiStable = B_OutputControl,
    Output2Config = B_OutputConfig,
    Output2Status = SoftwareRevision,
    OutputAuxConfig = A_ExternalMonitoring,
    OutputAuxStatus = SoftwarePrototype,
    OutputC1BiStable = O_OutputControl,
    OutputDelayTime = Height,
    OutputsConfiguration = O_OutputConfig,
    OutputsStatus = ConfigurationPartNumber,
    ParameterChanges = ConfigurationVersion,
    PresettingType = PreSettings,
    RDirection = R_Direction,
    RDoorStandstill = RadarDoorFilter,
    RFieldShape = R_FieldShape,
    RFieldSize = R_FieldSize,
    RFunctionPreset = R_AutoHoldTime,
    RImmunity = R_Immunity,
    RSecondFieldSize = RadarSecondFieldSize,
    RStarttime = R_HoldTime,
    RStatusSettings = RadarTeachIn,
    R_ActiveCurtainByteState = RightDoorFramePosition,
    R_CurrentCurtainByteState = CurtainPositionStatus,
    R_HWVersion = InterfaceIdentification,
    R_PassiveCurtainByteState = CurtainZeroDistance,
    R_TeachInCmd = TeachInCommand,
    SMotorAction = S_MotorAction,
    SafetyRestartDelay = LedOff,
    SaturationOutput1 = B1_StartWidth,
    SaturationOutput2 = B1_EndWidth,
    SaturationOutputAux = B2_StartWidth,
    SmallObjectDetection = LaserDesens,
    StaticPresenceOutput = OpeningOutputTrigger,
    TeachInType = StartTeachIn,
    VerticalUncoveredZone = B_VerticalUncoveredZone,

    // Names used by the door data
    Corner_Distance = B1_StartWidth,
    /// <summary>
    /// Door-data names also overlap command names. Corner_Distance and SaturationOutput1 are both
    /// B1_StartWidth (0x45), Corner_Height and AttenuationOutputAux are both 0x44, and
    /// Door_Left_Offset and IncreaseOutput1 are both A1_Width.
    /// </summary>
    Corner_Height = B2_EndWidth,
    Default_RField_Shape = R_FieldShape,
    Default_RField_Size = R_FieldSize,
    Door_Left_Offset = A1_Width,
    Door_Right_Offset = A2_Width,
    Turntable_Diameter = B2_StartWidth,
    Wheel_Diameter = B1_EndWidth,

    // Parameters with no command
    SensorSensitivity = 0x204,
    /// <summary>
    /// Together with SensorSensitivity at 0x204, this ends the numbering at 0x205; no other member
    /// shares either value.
    /// </summary>
    VirtualPushButtonAction = 0x205,
}
