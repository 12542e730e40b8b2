namespace QUAVOVIK.Barracuda.Domain.Data;

/// <summary>
/// ushort error codes grouped into regions by severity or subsystem. The hundreds digit mostly
/// marks the group: 1xx critical, 2xx major, 3xx–4xx minor, 5xx info, 6xx metrology, 7xx
/// transmitter and outputs, 8xx driver, 9xx references.
/// </summary>
public enum EventLogError: ushort
{
    /// <summary>
    /// None and Unknown sit outside every region. Unknown is also what EventLog.Error returns for
    /// codes it doesn't recognize.
    /// </summary>
    None = 0,
    Unknown = 1,

    #region CRITICAL

    /// <summary>
    /// Critical codes run without gaps from 101 to 129.
    /// </summary>
    CPU_Register = 101,
    CPU_FLASHCRC = 102,
    CPU_RAMADD = 103,
    CPU_ABRAHAM = 104,
    CPU_CLOCK = 105,
    CPU_FLOWRTOS = 106,
    CPU_FLOWISR = 107,
    CPU_PC = 108,
    CPU_WDG = 109,
    MEM_CPU_SDATA = 110,
    NTC = 111,
    Five_V = 112,
    STARTUP = 113,
    LSRVLT = 114,
    APDVLT = 115,
    TDCPARAM = 116,
    TDCREFDIST = 117,
    TDCREFPW = 118,
    TDCCALDIST = 119,
    TDCCALPW = 120,
    FBKDIST = 121,
    FBKPW = 122,
    BUFOVR = 123,
    MOTOR = 124,
    FORK = 125,
    PWM = 126,
    HYP_POWER = 127,
    DRUMTYPE = 128,
    VREF = 129,

    #endregion

    #region MAJORE

    VNR_RANGE = 201,
    NTC_RANGE = 202,
    POWER_LOW = 203,
    POWER_HI = 204,

    #endregion

    #region MINOR

    COM = 301,
    SDC_BADFRAME = 302,
    SDC_BADPOS = 303,
    SDC_COMLOST = 304,
    NODISTANCES = 305,
    BADFACET = 306,
    BADTIMINGS = 307,
    BADREAD = 308,
    BADCRC = 309,
    COM_CAN_NMT_STATE = 310,
    COM_CAN_HB_TIME = 311,
    COM_CAN_SDO_ACCESS = 312,
    COM_CAN_PASSWORD = 313,
    COM_CAN_IDENTITY = 314,
    COM_CAN_NODEID_CONFLICT = 315,
    COM_CAN_INVALID_NB_NODES = 316,
    COM_CAN_UNSUPPORTED_NB_NODES = 317,
    COM_CAN_LSS = 318,
    COM_CAN_CFG_CHANNEL = 319,
    COM_CAN_DOUBLE_MASTER = 320,
    /// <summary>
    /// These 4xx codes still belong to the MINOR region, so severity can't be read from the
    /// hundreds digit alone.
    /// </summary>
    BACKGROUND = 401,
    MASKING = 402,
    IR_LO = 403,
    IR_FRONT = 404,
    GHOSTING = 405,

    #endregion

    #region INFO

    IR_HI = 501,
    IR_FRAME = 502,
    LEARNING_DOOR = 503,
    LEARNING_ENV = 504,
    LEARNING_ENV_GHOST_SUCCESS = 505,
    LEARNING_ENV_GHOST_FAILED = 506,

    #endregion

    #region METROLOGY

    CAT3 = 601,
    EDPS = 602,
    MAXTIME = 603,
    OSCILATION = 604,

    #endregion

    #region TRANSMITTER

    HYP_TX = 701,

    #endregion

    #region OUTPUTS

    /// <summary>
    /// HYP_OUT continues HYP_TX's 7xx numbering but has its own region.
    /// </summary>
    HYP_OUT = 702,

    #endregion

    #region DRIVER

    IR_DRIVER = 801,

    #endregion

    #region References

    HYP_BADREF = 901,

    #endregion

    /// <summary>
    /// 999 sits after the last region and belongs to none, although its MEM_CPU prefix matches the
    /// critical code MEM_CPU_SDATA, 110.
    /// </summary>
    MEM_CPU_INVALID = 999
}
